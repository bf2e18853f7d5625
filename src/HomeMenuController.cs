using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HomeMenuController : MyButton
{

    public GameObject mAllViewObj;//用于关闭时候全部关闭


    public GameObject mMenuItemsObj;


    /// <summary>
    /// Static, so all instances share it; Start resets it to false on each load.
    /// </summary>
    static bool isShowMenuItems;//是否菜单弹出

    //半透明背景
    public UnityEngine.UI.Image mMaskImage;






    protected override void Start()
    {
        base.Start();
        isShowMenuItems = false;
        mMaskImage.gameObject.SetActive(false);
        GameData.Instance().isHomeMenuIsPopUp = false;
    }

    public override void OnButtonClick()
    {
        if (this.IsAnimPlaying())//如果主页的菜单正在动画中，就不要点击了
        {
            Debug.LogWarning("不要重复点击菜单了，正在动画中");
            return;
        }
        base.OnButtonClick();
        if (isShowMenuItems)
        {
            PackUpMenu();
        }
        else
        {
            // The root is activated before scaling so the tween runs on a visible object;
            // AnimationEnd deactivates it again once the menu is packed up.
            mAllViewObj.SetActive(true);
            PopupMenu();
        }
    }



    bool IsAnimPlaying()
    {
        return false;
    }



    /// <summary>
    /// 收起菜单
    /// </summary>
    public void PackUpMenu()
    {
        isShowMenuItems = false;
        mMaskImage.gameObject.SetActive(false);
        GameData.Instance().isHomeMenuIsPopUp = false;

        Hashtable mHashtable = new Hashtable();
        mHashtable.Add("easeType", iTween.EaseType.linear);
        mHashtable.Add("time", 0.2f);
        mHashtable.Add("scale", new Vector3(1f, 0, 1));
        mHashtable.Add("y", 0);
        mHashtable.Add("oncomplete", "AnimationEnd");
        mHashtable.Add("oncompleteparams", "end-------1");
        // The state flags change at once, before the 0.2 s tween ends, so clicks during it act on
        // the new state.
        iTween.ScaleTo(mAllViewObj, mHashtable);
    }

    void AnimationEnd(string f)
    {
        // iTween calls this after both tweens; only the pack-up one leaves the view inactive.
        mAllViewObj.SetActive(isShowMenuItems);
        Debug.Log("end : " + f);
    }

    /// <summary>
    /// 弹出菜单
    /// </summary>
    public void PopupMenu()
    {
        isShowMenuItems = true;
        mMaskImage.gameObject.SetActive(true);
        GameData.Instance().isHomeMenuIsPopUp = true;

        Hashtable mHashtable = new Hashtable();
        mHashtable.Add("easeType", iTween.EaseType.easeOutBounce);
        mHashtable.Add("time", 0.25f);
        mHashtable.Add("scale", new Vector3(1f, 1, 1));
        mHashtable.Add("y", 1);
        mHashtable.Add("oncomplete", "AnimationEnd");
        mHashtable.Add("oncompleteparams", "end---------2");
        iTween.ScaleTo(mAllViewObj, mHashtable);

    }
    /// <summary>
    /// 延时显示出菜单里面的东西
    /// </summary>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    IEnumerator DelayShowItems(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        /*渐现动画*/
        DoAlpha();
    }

    /// <summary>
    /// 菜单里面的内容渐渐出现/消失
    /// </summary>
    void DoAlpha()
    {


        //iTween.FadeTo的本质应该是改变物体身上的Image/Text等等的color.a,而且参数里面的bool值
        //（第三个参数）that if set to false will only affect the ‘end color’ settings in the tween，
        //Show the sprite faster should set this to become true
        Hashtable mHashtable = new Hashtable();
        // Fades in when the menu is open and out when closed, so isShowMenuItems must be set
        // before this runs.
        mHashtable.Add("alpha", isShowMenuItems ? 1 : 0);
        mHashtable.Add("amount", 0);
        mHashtable.Add("includechildren", true);
        mHashtable.Add("namedcolorvalue", iTween.NamedValueColor._Color);
        mHashtable.Add("time", 0.5f);
        mHashtable.Add("easeType", iTween.EaseType.easeInOutExpo);

        iTween.FadeTo(mMenuItemsObj, mHashtable);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back closes an open dialog first; the menu closes only when no dialog is showing.
            if (DialogController.instance.IsDialogShowing())
                return;
            // Reuses the click path so back toggles the menu shut with the same animation and flag
            // updates.
            if (GameData.Instance().isHomeMenuIsPopUp)
                OnButtonClick();
        }

    }
}
