using UnityEngine;

public abstract class GuideBehaviour : MonoBehaviour, IGuideBehaviour
{
    public abstract void ExcuteGuide();

    public virtual void OnGuideComplete()
    {
    }

    public virtual void OnGuideFailed()
    {
    }

    public virtual bool HaveNextStep()
    {
        return false;
    }

    public virtual void DelayNext()
    {
    }

    // A guide whose scene unloads before it completes frees the wheel; nothing is saved, so it runs again.
    protected virtual void OnDestroy()
    {
        OnGuideFailed();
    }
}
