/*
 * Slides guide buttons sideways by 400 local units while a guide runs, and back again afterwards.
 * The bonus-word guide moves only BonusWordObj, left and then right. Every other type moves
 * shuffle left and hint right, then reverses both. The moves are relative to the current
 * positions, so each true call needs a later false call of the same type; otherwise the buttons
 * drift 400 units per call.
 */
using UnityEngine;

public class PropsGuideChangePos : QMonoSingleton<PropsGuideChangePos>
{
    public GameObject ShuffleObj;
    public GameObject HintObj;
    public GameObject BonusWordObj;

    public void ChanagePos(bool IsInGuide, GuideScenesType type)
    {
        // All three positions are read first, and each branch writes from these values.
        Vector3 shufflePos = ShuffleObj.transform.localPosition;
        Vector3 HintPos = HintObj.transform.localPosition;
        Vector3 BonusWordPos = BonusWordObj.transform.localPosition;

        if (type == GuideScenesType.BonusWordGuide)
        {
            if (IsInGuide)
            {
                // An x of 300 becomes -100 during the guide and returns to 300 afterwards.
                BonusWordObj.transform.localPosition = new Vector3(BonusWordPos.x - 400, BonusWordPos.y, BonusWordPos.z);
            }
            else
            {
                BonusWordObj.transform.localPosition = new Vector3(BonusWordPos.x + 400, BonusWordPos.y, BonusWordPos.z);
            }
        }
        else
        {
            // Any type other than BonusWordGuide, including the hint-and-shuffle guide, takes this
            // branch.
            if (IsInGuide)
            {
                ShuffleObj.transform.localPosition = new Vector3(shufflePos.x - 400, shufflePos.y, shufflePos.z);
                // Shuffle and hint move in opposite directions by the same 400 units.
                HintObj.transform.localPosition = new Vector3(HintPos.x + 400, HintPos.y, HintPos.z);
            }
            else
            {
                ShuffleObj.transform.localPosition = new Vector3(shufflePos.x + 400, shufflePos.y, shufflePos.z);
                HintObj.transform.localPosition = new Vector3(HintPos.x - 400, HintPos.y, HintPos.z);
            }
        }
    }

}
