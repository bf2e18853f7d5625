/*
 * Maps a level key to a new, inactive guide object. Each known key first checks
 * MainController.instance and creates the matching guide kind. The guide is deactivated so nothing
 * shows until ExcuteGuide. An unknown key or a missing controller gives null, which TryGuide
 * treats as no guide.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class GuideMonoBehaviourFactory
{

    public static GuideBehaviour CreateGuideBehaviour(string key, int lineIndex = 0)
    {
        GuideBehaviour mGuideBehaviour = null;
        // Keys are compared with GuideControler's constants; hint/shuffle and bonus word share
        // PropsGuide with different scene types.
        switch (key)
        {
            // 新手引导(操作指南引导视频引导实例化)
            case GuideControler.GUIDE_CONDITION_TEST:
                if (MainController.instance == null)
                {
                    Debug.Log("找不到当前游戏控制脚本， 无法进行引导。");
                    break;
                }
                mGuideBehaviour = BeginnerGuideBehaviour.Create(MainController.instance);
                // Deactivated so nothing shows before GuideControler calls ExcuteGuide.
                mGuideBehaviour.gameObject.SetActive(false);
                break;
            case GuideControler.hintAndShuffle:
                if (MainController.instance == null)
                {
                    Debug.Log("找不到当前游戏控制脚本， 无法进行引导。");
                    break;
                }
                mGuideBehaviour = PropsGuide.Create(GuideScenesType.HintAndShuffleGuide);
                mGuideBehaviour.gameObject.SetActive(false);
                break;
            case GuideControler.bonusWord:
                if (MainController.instance == null)
                {
                    Debug.Log("找不到当前游戏控制脚本， 无法进行引导。");
                    break;
                }
                mGuideBehaviour = PropsGuide.Create(GuideScenesType.BonusWordGuide);
                mGuideBehaviour.gameObject.SetActive(false);
                break;
            case GuideControler.ButterFly:
                if (MainController.instance == null)
                {
                    Debug.Log("找不到当前游戏控制脚本， 无法进行引导。");
                    break;
                }
                // lineIndex is passed only to the butterfly and coin guides.
                mGuideBehaviour = ButterFlyCoinGuideController.Create(MainController.instance, GuideScenesType.ButterFlyGuide, lineIndex);
                mGuideBehaviour.gameObject.SetActive(false);
                break;
            case GuideControler.Coin:
                if (MainController.instance == null)
                {
                    Debug.Log("找不到当前游戏控制脚本， 无法进行引导。");
                    break;
                }
                mGuideBehaviour = ButterFlyCoinGuideController.Create(MainController.instance, GuideScenesType.CoinGuide, lineIndex);
                mGuideBehaviour.gameObject.SetActive(false);
                break;
            // Any other key leaves the result null.
            default:
                break;
        }


        return mGuideBehaviour;
    }



    /// <summary>
    /// Always returns null.
    /// </summary>
    public static GuideBehaviour CreateGuideBehaviour(GuideConfig guideConfig)
    {
        return null;
    }
}
