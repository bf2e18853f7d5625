/*
 * A guide step: Show reveals its content object, and Done hides it again and sets isDone.
 */
using UnityEngine;

public class Guide : MonoBehaviour
{
    public enum Type
    {
        Default
    }

    public Type type;
    public GameObject content;
    public bool isDone;

    public void Show()
    {
        content.SetActive(true);
    }

    public void Done()
    {
        content.SetActive(false);
        isDone = true;
    }
}
