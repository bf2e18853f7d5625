/*
 * In-game menu that hides the remove-ads entry once ads are removed. Every button closes the menu
 * first, which also plays the click sound, then quits to home, shares a screenshot, or opens the
 * remove-ads promotion 0.2 seconds later.
 */
using UnityEngine;

public class GameMenuDialog : Dialog
{
    public GameObject mRemoveAD;
    protected override void Start()
    {
        base.Start();
        if (CUtils.IsAdsRemoved())
        {
            mRemoveAD.SetActive(false);
        }
        else
        {
            mRemoveAD.SetActive(true);
        }
    }

    public void OnCloseClicked()
    {
        Close();
    }

    public void OnRemoveADClicked()
    {
        Close();
        Timer.Schedule(this, 0.2f, delegate ()
        {
            PromoteController.instance.SetPromoteAndCheck(PromoteType.RemoveAds, false);
        });
    }

    public void OnQuitClicked(){
        Close();
        LevelModeUtil.GetSingleton().CheckLevelMode(false);
        CUtils.LoadScene(Const.SceneIndex.HOME_SCENE, false, null);
    }

    public void OnAskFriendClicked(){
        Close();
        QMonoSingleton<ScreenShootShareUtil>.Instance().ShareScreenShootOfDelay(0.4f);
    }

    public override void Close()
    {
        base.Close();
        Sound.instance.PlayButton(Sound.Button.Default);
    }
}
