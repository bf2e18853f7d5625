/*
 * Keeps open dialogs as a stack whose top is current. ShowDialog instantiates a prefab of the
 * given type under this object. Dialog.Close calls OnDialogClosing, which moves the dialog into
 * closingDialogs, and its close animation later calls OnDialogClosed to drop it. Destroyed entries
 * are pruned before counts are read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogController : MonoBehaviour
{
    public static DialogController instance;

    public Dialog[] baseDialogs;

    public List<Dialog> dialogs = new List<Dialog>();

    public Dialog current { get; private set; }

    private List<Dialog> closingDialogs = new List<Dialog>();

    private void Awake()
    {
        instance = this;
    }

    public void ShowDialog(DialogType type, DialogShow show)
    {
        // Destroyed dialogs compare equal to null under Unity's ==, so they are pruned here.
        dialogs.RemoveAll(d => d == null);
        if (show == DialogShow.DONT_SHOW_IF_OTHERS_SHOWING && dialogs.Count > 0)
        {
            return;
        }
        Dialog prefab = baseDialogs == null ? null : Array.Find(baseDialogs, d => d != null && d.dialogType == type);
        if (prefab == null)
        {
            Debug.LogError("DialogController: no dialog of type " + type);
            return;
        }
        // Only REPLACE_CURRENT closes the top dialog; with the other modes the new dialog stacks
        // on top.
        if (show == DialogShow.REPLACE_CURRENT && current != null)
        {
            current.Close();
        }

        Dialog dialog = Instantiate(prefab, transform);
        // The instance is activated even if the prefab was stored inactive.
        dialog.gameObject.SetActive(true);
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        dialog.dialogType = type;
        dialogs.Add(dialog);
        current = dialog;
        dialog.Show();
    }

    public bool IsDialogShowing()
    {
        dialogs.RemoveAll(d => d == null);
        closingDialogs.RemoveAll(d => d == null);
        // A dialog still in its close animation still counts as showing.
        return dialogs.Count > 0 || closingDialogs.Count > 0;
    }

    /// <summary>
    /// Called by Dialog.Close: the dialog leaves the stack at once but counts as showing until its
    /// close animation has ended; it takes no more input (Update) while it closes.
    /// </summary>
    public void OnDialogClosing(Dialog dialog)
    {
        dialog.enabled = false;
        dialogs.Remove(dialog);
        dialogs.RemoveAll(d => d == null);
        closingDialogs.Add(dialog);
        // current falls back to the last dialog left on the stack, or to null when the stack is
        // empty.
        current = dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null;
    }

    public void OnDialogClosed(Dialog dialog)
    {
        closingDialogs.Remove(dialog);
    }
}
