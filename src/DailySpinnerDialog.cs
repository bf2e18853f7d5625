/*
 * Daily prize wheel driven by a small state machine: SetSpinnerType starts one coroutine per
 * state, moving SpeedUp to ConstantSpeed automatically, ConstantSpeed to SpeedDown when stop is
 * pressed, and SpeedDown to Stop after the wheel halts. Stop maps the wheel's z angle to one of
 * eight 45-degree slots and hands the reward to ClaimReward, which shows coins or a hint-prop
 * discount. After claiming, the wait screen offers one rewarded-video re-spin, otherwise a close
 * button. An event can force the final angle, and isCanClickBtn gates all buttons while a coin
 * animation plays.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailySpinnerDialog : Dialog
{
    public RectTransform point;
    
    public GameObject pointCollider;
    
    public RectTransform spinner;
    
    public GameObject rewardContent;
    
    public GameObject resultBG;
    
    public Text spinText;
    
    public Button stopBtn;
    
    public Button closeBtn;
    
    public Button closeBtn2;
    
    public Button claimBtn;
    
    public Button watchVideoBtn;
    
    public GameObject coinsRewardGO;
    
    public GameObject hintPropRewardGO;
    
    private GameObject rewardGO;

    private Spinner m_SpinnerType = Spinner.Default;

    /// <summary>
    /// Speeds are degrees added to the wheel's z angle per frame; 4 is the cruising rate.
    /// </summary>
    private float maxSpeed = 4f;

    /// <summary>
    /// Seconds to ramp from 0 to maxSpeed and, below, from maxSpeed back to 0.
    /// </summary>
    private float speedUpTime = 2f;

    private float speedDownTime = 3f;

    private Vector3 initPointRotation = Vector3.zero;
    
    /// <summary>
    /// The wheel starts offset by half a 45-degree slot.
    /// </summary>
    private Vector3 initSpinnerRotation = Vector3.forward * -22.5f;

    private string placeId = "5";

    /// <summary>
    /// -1 means no forced result; SetSpin stores the angle from the controlldailyspin event.
    /// </summary>
    private float controllAngle = -1;

    /// <summary>
    /// The four buttons SetButtonActive toggles; filled in Show, so it must exist before any
    /// SetButtonActive call.
    /// </summary>
    private List<Button> btnContent;

    private bool isCollidersActive;

    private float spinnerSpeed;

    /// <summary>
    /// Set after a successful video re-spin; nothing here clears it after Start, so the video is
    /// offered once per dialog instance.
    /// </summary>
    private bool isUseRewardVideo;
    
    /// <summary>
    /// False while a coin animation runs; every button handler and Close return early then.
    /// </summary>
    private bool isCanClickBtn;

    /// <summary>
    /// The physics step saved on entering SpeedUp, restored on Stop and in OnDestroy.
    /// </summary>
    private float initFixedDeltaTime;

    protected override void Start()
    {
        base.Start();
        closeBtn.onClick.AddListener(Close);
        closeBtn2.onClick.AddListener(Close);
        stopBtn.onClick.AddListener(OnStopBtnClick);
        watchVideoBtn.onClick.AddListener(WatchRewardVideoBtn);
        claimBtn.onClick.AddListener(OnClaimBtnClick);
        isUseRewardVideo = false;
        GaAnalyticsV4.SendGAData("ShowDailySpinnerPage", "ShowDailySpinnerPage", string.Empty);
        // Lets other code force the landing angle; removed in OnDestroy.
        EventCenters.EventCenter.AddEventListener("controlldailyspin", SetSpin);
    }

    public override void Show()
    {
        base.Show();
        // Built before InitDailySpinnerUI, whose SetButtonActive call walks this list.
        btnContent = new List<Button>{ stopBtn, claimBtn, watchVideoBtn, closeBtn2 };
        InitDailySpinnerUI();
    }

    private void SetSpin(EventCenters.ZEvent ev)
    {
        // Cast from the event payload; any value other than -1 forces the next stop.
        controllAngle = (float)ev.eventValue;
    }

    private bool IsCollidersActive
    {
        get
        {
            return isCollidersActive;
        }
        set
        {
            // Touches pointCollider only when the value actually changes.
            if (!value.Equals(isCollidersActive))
            {
                pointCollider.SetActive(value);
                isCollidersActive = value;
            }
        }
    }

    private void InitDailySpinnerUI()
    {
        // Resetting to Default first lets the SpeedUp request below pass SetSpinnerType's
        // same-state check, also on a video re-spin that starts from Stop.
        m_SpinnerType = Spinner.Default;
        spinnerSpeed = 0;
        isCanClickBtn = true;
        resultBG.SetActive(false);
        spinText.gameObject.SetActive(false);
        SetButtonActive(null);
        point.localEulerAngles = initPointRotation;
        spinner.localEulerAngles = initSpinnerRotation;
        SetSpinnerType(Spinner.SpeedUp);
    }

    private void SetSpinnerType(Spinner newSpinnerType)
    {
        // A repeated request is ignored, so no second coroutine starts for the same state.
        if (newSpinnerType.Equals(m_SpinnerType))
        {
            return;
        }
        m_SpinnerType = newSpinnerType;
        switch (m_SpinnerType)
        {
            case Spinner.SpeedUp:
                SetButtonActive(null);
                // A tiny physics step while spinning keeps the pointer collider in step with fast
                // rotation; Stop, or closing mid-spin, restores it.
                initFixedDeltaTime = Time.fixedDeltaTime;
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
                // The stop button pops in from scale 0 to 1 over 0.8 s with an overshooting ease.
                stopBtn.transform.localScale = Vector3.zero;
                stopBtn.transform.DOScale(new Vector3(1, 1, 1), 0.8f).SetEase(Ease.OutBack);
                StartCoroutine(SpinnerConstantSpeed());
                break;
            case Spinner.Stop:
                SetButtonActive(null);
                Time.fixedDeltaTime = initFixedDeltaTime;
                // The result is read from the wheel's final z angle.
                RandomGetProp(spinner.localEulerAngles.z);
                break;
        }
    }

    /// <summary>
    /// 转盘加速
    /// </summary>
    private IEnumerator SpinnerSpeedUp()
    {
        // Each frame adds maxSpeed*dt/speedUpTime, about 0.033 at 60 fps, reaching 4 degrees per
        // frame after about 2 s; the loop also ends if the state changes or the dialog is hidden.
        while (spinnerSpeed < maxSpeed && m_SpinnerType.Equals(Spinner.SpeedUp) && gameObject.activeInHierarchy)
        {
            spinner.localEulerAngles = spinner.localEulerAngles + new Vector3(0f, 0f, spinnerSpeed);
            yield return new WaitForEndOfFrame();
            spinnerSpeed += maxSpeed * Time.deltaTime / speedUpTime;
        }
        // Cruising starts only when speed has passed maxSpeed and the dialog is still visible.
        if (spinnerSpeed > maxSpeed && gameObject.activeInHierarchy)
        {
            SetSpinnerType(Spinner.ConstantSpeed);
        }
    }

    /// <summary>
    /// 转盘减速
    /// </summary>
    private IEnumerator SpinnerSpeedDown()
    {
        // Speed falls by maxSpeed*dt/speedDownTime, so from 4 the wheel slows to a halt over about
        // 3 s.
        while (spinnerSpeed > 0.001f && gameObject.activeInHierarchy)
        {
            spinner.localEulerAngles = spinner.localEulerAngles + new Vector3(0f, 0f, spinnerSpeed);
            yield return new WaitForEndOfFrame();
            spinnerSpeed -= maxSpeed * Time.deltaTime / speedDownTime;
            // Below 0.1 degrees per frame the pointer collider is switched off.
            if (spinnerSpeed < 0.1f)
            {
                IsCollidersActive = false;
            }
        }
        if (controllAngle != -1)
        {
            // Lerp with t of 1 snaps straight to the forced angle every frame until the wheel stops.
            StartCoroutine(LerpTo(new Vector3(0, 0, controllAngle)));
        }
        // The half-second pause keeps the state at SpeedDown, which is when LerpTo snaps the
        // wheel.
        yield return new WaitForSeconds(0.5f);
        if (gameObject.activeInHierarchy)
        {
            point.localEulerAngles = initPointRotation;
            SetSpinnerType(Spinner.Stop);
        }
    }

    private IEnumerator LerpTo(Vector3 target)
    {
        while (m_SpinnerType.Equals(Spinner.SpeedDown))
        {
            spinner.localEulerAngles = Vector3.Lerp(spinner.localEulerAngles, target, 1);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 转盘匀速转动
    /// </summary>
    private IEnumerator SpinnerConstantSpeed()
    {
        while (m_SpinnerType.Equals(Spinner.ConstantSpeed) && gameObject.activeInHierarchy)
        {
            // Each frame adds 4 plus a random -1 to 1, so between 3 and 5 degrees.
            spinner.localEulerAngles = spinner.localEulerAngles + new Vector3(0f, 0f, maxSpeed + Random.Range(-1f, 1f));
            yield return new WaitForEndOfFrame();
        }
    }

    private void RandomGetProp(float angle)
    {
        // Folds the angle into 0 to 360 and divides by 45: 100 degrees gives slot 2.22, case 3, a
        // 50 discount; 350 gives 7.78, case 8, 20 coins; -30 folds to 330.
        float foldedAngle = angle >= 0 ? angle % 360 : (360 + angle);
        float slot = foldedAngle / 45f;
        ActivityReward tempReward;
        // Cases 1 to 8 name the eight 45-degree sectors counted from angle 0.
        switch ((int)slot + 1)
        {
            case 1:
            {
                tempReward = new ActivityRewardHintPropDiscount(1, 15);;
                break;
            }
            case 2:
            {
                tempReward = new ActivityRewardCoins(80);
                break;
            }
            case 3:
            {
                tempReward = new ActivityRewardHintPropDiscount(1, 50);;
                break;
            }
            case 4:
            {
                tempReward = new ActivityRewardCoins(60);
                break;
            }
            case 5:
            {
                tempReward = new ActivityRewardHintPropDiscount(1, 30);;
                break;
            }
            case 6:
            {
                tempReward = new ActivityRewardCoins(50);
                break;
            }
            case 7:
            {
                tempReward = new ActivityRewardCoins(40);
                break;
            }
            case 8:
            {
                tempReward = new ActivityRewardCoins(20);
                break;
            }
            default:
            {
                tempReward = null;
                break;
            }
        }
        // Records the current time under LastClickDailySpinnerTime when a result is reached.
        CUtils.SetActionTime("LastClickDailySpinnerTime", CUtils.GetCurrentTime());
        ClaimReward(tempReward);
    }

    private void ClaimReward(ActivityReward activityReward)
    {
        // Locks buttons until the reward is shown; the coin animation's callback unlocks them,
        // other types unlock at once.
        isCanClickBtn = false;
        resultBG.SetActive(true);
        spinText.gameObject.SetActive(false);
        SetButtonActive(claimBtn);
        GaAnalyticsV4.SendGAData("ShowDailySpinnerCliamPage", "ShowDailySpinnerCliamPage", string.Empty);
        switch (activityReward.rewardType)
        {
            case ActivityReward.ActivityRewardType.Coins:
            {
                // Coins need no claim press: the animation's completion goes straight to the wait
                // screen.
                claimBtn.gameObject.SetActive(false);
                GaAnalyticsV4.SendGAData("ClickDailySpinnerPage", "ClickDailySpinnerCliam", string.Empty);
                ActivityRewardCoins tempReward1 = activityReward as ActivityRewardCoins;
                Debug.Log("DailySpinner: reward " + tempReward1.coinsNum + " Coins.");
                AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_DailySpinner", tempReward1.coinsNum, 0);
                CoinsReward coinsReward = SetRewardGoParent(coinsRewardGO).GetComponent<CoinsReward>();
                if (coinsReward != null)
                {
                    coinsReward.mOnAnimCompleted = delegate
                    {
                        isCanClickBtn = true;
                        EnterWaitTextInterface();
                    };
                    coinsReward.StartReward(tempReward1.coinsNum, 1, null);
                }
                else
                {
                    // Without a CoinsReward component no callback would unlock the buttons, so
                    // they are unlocked here.
                    isCanClickBtn = true;
                }
                break;   
            }
            case ActivityReward.ActivityRewardType.LightPropDiscount:
            {
                ActivityRewardHintPropDiscount tempReward1 = activityReward as ActivityRewardHintPropDiscount;
                Debug.Log(
                    "DailySpinner: reward lightProp Price = " + tempReward1.lightPropDiscount + ", Duration = " + tempReward1.lightPropDuration);
                HintPropReward hintPropReward = SetRewardGoParent(hintPropRewardGO).GetComponent<HintPropReward>();
                if (hintPropReward != null)
                {
                    // The discount reward stays on screen with the claim button; claiming moves on
                    // to the wait screen.
                    hintPropReward.SetReward(tempReward1);
                }
                isCanClickBtn = true;
                break;
            }
            default:
            {
                isCanClickBtn = true;
                break;
            }
        }
    }

    private GameObject SetRewardGoParent(GameObject target)
    {
        GameObject gameObjectClone = Instantiate(target);
        gameObjectClone.transform.SetParent(rewardContent.transform);
        gameObjectClone.transform.localScale = new Vector3(1, 1, 1);
        gameObjectClone.transform.localPosition = new Vector3(0, 0, 0);
        gameObjectClone.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        // rewardGO remembers the clone so EnterWaitTextInterface can destroy it.
        rewardGO = gameObjectClone;
        return gameObjectClone;
    }

    private void OnStopBtnClick()
    {
        if (!isCanClickBtn)
        {
            return;
        }
        GaAnalyticsV4.SendGAData("ClickDailySpinnerStop", "ClickDailySpinnerStop", string.Empty);
        PlayButton();
        // Stop begins deceleration; the result comes only once SpeedDown ends.
        SetSpinnerType(Spinner.SpeedDown);
    }

    private void WatchRewardVideoBtn()
    {
        if (!isCanClickBtn)
        {
            return;
        }
        PlayButton();
        SetButtonActive(null);
        GaAnalyticsV4.SendGAData("ClickDailySpinnerSpin", "ClickDailySpinnerSpin", string.Empty);
        AdController.Instance.ShowAndRequestRewardVideo(placeId, new ActionListener(){OnClose = delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                // A successful video resets the wheel and spins again; isUseRewardVideo then keeps
                // the video button from being offered a second time.
                InitDailySpinnerUI();
                isUseRewardVideo = true;
            }
        }}, null, 1);
    }

    private void OnClaimBtnClick()
    {
        if (!isCanClickBtn)
        {
            return;
        }
        PlayButton();
        GaAnalyticsV4.SendGAData("ClickDailySpinnerPage", "ClickDailySpinnerCliam", string.Empty);
        EnterWaitTextInterface();
    }

    private void EnterWaitTextInterface()
    {
        // Removes any displayed reward clone before the wait screen.
        if (rewardGO != null)
        {
            Destroy(rewardGO);
        }
        resultBG.SetActive(true);
        spinText.gameObject.SetActive(true);
        // The video re-spin is offered only if unused and an ad is ready for placement 5;
        // otherwise only the close button shows.
        if (!isUseRewardVideo && AdController.Instance.CheckRewardVideoCanShow(placeId))
        {
            SetButtonActive(watchVideoBtn);
            watchVideoBtn.GetComponent<Animator>().enabled = true;
            GaAnalyticsV4.SendGAData("ShowDailySpinnerSpinPage", "ShowDailySpinnerSpinPage", string.Empty);
        }
        else
        {
            SetButtonActive(closeBtn2);
        }
    }

    public override void Close()
    {
        // Closing is refused while a coin animation holds isCanClickBtn false.
        if (isCanClickBtn)
        {
            PlayButton();
            base.Close();
        }
    }

    private void SetButtonActive(Button activeBtn)
    {
        foreach (var button in btnContent)
        {
            // Shows only activeBtn and hides the rest; null hides all four.
            button.gameObject.SetActive(activeBtn != null ? activeBtn.Equals(button) : false);
        }
    }

    private void OnDestroy()
    {
        // Unregistered on destroy, pairing the listener added in Start; a wheel closed mid-spin
        // gives back the physics step here.
        EventCenters.EventCenter.RemoveEventListener("controlldailyspin", SetSpin);
        Time.fixedDeltaTime = initFixedDeltaTime;
    }

    private enum Spinner
    {
        SpeedUp,
        SpeedDown,
        ConstantSpeed,
        Stop,
        /// <summary>
        /// Neutral state set by InitDailySpinnerUI so that any next state counts as a change.
        /// </summary>
        Default
    }
}
