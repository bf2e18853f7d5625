/*
 * Wires the assigned button in Awake so one click destroys this whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaTipsContrl : MonoBehaviour
{

    public Button goitBtn;

    private void Awake()
    {
        goitBtn.onClick.AddListener(CloseSelf);
    }

    void CloseSelf()
    {
        Destroy(gameObject);
    }
}
