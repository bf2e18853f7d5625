/*
 * Failure screen for a challenge level: Show logs the failure and reports it with
 * CheckLevelMode(false), and both buttons and Escape play a click and load the next level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeFailDialog : Dialog
{
    public Button proceedBtn;
    
    public Button closeBtn;
    
    protected override void Awake()
    {
        base.Awake();
        this.proceedBtn.onClick.AddListener(this.ProceedBtnOnClick);
        this.closeBtn.onClick.AddListener(this.ProceedBtnOnClick);
    }
    public override void Show()
    {
        base.Show();
        GaAnalyticsV4.SendGAData("ChallengePageClick", "ChallengePage_failed", AnalyticsUtils.GetLevelMessage(LevelMode.Challenger));
        LevelModeUtil.GetSingleton().CheckLevelMode(false);
    }

    public void ProceedBtnOnClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        LevelModeUtil.GetSingleton().LoadNextLevel();
    }

    public override void Update()
    {
        // Escape acts like proceed only when enabled and this dialog is on top.
        if (this.enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.current.Equals(this))
        {
            this.ProceedBtnOnClick();
        }
    }
}
