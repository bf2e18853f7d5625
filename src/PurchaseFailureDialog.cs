/*
 * Purchase-failed notice whose close and OK buttons both close it with the click sound. The dim
 * mask shows only when another dialog is already open.
 */
using UnityEngine.UI;

public class PurchaseFailureDialog : Dialog
{
    public Button closeBtn;
    public Button okBtn;
    public Image mask;

    protected override void Start()
    {
        base.Start();
        closeBtn.onClick.AddListener(Close);
        okBtn.onClick.AddListener(Close);
        mask.gameObject.SetActive(DialogController.instance.dialogs.Count > 1);
    }

    public override void Close()
    {
        PlayButton();
        base.Close();
    }
}
