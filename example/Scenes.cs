// The scenes of the build, as code: one builder per Const.SceneIndex, creating the scene's objects and setting what the
// Inspector would (references, arrays, prefabs, values, button listeners). Objects are built inactive and activated
// at the end, so Awake runs once everything is in place and the Inspector fill only adds what is left unset.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers each builder under its SceneIndex number. LEVEL uses Common alone, so that scene
    /// holds only the shared canvas.
    /// </summary>
    public static void Register()
    {
        Scene(Const.SceneIndex.LOAD_SCENE, "Load", Load);
        Scene(Const.SceneIndex.HOME_SCENE, "Home", Home);
        Scene(Const.SceneIndex.WORLD_SCENE, "World", World);
        Scene(Const.SceneIndex.LEVEL_SCENE, "Level", Common);
        Scene(Const.SceneIndex.GAME_SCENE, "Game", Game);
    }

    private static void Scene(Const.SceneIndex index, string name, Func<GameObject> build)
    {
        // The builder runs only when the scene is loaded, and the root it returns is activated at
        // that point.
        SceneManager.RegisterScene((int)index, name, () => build().SetActive(true));
    }

    // ---- LOAD: the objects kept across scenes, then on to HOME ----

    private static GameObject Load()
    {
        // The persistent objects are built only while no DonotDestroyOnLoad instance is
        // registered.
        if (DonotDestroyOnLoad.instance == null)
        {
            // Activated here directly, apart from the Loading root that Scene activates.
            Persistent().SetActive(true);
        }
        GameObject root = Root("Loading");
        // The loader waits its delay, 0.5 seconds by default, and then loads HOME.
        Obj<LoadSceneOnStart>("Loader", root).scene = Const.SceneIndex.HOME_SCENE;
        Label("Text", root, "Loading...");
        return root;
    }

    private static GameObject Persistent()
    {
        GameObject root = Root("PersistentObjects", typeof(DonotDestroyOnLoad));
        Obj("Main Camera", root, typeof(Camera));
        Obj("AdController", root, typeof(AdController));
        Sound sound = Obj<Sound>("Sound", root);
        // Clips are in Enum.GetNames order, each loaded from Sounds/<name>; a missing clip leaves
        // a null entry. The same applies to otherClips below.
        sound.buttonClips = Array.ConvertAll(Enum.GetNames(typeof(Sound.Button)), kind => Resources.Load<AudioClip>("Sounds/" + kind));
        sound.otherClips = Array.ConvertAll(Enum.GetNames(typeof(Sound.Others)), kind => Resources.Load<AudioClip>("Sounds/" + kind));
        Obj<Purchaser>("Purchaser", root).iapItems = Catalogue();
        Obj("NetRequestManager", root, typeof(NetRequestManager));
        Obj("LocalNotificationController", root, typeof(LocalNotificationController));
        GameObject ui = Obj("UICanvas", root, typeof(Canvas), typeof(UICamera), typeof(DDOLCameraUI), typeof(Cover));
        Obj("Toast", ui, typeof(Toast));

        // The tester panel holds all its controls and stays hidden (TestUtils hides it on Start).
        TestUtils tester = Obj<TestUtils>("TestUtils", root);
        tester.TestPanel = Obj("TestPanel", tester.gameObject);
        tester.TestPanel.SetActive(false);
        // GetFields() returns the public fields. Each one whose type is a Component gets a child
        // of the panel named after the field, and the field is set to that child's component.
        // Fields of other types are left as they are.
        foreach (FieldInfo f in typeof(TestUtils).GetFields())
        {
            if (typeof(Component).IsAssignableFrom(f.FieldType))
            {
                // Obj has just added f.FieldType, so GetComponent finds the component that was
                // just added.
                f.SetValue(tester, Obj(f.Name, tester.TestPanel, f.FieldType).GetComponent(f.FieldType));
            }
        }
        return root;
    }

    /// <summary>
    /// In each coin pack, value plus extraNum gives the number in the product id. For example, 1250
    /// + 250 = 1500 and 2700 + 800 = 3500. Only remove_ads is NonConsumable; the others keep the
    /// default productType.
    /// </summary>
    private static List<Purchaser.IAPItem> Catalogue()
    {
        var common = Purchaser.ShowType.Common;
        var promotion = Purchaser.ShowType.Promotion;
        return new List<Purchaser.IAPItem>
        {
            new Purchaser.IAPItem { productID = "coins_600", showType = common, price = "0.99", value = 600 },
            new Purchaser.IAPItem { productID = "coins_1500", showType = common, price = "1.99", value = 1250, extraNum = 250, extraPercentage = 20 },
            new Purchaser.IAPItem { productID = "coins_3500", showType = common, price = "4.99", value = 2700, extraNum = 800, extraPercentage = 30 },
            new Purchaser.IAPItem { productID = "starter_pack", showType = promotion, price = "1.99", value = 1200, extraPercentage = 50 },
            new Purchaser.IAPItem { productID = "remove_ads", showType = promotion, price = "2.99", productType = Purchaser.PType.NonConsumable, isRemoveAds = true },
            new Purchaser.IAPItem { productID = "lucky_spin_600", showType = promotion, price = "0.99", value = 600 },
        };
    }

    /// <summary>
    /// Each promotion names a Catalogue productId, and the numbers match that entry. starter_pack
    /// has reward 1200 and discount 50, like its value 1200 and extraPercentage 50; lucky_spin_600
    /// has 600 in both lists.
    /// </summary>
    private static List<Promote> Promotes()
    {
        return new List<Promote>
        {
            new Promote { type = PromoteType.StarterPack, productId = "starter_pack", package = "StarterPack", rewardType = RewardType.Currency, rewardValue = 1200, promoteDiscount = 50 },
            new Promote { type = PromoteType.RemoveAds, productId = "remove_ads", package = "RemoveAds", rewardType = RewardType.RemoveAds },
            new Promote { type = PromoteType.LuckySpin, productId = "lucky_spin_600", package = "LuckySpin", rewardType = RewardType.Currency, rewardValue = 600 },
        };
    }

    // ---- what every playing scene holds: its canvas, the coin label, prefab holder, promotions and dialogs ----

    private static GameObject Common()
    {
        // Every call creates a new root canvas. Home, World, Level and Game each get their own
        // coin label, MonoUtils, PromoteController and DialogController.
        GameObject canvas = Root("Canvas", typeof(Canvas));
        Label("Coins", canvas, "", typeof(CoinsText));
        MonoUtils utils = Obj<MonoUtils>("MonoUtils", canvas);
        utils.lineWord = Res<LineWord>("Prefabs/LineWord");
        utils.mLetterText = Res<Text>("Prefabs/LetterText");
        utils.doubleCoinReward = Res<DoubleCoinReward>("Prefabs/DoubleCoinReward");
        utils.coin = Res<Coin>("Prefabs/Coin");
        utils.butterfly = Res<Butterfly>("Prefabs/Butterfly");
        // promotes is set through Set, which also reaches non-public fields.
        Set(Obj<PromoteController>("PromoteController", canvas), "promotes", Promotes());
        // One dialog prefab per DialogType name, loaded from Dialogs/<name>. ShowDialog searches
        // this array by dialogType and skips null entries left by missing prefabs.
        Obj<DialogController>("Dialogs", canvas).baseDialogs =
            Array.ConvertAll(Enum.GetNames(typeof(DialogType)), name => Res<Dialog>("Dialogs/" + name));
        return canvas;
    }

    // ---- WORLD: between chapters; Play goes on to the next level (GameState already points at it) ----

    private static GameObject World()
    {
        GameObject canvas = Common();
        // The world index is capped at 6 before the name lookup; for example, a currentWorld of 9
        // looks up world 6.
        Label("Chapter", canvas, Bravivio.Utils.LoadLevelName().GetLevelSubName(Math.Min(GameState.currentWorld, 6), GameState.currentSubWorld));
        Btn("PlayButton", canvas, () => CUtils.LoadScene(Const.SceneIndex.GAME_SCENE));
        return canvas;
    }

    // ---- helpers ----

    // A new object carrying the components: a root, created inactive, when parent is null, else a child of parent.
    private static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            // Only roots are deactivated. A child keeps its own active flag and follows its root's
            // state.
            go.SetActive(false);
        }
        else
        {
            // worldPositionStays false keeps the new object's local position, rotation and scale
            // as set, relative to the parent.
            go.transform.SetParent(parent.transform, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    private static GameObject Root(string name, params Type[] components)
    {
        return Obj(name, null, components);
    }

    private static T Obj<T>(string name, GameObject parent, params Type[] more) where T : Component
    {
        // T is added first, then each of the extra types in the order given.
        T component = Obj(name, parent, typeof(T)).GetComponent<T>();
        Array.ForEach(more, t => component.gameObject.AddComponent(t));
        return component;
    }

    private static Button Btn(string name, GameObject parent, UnityAction onClick, params Type[] more)
    {
        // Image is always added next to Button, before the extra types. A null onClick leaves the
        // button with no listener from here.
        Button button = Obj<Button>(name, parent, typeof(Image));
        Array.ForEach(more, t => button.gameObject.AddComponent(t));
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static Text Label(string name, GameObject parent, string text, params Type[] more)
    {
        Text label = Obj<Text>(name, parent, more);
        label.text = text;
        return label;
    }

    private static T Res<T>(string path) where T : UnityEngine.Object
    {
        // Resources.Load returns null when nothing of type T is at the path, and that null is
        // stored as is.
        return Resources.Load<T>(path);
    }

    // A private serialized field, set as the Inspector does.
    private static void Set(object target, string field, object value)
    {
        // Looks up an instance field, public or not, on the runtime type by name. An unknown name
        // makes GetField return null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
