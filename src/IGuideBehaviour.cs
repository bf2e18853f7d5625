/// <summary>
/// One step of a guide, which reports whether another step follows.
/// </summary>
public interface IGuideBehaviour
{
    void ExcuteGuide();
    void OnGuideComplete();
    void OnGuideFailed();
    bool HaveNextStep();
    void DelayNext();
}
