/*
 * Sells a picture hint for the word whose hint was clicked, read from
 * PictionaryManager.mHintClickedWord. It can be paid with coins or by watching a reward video.
 * InitUI sets the price from how many picture hints this level has used, minus a discount that is
 * still running. When the balance is short, the coin path goes through the shop first. DoHint
 * marks the matching cells as bought, opens their image and saves the word in
 * Prefs.levelPictionaryWords.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PictionaryHintDialog : Dialog
{
    [SerializeField] private Text m_CoinText;
    [SerializeField] private Button m_CloseBtn;
    [SerializeField] private Button m_CoinsBtn;
    [SerializeField] private Button m_VideoBtn;
    public Sprite mGreySprite;

    /// <summary>
    /// Discounted coin price computed in InitUI and charged by UseCoinDoHint.
    /// </summary>
    private int needBallance;
    private string placeId = "6"; 

    protected override void Start()
    {
        base.Start();

        m_CoinsBtn.onClick.AddListener(OnCoinsBtnClick);
        m_VideoBtn.onClick.AddListener(OnVideoBtnClick);
        m_CloseBtn.onClick.AddListener(OnClose);
        InitUI();
    }

    public override void Show()
    {
        base.Show();
        GaAnalyticsV4.SendGAData("ShowPictureHintPopup", "ShowPictureHintPopup", AnalyticsUtils.GetCurrentLv());
    }

    private void InitUI() 
    {
        DateTime mActionTime = CUtils.GetDateTime(CUtils.GetActionTime("LastPropDiscountTime"));
        int lastHour = CPlayerPrefs.GetInt("LastPropDiscountTime");
        int lastDiscount = CPlayerPrefs.GetInt("LastPropDiscount");
        int usedCount = Prefs.levelUsePictureHintNum;
        // Local undiscounted cost that shadows the field: the first, second, and third or later
        // hints each use their own constant.
        int needBallance = usedCount <= 0 ? Const.HINT_COST_FIRST : (usedCount <= 1 ? Const.HINT_COST_SECOND : Const.HINT_COST_THIRD);

        // Time left on the discount: the recorded action time plus lastHour hours, minus now.
        TimeSpan mShowTime = mActionTime + new TimeSpan(lastHour, 0, 0) - System.DateTime.Now;
        // The discount applies only if more than one second remains. With a cost of 100 and a 20
        // percent discount: (100 - 20) * 100 / 100 = 80; integer division rounds down.
        this.needBallance = (100 - ((mShowTime > new TimeSpan(0, 0, 1)) ? lastDiscount : 0)) * needBallance / 100;
        m_CoinText.text = this.needBallance.ToString();

        m_VideoBtn.gameObject.SetActive(AdController.Instance.CheckRewardVideoCanShow(placeId));
    }

    private void OnVideoBtnClick()
    {
        GaAnalyticsV4.SendGAData("ClickPictureHintPopup", "ClickPictureHint_Video", AnalyticsUtils.GetCurrentLv());
        // Greys the video button as soon as it is tapped.
        m_VideoBtn.GetComponent<Image>().sprite = mGreySprite;
        AdController.Instance.ShowAndRequestRewardVideo(placeId, new ActionListener()
        {
            OnClose = delegate (bool isSuccess) 
            {
                // The hint is given only when the video reports success; otherwise the dialog
                // stays open.
                if (isSuccess)
                {
                    DoHint();
                    Close();
                }
            }, 
        }, AdAnalyticsUtils.PICTURE, 1);
    }

    private void OnCoinsBtnClick()
    {
        GaAnalyticsV4.SendGAData("ClickPictureHintPopup", "ClickPictureHint_Coin", AnalyticsUtils.GetCurrentLv());
        PlayButton();
        if (CurrencyController.GetBalance() >= needBallance)
        {
            UseCoinDoHint();
        }
        else
        {
            // When coins are short, the shop opens on top, with UseCoinDoHint as its callback.
            Purchaser.instance.ShowShopDialog(PurchaseEntranceType.CoinNotEnough_Pictionary, DialogShow.STACK, delegate () { UseCoinDoHint(); });
        }
    }

    private void UseCoinDoHint()
    {
        // Counts the hint before debiting, so the next hint this level uses the next cost tier.
        Prefs.levelUsePictureHintNum++;
        DoHint();
        CurrencyController.DebitBalance(needBallance);
        AnalyticsUtils.SendGoldCoinChange(false, "GoldCoinConsumption_PictureHint", needBallance, 0);
        Close();
    }

    private void OnClose() 
    {
        PlayButton();
        Close();
        GaAnalyticsV4.SendGAData("ClickPictureHintPopup", "ClickPictureHint_Cancel", AnalyticsUtils.GetCurrentLv());
    }

    private void DoHint() 
    {
        // Hides the dialog before changing the board.
        gameObject.SetActive(false);
        if (WordRegion.instance != null && WordRegion.instance.GetLineWords().Count > 0) 
        {
            for (int i = 0; i < WordRegion.instance.GetLineWords().Count; i++) 
            {
                for (int j = 0; j < WordRegion.instance.GetLineWords()[i].cells.Count; j++) 
                {
                    Cell mCell = WordRegion.instance.GetLineWords()[i].cells[j];
                    // Matches case-insensitively, and only cells that have a pictionary cell.
                    if (mCell.mPictionaryCell != null && mCell.mAnswerWord.ToUpper().Equals(PictionaryManager.Instance().mHintClickedWord.ToUpper())) 
                    {
                        mCell.isPurchased = true;
                        WordRegion.instance.GetLineWords()[i].pictionaryOpened = true;
                        mCell.mPictionaryCell.OnSmallImageStatusChanged(true);
                        // Copies the saved array into a list so the word, lower-cased, can be
                        // appended and stored back.
                        List<string> picWords = new List<string>(Prefs.levelPictionaryWords);
                        picWords.Add(mCell.mAnswerWord.ToLower());
                        Prefs.levelPictionaryWords = picWords.ToArray();
                    }

                }
            }
        }
    }

    public override void Update()
    {
        // Escape goes through OnClose, and only when this is the current dialog, so the cancel
        // event is still sent.
        if (enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.current.Equals(this)) 
        {
            OnClose();
        }
    }
}
