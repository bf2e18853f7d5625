// The GAME scene: the answer grid, the letter wheel and the preview, the level's buttons (hint, shuffle, menu, lucky
// spin, free coins, free-gift progress) and the bonus-word progress.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds on Common(), so the coin label, prefab holder, promotions and dialogs come first.
    /// Every reference the game scripts need is then filled in on the objects created below.
    /// </summary>
    private static GameObject Game()
    {
        GameObject canvas = Common();
        // The sprites and levelIndexes arrays are set to the same length, one entry each, pairing
        // background_0 with index 0.
        BackgroundChanger background = Obj<BackgroundChanger>("Background", canvas, typeof(Image));
        background.image = background.GetComponent<Image>();
        background.sprites = new[] { Res<Sprite>("Texture/background/Game/background_0") };
        background.levelIndexes = new[] { 0 };

        WordRegion region = Obj<WordRegion>("WordRegion", canvas);
        region.TextFlyParent = Obj("TextFly", canvas).transform;
        region.compliment = Obj<Compliment>("Compliment", canvas);
        region.compliment.mImageOfParticle = Obj("Particle", region.compliment.gameObject, typeof(ParticleSystem));
        // One sprite per Compliment.Type name, in the order Enum.GetNames returns them, each
        // loaded from Texture/compliment_<name>. A missing texture leaves a null entry in its
        // slot.
        region.compliment.sprites = Array.ConvertAll(Enum.GetNames(typeof(Compliment.Type)), n => Res<Sprite>("Texture/compliment_" + n));
        region.compliment.otherSprites = new[] { Res<Sprite>("Texture/compliment_picture") };
        region.extraProgress = Obj<ExtraProgress>("BonusWord", canvas);
        region.extraProgress.target = 5;

        Pan pan = Obj<Pan>("Pan", canvas);
        pan.PanImage = Obj<Image>("PanImage", pan.gameObject);
        pan.letterPrefab = Res<Letter>("Prefabs/Letter");
        // No field keeps the preview; it is only added to the canvas with its component.
        Obj("TextPreview", canvas, typeof(TextPreview));

        MainController main = Obj<MainController>("MainController", canvas);
        main.mask = Obj("Mask", canvas, typeof(Image));
        main.noLetterTextPrompt = Obj<NoLetterTextPrompt>("NoLetterPrompt", canvas);
        // The prompt is made inactive here, so it stays hidden after the scene root is activated.
        main.noLetterTextPrompt.gameObject.SetActive(false);
        // The gift button gets no click listener here; only its GameObject is stored on
        // MainController, and the progress label below is its child.
        main.FreeGiftGo = Btn("GiftProgressButton", canvas, null, typeof(Animation), typeof(FreeGiftGo)).gameObject;
        Label("Progress", main.FreeGiftGo, "");

        // The listener reads WordRegion.instance when the button is pressed, not when the scene is
        // built. The same holds for Pan.instance in the shuffle listener.
        Hint hint = Btn("HintButton", canvas, () => WordRegion.instance.HintClick(), typeof(Hint)).GetComponent<Hint>();
        Obj("viewAnimObj", hint.gameObject, typeof(ViewRotaAnim));
        // HintImage is written by reflection through Set, so it may be a non-public field of Hint.
        Set(hint, "HintImage", Obj<Image>("HintImage", hint.gameObject));
        Button shuffle = Btn("ShuffleButton", canvas, () => Pan.instance.Shuffle());
        Spin spin = Btn("SpinButton", canvas, null, typeof(Spin)).GetComponent<Spin>();
        spin.spincontent_image = Obj<Image>("SpinImage", spin.gameObject);
        spin.transform.localPosition = new Vector3(622, 0, 0);
        Button menu = Btn("MenuButton", canvas, null, typeof(GameMenu));
        // GameMenu is handed the very Button that carries it.
        menu.GetComponent<GameMenu>().mMenubutton = menu;
        RewardVideo video = Obj<RewardVideo>("RewardVideo", canvas);
        Set(video, "mRewardVideo", Btn("FreeCoinsButton", video.gameObject, null));
        Set(video, "mShineVideo", Obj("Shine", video.gameObject, typeof(Image)));

        // Must come after the hint, shuffle and bonus-word objects exist, because it is given
        // those three GameObjects.
        PropsGuideChangePos props = Obj<PropsGuideChangePos>("PropsGuideChangePos", canvas);
        props.ShuffleObj = shuffle.gameObject;
        props.HintObj = hint.gameObject;
        props.BonusWordObj = region.extraProgress.gameObject;
        return canvas;
    }
}
