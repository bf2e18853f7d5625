/*
 * Lucky-spin button that slides in when the "showspin" event fires, spins its content image, and
 * slides out after 6 seconds or on click. Its show flag and WordRegion's stopWrongCount are set
 * together when it arrives. Hiding clears both and resets WordRegion's wrong-word count. The
 * static instance refers to whichever object ran Awake last.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EventCenters;

public class Spin : MonoBehaviour
{
    [HideInInspector]
    public Button spin_button = null;
    public Image spincontent_image;
    public static Spin instance;
    [HideInInspector]
    public bool show = false;
    void Awake()
    {
        instance = this;

        spin_button = transform.GetComponent<Button>();

        spin_button.onClick.AddListener(OnClick);

        EventCenter.AddEventListener("showspin", (e) =>
        {
            // Ignored while shown. Because show turns true only after the 0.8 s move, events that
            // arrive during the slide-in still pass this check.
            if (!show)
            {
                StartCoroutine(RotateImage());
                // 350 + 108 is the shown x position; HideSpinBtn moves the button back to 622.
                transform.DOLocalMoveX(350 + 108, 0.8f).OnComplete(() =>
                {
                    show = true;
                    GaAnalyticsV4.SendGAData("LuckySpin", "ShowLuckySpinIcon", "");
                    WordRegion.instance.stopWrongCount = true;
                    StartCoroutine(HideSpin());
                });
            }
        });
    }
    /// <summary>
    /// 错4次后出现spin按钮 当一段时间没有动作的时候 隐藏
    /// </summary>
    /// <returns></returns>
    IEnumerator HideSpin()
    {
        yield return new WaitForSeconds(6);
        HideSpinBtn();
    }

    IEnumerator RotateImage()
    {
        float speed = 18;
        float time = 0;
        // Time advances by a fixed 0.02 per frame rather than by real time, so this phase runs
        // about 150 frames at 18 degrees each. The next loop then slows by one degree per frame
        // down to zero.
        while (time <= 3)
        {
                time += 0.02f;
                spincontent_image.transform.localEulerAngles += new Vector3(0, 0, speed);
                yield return new WaitForEndOfFrame();
        }
        while (speed > 0)
        {
                speed--;
                spincontent_image.transform.localEulerAngles += new Vector3(0, 0, speed);
                yield return new WaitForEndOfFrame();
        }
    }

    void HideSpinBtn()
    {
        // Does nothing when not shown, so the click and the 6 s timer can both call it.
        if (show)
	        transform.DOLocalMoveX(622, 0.8f).OnComplete(() =>
	        {
		        show = false;
		        WordRegion.instance.stopWrongCount = false;
		        WordRegion.instance.MWordWrongCount = 0;
		        spincontent_image.transform.localEulerAngles = Vector3.zero;
	        });
    }

    void OnDestroy()
    {
        // Removes the listener by event name only.
        EventCenter.RemoveEventListener("showspin");
    }

    public void OnClick()
    {
        //埋点
        GaAnalyticsV4.SendGAData("LuckySpin", "ClickLuckySpinIcon", "");
        DialogController.instance.ShowDialog(DialogType.WrongWordSpinner, DialogShow.REPLACE_CURRENT);
        HideSpinBtn();
    }
}
