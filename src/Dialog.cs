/*
 * Base for a popup. Show grows it from half size to full, Escape closes it while it is the
 * controller's current dialog, and Close runs once. Close tells DialogController, shrinks the
 * dialog to zero, fires onDialogCompleteClosed and the overridable hook, then destroys the object.
 * Both animations go through Scale, where a newer call stops an older one.
 */
using System;
using System.Collections;
using UnityEngine;

public class Dialog : MonoBehaviour
{
    public DialogType dialogType;
    public bool enableEscape = true;

    public event Action onDialogCompleteClosed;

    private const float showDuration = 0.2f;
    private const float closeDuration = 0.25f;

    private bool isClosing;
    private int animationId;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    public virtual void Show()
    {
        StartCoroutine(Scale(Vector3.one * 0.5f, Vector3.one, showDuration));
    }

    public virtual void Update()
    {
        if (enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance != null && DialogController.instance.current == this)
        {
            Close();
        }
    }

    public virtual void Close()
    {
        // A second Close during the shrink is ignored, so the controller is notified once.
        if (isClosing)
        {
            return;
        }
        isClosing = true;
        if (DialogController.instance != null)
        {
            DialogController.instance.OnDialogClosing(this);
        }
        // A dialog hidden before it closes (PictionaryHintDialog.DoHint) runs its close on the controller.
        MonoBehaviour runner = gameObject.activeInHierarchy || DialogController.instance == null ? this : (MonoBehaviour)DialogController.instance;
        runner.StartCoroutine(CloseAnimation());
    }

    public virtual void OnDialogCompleteClosed()
    {
    }

    public void PlayButton()
    {
        if (Sound.instance != null)
        {
            Sound.instance.PlayButton();
        }
    }

    private IEnumerator CloseAnimation()
    {
        yield return Scale(transform.localScale, Vector3.zero, closeDuration);
        // One more frame passes after the shrink before the controller and listeners are told.
        yield return null;
        if (DialogController.instance != null)
        {
            DialogController.instance.OnDialogClosed(this);
        }
        if (onDialogCompleteClosed != null)
        {
            onDialogCompleteClosed();
        }
        OnDialogCompleteClosed();
        Destroy(gameObject);
    }

    private IEnumerator Scale(Vector3 from, Vector3 to, float duration)
    {
        // Each call takes a new id. A loop that sees a different id stops, so Close's shrink takes
        // over from an unfinished Show.
        int current = ++animationId;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            if (current != animationId)
            {
                yield break;
            }
            // With duration 0.2, a t of 0.1 puts the scale halfway between from and to.
            transform.localScale = Vector3.Lerp(from, to, t / duration);
            yield return null;
        }
        // Only the newest animation snaps to its end value.
        if (current == animationId)
        {
            transform.localScale = to;
        }
    }
}
