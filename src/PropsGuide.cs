/*
 * A tutorial overlay for either the hint-and-shuffle buttons or the bonus-word button. Create
 * instantiates the prefab and records the guide type in a static field. ExcuteGuide activates the
 * overlay, raises the GameData guide flags, shifts the buttons through PropsGuideChangePos and
 * shows the matching panel. Any of the three buttons calls OnGotIt, which steps the guide forward
 * or completes it through GuideControler. OnGuideComplete lowers the flags, shifts the buttons
 * back, records a key in the "guided_keys" pref and destroys the overlay. The true and false
 * ChanagePos calls must pair up, because the shifts are relative.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class PropsGuide : GuideBehaviour, IGuideBehaviour
{
    /// <summary>
    /// Being static, the type is shared by all instances: the last Create call decides what every
    /// overlay shows.
    /// </summary>
    private static GuideScenesType mGuideType = GuideScenesType.HintAndShuffleGuide;

    public GuideTipsController tipController;
    public GameObject mHintGuidObj;
    public Button mGotItBtn;
    public GameObject mBonusWordObj;
    public Button mBonusWordBtn;
    public GameObject mPictionaryHintObj;
    public GameObject mPicHint1;
    public GameObject mPicHint2;
    public Button mFreeTryBtn;
    public Image mSmallImage;
    public Canvas canvas;
    private int index = 0;
    public Image GuideBG;

    private string guideWordAnswer;

    /// <summary>
    /// Each finished guide appends its key with no separator, so "0-0-1" followed by the bonus
    /// guide stores "0-0-10-100-1".
    /// </summary>
    private const string guideKey = "0-0-1";
    private const string guideKey_BonusWord = "0-100-1";//额外字的引导校验词汇
    void Start ()
    {
        tipController.SetPropsGuideDesc( "Shuffle", "Hint");
        mGotItBtn.onClick.AddListener (OnGotIt);
        mBonusWordBtn.onClick.AddListener(OnGotIt);
        mFreeTryBtn.onClick.AddListener(OnGotIt);

        // Assigns Camera.main as this Canvas's world camera.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public static PropsGuide Create(GuideScenesType guideType)
    {

        var prefab = Resources.Load<PropsGuide>("PropsGuide");
        prefab = Instantiate(prefab);
        // The type is set after Instantiate but before ExcuteGuide, the method that reads it.
        mGuideType = guideType;
        return prefab;
    }

    public override void ExcuteGuide ()
    {
        gameObject.SetActive (true);
        GameData.Instance().isInGuide = true;
        GameData.Instance().isGuideAndCanShowLine = true;
        PropsGuideChangePos.Instance().ChanagePos(true, mGuideType);
        // Guide types other than these two change no panel, so each panel keeps its prefab state.
        if (mGuideType == GuideScenesType.HintAndShuffleGuide)
        {
            mHintGuidObj.SetActive(true);
            mBonusWordObj.SetActive(false);
            mPictionaryHintObj.SetActive(false);
        }
        else if(mGuideType== GuideScenesType.BonusWordGuide)
        {
            mHintGuidObj.SetActive(false);
            mBonusWordObj.SetActive(true);
            mPictionaryHintObj.SetActive(false);
        }
    }
    public override void OnGuideComplete ()
    {
        GameData.Instance().isInGuide = false;
        GameData.Instance().isGuideAndCanShowLine = false;
        PropsGuideChangePos.Instance().ChanagePos(false, mGuideType);
        if (mGuideType == GuideScenesType.HintAndShuffleGuide)
        {
            string _guidePairs = CPlayerPrefs.GetString("guided_keys", string.Empty);
            _guidePairs += guideKey;
            CPlayerPrefs.SetString("guided_keys", _guidePairs);
            // The first-level reward appears only when the reward video placement "6" can show.
            if (AdController.Instance.CheckRewardVideoCanShow("6"))
                MonoUtils.instance.ShowFirstLevelReward();
        }
        else if(mGuideType== GuideScenesType.BonusWordGuide)
        {
            string _guidePairs = CPlayerPrefs.GetString("guided_keys", string.Empty);
            _guidePairs += guideKey_BonusWord;
            CPlayerPrefs.SetString("guided_keys", _guidePairs);
        }
        // The overlay is destroyed only after the flags are lowered and the buttons moved back.
        Destroy (this.gameObject);
    }

    public override void OnGuideFailed ()
    {
        // Failure lowers the flags but neither moves the buttons back nor destroys the overlay.
        GameData.Instance().isInGuide = false;
        GameData.Instance().isGuideAndCanShowLine = false;
    }

    public override bool HaveNextStep ()
    {
        return false;
    }
    
    public void OnGotIt()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        // The hint guide hides its panel and goes to the next guide step. The bonus-word guide
        // finishes at once.
        if (mGuideType== GuideScenesType.HintAndShuffleGuide)
        {
            mHintGuidObj.SetActive(false);
            GuideControler.GuideNext();
        }
        else if (mGuideType == GuideScenesType.BonusWordGuide)
        {
            GuideControler.CompleteGuideDirectly();
        }
    }

    private void ShowPictionCell()
    {
        mPicHint1.SetActive(true);
        mSmallImage.gameObject.SetActive(true);
        // Locates the pictionary cell by its instantiated GameObject name. The answer stored from
        // it is what ShowBigUI later matches.
        GameObject picCell=GameObject.Find("PictionaryCell(Clone)");
        Vector2 posit = picCell.transform.position;
        // The hint's y is the cell's y minus 20, divided by 192.
        mPicHint1.GetComponent<RectTransform>().position = new Vector2(0,(posit.y-20)/192f);
        // The pixel offset is scaled by the canvas scale so it keeps its size on different
        // screens.
        mSmallImage.GetComponent<RectTransform>().position = posit - new Vector2(13, -15)* canvas.transform.localScale.x;
        guideWordAnswer = picCell.GetComponent<Cell>().mAnswerWord;
    }

    private void ShowBigUI(Sprite bigSprite)
    {
        GameObject gameObj=null;
        if (WordRegion.instance!=null && WordRegion.instance.GetLineWords().Count > 0)
        {
            for(int i=0;i< WordRegion.instance.GetLineWords().Count;i++)
            {
                for(int j=0;j< WordRegion.instance.GetLineWords()[i].cells.Count;j++)
                {
                    Cell mCell = WordRegion.instance.GetLineWords()[i].cells[j];
                    // A match needs a pictionary cell and an answer equal to the stored one,
                    // ignoring case. The cell is then marked purchased, its line opened and its
                    // small image updated.
                    if((mCell.mPictionaryCell!=null) && (!String.IsNullOrEmpty(guideWordAnswer)) && mCell.mAnswerWord.ToUpper().Equals(guideWordAnswer.ToUpper()))
                    {
                        gameObj = WordRegion.instance.GetLineWords()[i].cells[j].gameObject;
                        mCell.isPurchased = true;
                        WordRegion.instance.GetLineWords()[i].pictionaryOpened = true;
                        mCell.mPictionaryCell.OnSmallImageStatusChanged(true);

                        // Copies the saved array into a list, adds the lower-case word and writes
                        // a new array back. Duplicates are not filtered.
                        var unlockWords = new List<string>(Prefs.levelPictionaryWords);
                        unlockWords.Add(mCell.mAnswerWord.ToLower());
                        Prefs.levelPictionaryWords = unlockWords.ToArray();
                    }
                }
            }
        }
    }
}
