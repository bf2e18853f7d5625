/*
 * Runs a lucky-spin wheel dialog as a state machine keyed by m_SpinnerType. Show resets the wheel
 * and enters SpeedUp, which accelerates each frame until ConstantSpeed shows the stop button.
 * Pressing stop starts SpeedDown, which decelerates and can pin the wheel to an angle received
 * through the CONTROLL_LUCKYSPIN event. Stop then maps the final z angle to one of six sectors and
 * builds the reward. ClaimReward spawns the reward visual and picks the one visible button, and
 * coin rewards can be multiplied through a rewarded video. isCanClickBtn gates the clicks,
 * activityreward holds the pending reward, and Time.fixedDeltaTime is lowered while the wheel
 * spins.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using EventCenters;
using System;

public class WrongWordSpinDialog : Dialog
{
    public RectTransform point;
    /// <summary>
    /// Switched only through IsCollidersActive: on from SpeedUp, off once the slowdown speed falls
    /// below 0.1.
    /// </summary>
    public GameObject pointCollider;
    public RectTransform spinner;


    public GameObject rewardContent;
    public Button stopBtn;
    public Button closeBtn;
    public Button claimBtn;
    public Button getDoubleBtn;
    public GameObject coinsRewardGO;
    public GameObject hintPropRewardGO;
    public GameObject videoHintRewardGO;
    public GameObject hintRewardGO;
    public GameObject buyRewardGO;
    private GameObject rewardGO;
    public GameObject shadow;
    private CoinsReward coinReward;//用于奖励弹窗动画
    /// <summary>
    /// Null until Show builds it, and SetButtonActive iterates it.
    /// </summary>
    private List<Button> btnContent;//确保同一只能出现一个button
    private bool isCollidersActive = false; //是否激活触发器
    /// <summary>
    /// The SpeedUp and ConstantSpeed loops and LerpTo each check this every frame, so changing it
    /// ends them.
    /// </summary>
    private Spinner m_SpinnerType = Spinner.Default;
    /// <summary>
    /// Degrees added per rendered frame, not per second, so the on-screen speed depends on frame
    /// rate.
    /// </summary>
    private float maxSpeed = 4f;//转盘最大速度
    private float spinnerSpeed = 0;//当前速度
    /// <summary>
    /// Each frame adds maxSpeed*deltaTime/2: at 60 fps that is about 0.033 degrees, so the wheel
    /// reaches 4 after about 120 frames, which is 2 s.
    /// </summary>
    private float speedUpTime = 2f;//加速的 间隔时间
    /// <summary>
    /// Not time-based: each frame subtracts 4*0.02/3, about 0.0267, so stopping from 4 takes about
    /// 150 frames. SpinnerSpeedDown may raise this by one, and that increase carries into later
    /// spins of this instance.
    /// </summary>
    private float speedDownTime = 3f;//减速的 间隔时间
    private bool isCanClickBtn = false;
    private Vector3 initPointRotation = Vector3.zero;//指针的 初始角度
    private Vector3 initSpinnerRotation = Vector3.forward * -22.5f;//转盘的 初始角度

    private ActivityReward activityreward;
    /// <summary>
    /// Ad placement key passed to every AdController call in this dialog.
    /// </summary>
    private string placeId = "8";
    /// <summary>
    /// -1 means no forced stop. Any other value, set by SetSpin, is the z angle that pins the wheel
    /// at the end of the slowdown, and this class never resets it.
    /// </summary>
    private float controllAngle = -1;//控制转盘停止
    /// <summary>
    /// Physics step saved when a spin starts; Stop and OnDestroy write it back.
    /// </summary>
    private float initFixedDeltaTime;
    protected override void Start()
    {

        base.Start();
        closeBtn.onClick.AddListener(Close);
        stopBtn.onClick.AddListener(OnStopBtnClick);
        getDoubleBtn.onClick.AddListener(OnGetDoubleBtn);
        claimBtn.onClick.AddListener(OnClaimBtnClick);
        // Paired with the removal in OnDestroy, so a destroyed dialog is not called back.
        EventCenter.AddEventListener(EventMsg.CONTROLL_LUCKYSPIN, SetSpin);
    
    }
 
    private void SetSpin(ZEvent ev)//设置转盘的 角度
    {
        // The sender must pass a boxed float: unboxing an int throws InvalidCastException, and
        // unboxing null throws NullReferenceException.
        controllAngle = (float)ev.eventValue;
    }
    public override void Show()
    {


        base.Show();
        // Rebuilt on every Show, and it must exist before InitDailySpinnerUI, whose
        // SetButtonActive iterates it.
        btnContent = new List<Button>() { stopBtn, claimBtn, getDoubleBtn };
        InitDailySpinnerUI();
    
    }
    /// <summary>
    /// The setter touches the GameObject only when the value changes, so the per-frame assignments
    /// in the slowdown loop do no extra work.
    /// </summary>
    bool IsCollidersActive
    {
        get { return isCollidersActive; }
        set
        {
            if (value != isCollidersActive)
            {
                pointCollider.SetActive(value);
                isCollidersActive = value;
            }
        }
    }
    /// <summary>
    /// Resetting m_SpinnerType to Default first lets SetSpinnerType(SpeedUp) pass its same-phase
    /// check on a repeated Show.
    /// </summary>
    private void InitDailySpinnerUI()
    {
        m_SpinnerType = Spinner.Default;
        spinnerSpeed = 0;
        isCanClickBtn = true;
        SetButtonActive(null);
        point.localEulerAngles = initPointRotation;
        spinner.localEulerAngles = initSpinnerRotation;
        SetSpinnerType(Spinner.SpeedUp);
    }
    /// <summary>
    /// A request for the current phase is ignored, so each phase's coroutine starts only once per
    /// transition.
    /// </summary>
    private void SetSpinnerType(Spinner newSpinnerType)
    {
        if (newSpinnerType.Equals(m_SpinnerType))
            return;
        m_SpinnerType = newSpinnerType;
        switch (m_SpinnerType)
        {
            case Spinner.SpeedUp:
                SetButtonActive(null);
                initFixedDeltaTime = Time.fixedDeltaTime;
                // Physics steps at 1 ms while the wheel turns, and the saved value is restored at
                // Stop.
                Time.fixedDeltaTime = 0.001f;
                IsCollidersActive = true;
          
                StartCoroutine(SpinnerSpeedUp());
                break;
            case Spinner.SpeedDown:
          
                SetButtonActive(null);          
                StartCoroutine(SpinnerSpeedDown());
                break;
            case Spinner.ConstantSpeed:
                SetButtonActive(stopBtn);
                stopBtn.transform.localScale = Vector3.zero;
                // Scales the stop button from zero to full size over 0.8 s with an overshooting
                // ease.
                stopBtn.transform.DOScale(new Vector3(1, 1, 1), 0.8f).SetEase(Ease.OutBack);
                StartCoroutine(SpinnerConstantSpeed());
                break;
            case Spinner.Stop:
                Time.fixedDeltaTime = initFixedDeltaTime;
                // Uses the fixed step restored just above, then turns the resting angle into a
                // reward.
                RandomGetProp(spinner.localEulerAngles.z);

                break;
            default:
                break;
        }
    }
    private IEnumerator SpinnerSpeedUp()
    {
        Debug.Log("转盘加速中！");
        // The loop also ends if the phase changes or the dialog is hidden, which leaves the wheel
        // mid-acceleration.
        while (spinnerSpeed < maxSpeed && m_SpinnerType.Equals(Spinner.SpeedUp) && gameObject.activeInHierarchy)
        {
            spinner.localEulerAngles += new Vector3(0, 0, spinnerSpeed);
            yield return new WaitForEndOfFrame();
            // Speed grows after the rotation step, so the first frame rotates by 0 degrees.
            spinnerSpeed += maxSpeed * Time.deltaTime / speedUpTime;
        }
        // Moves on only when acceleration overshot maxSpeed. An exit caused by hiding the dialog
        // starts no next phase.
        if (spinnerSpeed > maxSpeed&& gameObject.activeInHierarchy)
        {
            SetSpinnerType(Spinner.ConstantSpeed);
        }
    }

    /// <summary>
    /// Predicts the stopping sector by replaying the slowdown without rendering, using the same
    /// step and decrement as SpinnerSpeedDown. For example, angle 100 with speed 4 runs about 150
    /// steps that total roughly 300 degrees; the final 400 wraps to 40, and 40/60+1.5 = 2.17 gives
    /// sector 2.
    /// </summary>
    private int  PreAngle()
    {
        int result = 0;
        float angle = spinner.localEulerAngles.z;
        float tempSpeed = spinnerSpeed;
        while(tempSpeed> 0.001f)
        {
            angle += tempSpeed;
            tempSpeed -= maxSpeed * 0.02f / speedDownTime;
        }
        // Splits the circle into six 60-degree sectors whose boundaries sit at 30, 90, 150 degrees
        // and so on. For example, 45 gives 2.25, which becomes 2, and 340 gives 7.17, which
        // becomes 7.
        result = (int)((angle > 0 ? angle % 360 : angle + 360) / 60 + 1.5f);
        // Wraps 7 to 1, so sector 1 spans 330 to 30 degrees.
        return  result> 6 ? result % 6: result;
    }
    private IEnumerator SpinnerSpeedDown()
    {
        Debug.Log("PreAngle==="+PreAngle());
        // Sector 2 is the video-hint reward in RandomGetProp. Here the decrement drops from 0.0267
        // to 0.02, which adds roughly 100 degrees of travel from speed 4 and moves the stop away
        // from the prediction.
        if(PreAngle()==2 && !AdController.Instance.CheckRewardVideoCanShow(placeId))//如果不显示广告，要调慢减速效果
            {
            speedDownTime++;
        }
        Debug.Log("转盘减速中！");
        while (spinnerSpeed > 0.001f && gameObject.activeInHierarchy)
        {
            spinner.localEulerAngles += new Vector3(0, 0, spinnerSpeed);
            yield return new WaitForEndOfFrame();
            spinnerSpeed -= maxSpeed * 0.02f / speedDownTime;
            // For the last frames of travel, below 0.1 degrees per frame, the pointer collider is
            // off.
            if (spinnerSpeed < 0.1f)
            {
                IsCollidersActive = false;
               
            }
        }
        if(controllAngle !=-1)
        {       
          // LerpTo keeps pinning the wheel through the 0.5 s wait below and ends only when Stop is
          // set.
          StartCoroutine(LerpTo(new Vector3(0, 0, controllAngle)));//控水果      
        }     
        // If the dialog is hidden during this pause, Stop and the reward are skipped.
        yield return new WaitForSeconds(0.5f);

        if (gameObject.activeInHierarchy)
        {
            point.localEulerAngles = initPointRotation;
            SetSpinnerType(Spinner.Stop);
            Debug.Log("转盘停止！");
        }
    }

    private IEnumerator LerpTo(Vector3 target )
    {
        while (m_SpinnerType.Equals(Spinner.SpeedDown))
        {
            // With t = 1, Lerp returns target outright, so this sets the angle every frame instead
            // of easing toward it.
            spinner.localEulerAngles = Vector3.Lerp(spinner.localEulerAngles, target, 1f);
            yield return new WaitForEndOfFrame();
        }
    }
    private IEnumerator SpinnerConstantSpeed()
    {
        Debug.Log("转盘匀速中！");
        while (m_SpinnerType.Equals(Spinner.ConstantSpeed) && gameObject.activeInHierarchy)
        {
            // Each step is between 3 and 5 degrees. spinnerSpeed is untouched, so the slowdown
            // starts from the speed reached at the end of acceleration.
            spinner.localEulerAngles += new Vector3(0, 0, maxSpeed + UnityEngine.Random.Range(-1f, 1f));
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// The reward depends only on angle, through the same sector formula as PreAngle. Sectors 1 to
    /// 6 give coins 20, a video hint, coins 100, coins 10, a hint, and ActivityBuyCoin(600); the
    /// second coin arguments are 4, 2 and 6.
    /// </summary>
    private void RandomGetProp(float angle)//根据角度随机奖励
    {
        ActivityReward activityReward;
        int index = (int)((angle > 0 ? angle % 360 : angle + 360) / 60 + 1.5f);
        index = index > 6 ? index % 6 : index;
        switch (index)
        {
            case 1:
                Debug.Log(11111+ "====20");
                activityReward = new ActivityRewardCoins(20, 4);
                break;
            case 2:
                activityReward = new ActivityRewardVideoHint();
                Debug.Log(2222 + "videohint");
                break;
            case 3:
                Debug.Log(33333 + "===100");
                activityReward = new ActivityRewardCoins(100, 2);
                break;
            case 4:
                Debug.Log(444444 + "===10");
                activityReward = new ActivityRewardCoins(10, 6);
                break;
            case 5:
                Debug.Log(555555 + "===hint");
                activityReward = new ActivityHint();
                break;
            case 6:
                Debug.Log(666666 + "===600");
                activityReward = new ActivityBuyCoin(600);
                break;
            default:
                // localEulerAngles.z lies between 0 and 360, so the index is 1 to 6 here;
                // ClaimReward dereferences the reward directly.
                activityReward = null;
                break;
        }
      
        ClaimReward(activityReward);

    }

    private void ClaimReward(ActivityReward activityReward)
    {
        // Re-enables clicks; the Coins branch turns them off again when no video is available.
        isCanClickBtn = true;
    
        shadow.SetActive(true);
        activityreward = activityReward;
        switch (activityReward.rewardType)
        {
            case ActivityReward.ActivityRewardType.Coins:
                ActivityRewardCoins coinsReward = activityReward as ActivityRewardCoins;
                Debug.Log("DailySpinner: reward " + coinsReward.coinsNum + " Coins.");
                SetMultiCoinsButton(coinsReward.coinsNum,coinsReward.multiple);
                var coinsRewardGo = SetRewardGoParent(coinsRewardGO);
                coinReward = coinsRewardGo.GetComponent<CoinsReward>();
                if (coinReward != null)
                {
                    coinReward.SetCoinsCount(coinsReward.coinsNum);
                    // Runs when the coin animation finishes. It closes through base.Close, which
                    // bypasses this class's Close override and its isCanClickBtn check.
                    coinReward.mOnAnimCompleted = () =>
                    {
                        isCanClickBtn = true;
                        coinReward.HideCoinsBg();
                        base.Close();
                    };
                    // With a video available, the player is offered the multiplied amount, and
                    // coins are paid only by OnGetDoubleBtn or Close. Without one, the base amount
                    // is paid at once and the close button is hidden.
                    bool shouldShowAd = AdController.Instance.CheckRewardVideoCanShow(placeId);
                    if (shouldShowAd)
                    {
                 
                        // Only 10, 20 and 100 get a label; any other amount is sent with an empty
                        // string.
                        string analyChild = string.Empty;
                        if (coinsReward.coinsNum == 10)
                        {
                            analyChild = "10coins";
                        }
                        else if (coinsReward.coinsNum == 20)
                        {
                            analyChild = "20coins";
                        }
                        else if (coinsReward.coinsNum == 100)
                        {
                            analyChild = "100coins";
                        }
                        GaAnalyticsV4.SendGAData("LuckySpin", "ShowLuckySpinResult_RewardVideo Button", analyChild);
                        SetButtonActive(getDoubleBtn);
                        getDoubleBtn.GetComponent<Animator>().enabled = true;
                    }
                    else
                    {
                        SetButtonActive(null);
                        closeBtn.gameObject.SetActive(false);
                        // Blocks Close until the payout animation's callback enables clicks again.
                        isCanClickBtn = false;
                        coinReward.StartReward(coinsReward.coinsNum, 1, null);
                        AnalyticsUtils.SendGoldCoinChange(true,"GoldCoinAcquisition_LuckySpinner", coinsReward.coinsNum);
                    }
                }
                break;
            case ActivityReward.ActivityRewardType.VideoHint:
                // Hint rewards wait for the claim button, and OnClaimBtnClick applies them.
                SetButtonActive(claimBtn);
                GaAnalyticsV4.SendGAData("LuckySpin", "ShowLuckySpinResult_RewardVideo Button", "VideoHint");
                SetRewardGoParent(videoHintRewardGO);
                break;
            case ActivityReward.ActivityRewardType.Hint:
                SetButtonActive(claimBtn);       
                SetRewardGoParent(hintRewardGO);
                break;
            case ActivityReward.ActivityRewardType.BuyCoin:
                SetButtonActive(claimBtn);
                // Reads the field assigned a few lines above, which holds the same object as the
                // parameter.
                ActivityBuyCoin buycoinreward = activityreward as ActivityBuyCoin;
                var buycoinRewardGo = SetRewardGoParent(buyRewardGO);
                BuyCoinReward buyrewardclass = buycoinRewardGo.GetComponent<BuyCoinReward>();
                buyrewardclass.SetNum(buycoinreward.coinnum);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Builds the TextMeshPro rich text for the video button. For example, 20 coins with multiple 4
    /// shows "Get 4x coins" and 80. The text goes to the first TextMeshProUGUI found, including
    /// inactive children.
    /// </summary>
    private void SetMultiCoinsButton(int coinsnum,int multiple)
    {
        string multiplenumber = multiple.ToString();
        string coinsnumber = (multiple * coinsnum).ToString();
        string str = string.Format("  <size=72> Get {0}x coins\n<size=100><sprite=\"Default Sprite Asset\" name=\"Default Sprite Asset_13\"><size=80> {1}",multiplenumber,coinsnumber);
        getDoubleBtn.GetComponentInChildren<TextMeshProUGUI>(true).SetText(str);

    }
    /// <summary>
    /// Instantiates a new copy of the prefab under rewardContent. The reset scale, position and
    /// zero sizeDelta make it fill its anchor rectangle, and this method destroys no earlier copy.
    /// </summary>
    private GameObject SetRewardGoParent(GameObject target)
    {
        var rewardGo = Instantiate(target);
        rewardGo.transform.SetParent(rewardContent.transform);
        rewardGo.transform.localScale = new Vector3(1, 1, 1);
        rewardGo.transform.localPosition = new Vector3(0, 0, 0);
        rewardGo.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        rewardGO = rewardGo;
        return rewardGo;
    }

    private void OnStopBtnClick()
    {
        if (isCanClickBtn)
        {
            PlayButton();
            // Switching to SpeedDown ends the constant-speed loop, which checks the phase every
            // frame.
            SetSpinnerType(Spinner.SpeedDown);
        }
    }
    /// <summary>
    /// The dialog closes first and the reward is applied after. Coins have no case here because
    /// they are paid through the double button or Close.
    /// </summary>
    private void OnClaimBtnClick()
    {
        if (isCanClickBtn)
        {
            SetButtonActive(null);
            closeBtn.gameObject.SetActive(false);
            PlayButton();
            base.Close();
            switch (activityreward.rewardType)
            {
                case ActivityReward.ActivityRewardType.Hint:
                    WordRegion.instance.DoHint();
                    break;
                case ActivityReward.ActivityRewardType.VideoHint:
                    GaAnalyticsV4.SendGAData("LuckySpin", "ClickLuckySpinResult_RewardVideo Button", "VideoHint");
                    AdController.Instance.ShowAndRequestRewardVideo(placeId, new ActionListener
                    {
                        OnClose = (isSuccess) =>
                        {
                            // The hint is granted only when the video reports success on close.
                            if (isSuccess)
                            {
                                WordRegion.instance.DoHint();
                            }
                        }
                    });
                    break;
                case ActivityReward.ActivityRewardType.BuyCoin:
                    PromoteController.instance.OnPromotionBuyClick(PromoteType.LuckySpin);
                    break;
            }
        }
    }
    /// <summary>
    /// This handler is not gated by isCanClickBtn; hiding the button first prevents repeat presses.
    /// It pays coinsNum times multiple on success and the base amount otherwise, so 20 coins with
    /// multiple 4 pays either 80 or 20.
    /// </summary>
    private void OnGetDoubleBtn()
    {
        SetButtonActive(null);
        closeBtn.gameObject.SetActive(false);

        ActivityRewardCoins coinsReward = activityreward as ActivityRewardCoins;
        string analyChild = string.Empty;
        if (coinsReward.coinsNum == 10)
        {
            analyChild = "10coins";
        }
        else if (coinsReward.coinsNum == 20)
        {
            analyChild = "20coins";
        }
        else if (coinsReward.coinsNum == 100)
        {
            analyChild = "100coins";
        }
        GaAnalyticsV4.SendGAData("LuckySpin", "ClickLuckySpinResult_RewardVideo Button", analyChild);
        AdController.Instance.ShowAndRequestRewardVideo(placeId, new ActionListener
        {
            OnClose = (isSuccess) =>
            {
                // Set before paying, so Close does nothing until the coin animation's callback
                // enables clicks again.
                isCanClickBtn = false;
                if (isSuccess)
                {

                    coinReward.StartReward(coinsReward.coinsNum * coinsReward.multiple, 1, null);
                    AnalyticsUtils.SendGoldCoinChange(true,"GoldCoinAcquisition_LuckySpinnerVideo", coinsReward.coinsNum * coinsReward.multiple,coinsReward.multiple);
                }
                else
                {
                    coinReward.StartReward(coinsReward.coinsNum, 1, null);
                    AnalyticsUtils.SendGoldCoinChange(true,"GoldCoinAcquisition_LuckySpinner", coinsReward.coinsNum);
                }
            }
           
        });
    }
    /// <summary>
    /// Reached only from Close while clicks are enabled. Coins are paid at the base amount, and the
    /// animation callback closes the dialog later. A plain hint is still applied, and any other
    /// reward type is dropped.
    /// </summary>
    private void OnCloseClick()
    {
        // Without a stored reward, the dialog simply closes.
        if (activityreward == null)
        {
            base.Close();
            return;
        }
        SetButtonActive(null);
        isCanClickBtn = false;
        switch (activityreward.rewardType)
        {
            case ActivityReward.ActivityRewardType.Coins:
                ActivityRewardCoins coinsReward = activityreward as ActivityRewardCoins;
                coinReward.StartReward(coinsReward.coinsNum, 1, null);
                isCanClickBtn = false;
                break;
            case ActivityReward.ActivityRewardType.Hint:
                 base.Close();
                WordRegion.instance.DoHint();
                break;
                default:
                isCanClickBtn = false;
                base.Close();
                break;
        }
    }

    /// <summary>
    /// Routes closing through OnCloseClick. While isCanClickBtn is false this does nothing, so
    /// internal paths that must close call base.Close directly.
    /// </summary>
    public override void Close()
    {
        Debug.Log("Quit");
        if (isCanClickBtn)
        {
            PlayButton();//播放按钮音效
            OnCloseClick();
        }
    }
    /// <summary>
    /// Shows only activeBtn among the three list buttons, or hides all three for null. The close
    /// button is not in the list and is handled separately.
    /// </summary>
    private void SetButtonActive(Button activeBtn)
    {
        foreach (var btn in btnContent)
        {
            btn.gameObject.SetActive(activeBtn != null ? activeBtn.Equals(btn) : false);
        }
    }
    void OnDestroy()
    {
        EventCenter.RemoveEventListener(EventMsg.CONTROLL_LUCKYSPIN, SetSpin);
        // Restores the physics step in case the dialog is destroyed mid-spin.
        Time.fixedDeltaTime = initFixedDeltaTime;
    }
    /// <summary>
    /// Default is the idle value used only to reset before a spin, and Stop holds until the next
    /// Show.
    /// </summary>
    enum Spinner
    {
        SpeedUp,
        SpeedDown,
        ConstantSpeed,
        Stop,
        Default
    }
}
