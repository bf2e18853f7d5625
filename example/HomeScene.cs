// The HOME scene: level label, snow, Play, the side menu and the home buttons, the free gift.
using Bravivio;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds on Common(). The one Home object carries five controllers, and LoadingBarController's
    /// fields are pointed at the children created below.
    /// </summary>
    private static GameObject Home()
    {
        GameObject canvas = Common();
        Obj("WaterBackground", canvas, typeof(WaterBackground));
        GameObject home = Obj("Home", canvas, typeof(LoadingBarController), typeof(HomeController), typeof(Animation),
            typeof(FirstSceneController), typeof(DailyMissionController));
        // All five components live on the same GameObject, so GetComponent on home reaches each of
        // them.
        HomeController controller = home.GetComponent<HomeController>();

        LoadingBarController bar = home.GetComponent<LoadingBarController>();
        bar.m_Anim = home.GetComponent<Animation>();
        bar.mTopView = Obj("TopView", home);
        bar.highestLevel = Label("LevelText", bar.mTopView, "");
        // The Play listener captures the controller fetched above and calls OnClick(0) on it.
        bar.mPlayBtn = Btn("PlayButton", home, () => controller.OnClick(0)).gameObject;
        bar.mLoadingProgress = Label("Loading", home, "Loading...").gameObject;
        // The loading label starts inactive and stays hidden until something turns it on.
        bar.mLoadingProgress.SetActive(false);
        bar.mSnowController = Obj<SnowDownAnimController>("Snow", home);
        // The snow image is a prefab from Prefabs/Snow, not an object created in this scene.
        bar.mSnowController.mSnowImage = Res<Image>("Prefabs/Snow");

        // Chained assignment: bar.mButtons and the local both refer to the same Buttons object.
        GameObject buttons = bar.mButtons = Obj("Buttons", home);
        HomeMenuController menu = Btn("MenuButton", buttons, null, typeof(HomeMenuController)).GetComponent<HomeMenuController>();
        menu.mMaskImage = Obj<Image>("MenuMask", buttons);
        menu.mAllViewObj = Obj("SideMenu", buttons);
        // The side menu starts hidden. RateButton lives under its Items child, while NoAds,
        // Feedback and FreeGift sit directly under Buttons.
        menu.mAllViewObj.SetActive(false);
        menu.mMenuItemsObj = Obj("Items", menu.mAllViewObj);
        Btn("RateButton", menu.mMenuItemsObj, null, typeof(HomeMenuRate));
        Btn("NoAdsButton", buttons, null, typeof(HomeMenuNoAd));
        Btn("FeedbackButton", buttons, null, typeof(FeedBackClickAction));
        Button gift = Btn("FreeGiftButton", buttons, null, typeof(FreeGift));
        // The listener is added after Btn returns, because the FreeGift component exists only once
        // Btn has added it.
        gift.onClick.AddListener(gift.GetComponent<FreeGift>().OnFreeClicked);
        return canvas;
    }
}
