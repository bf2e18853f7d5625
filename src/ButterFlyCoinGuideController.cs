/*
 * Runs an in-level tutorial of two kinds, picked by mGuideType. The butterfly kind dims the screen
 * with a shader mask and cuts a circle over the pan. It shows a tip above the active word and
 * repeatedly animates a finger and a growing line across the pan letters that spell the answer.
 * The coin kind shows only a tip and a button. Control runs Create, then ExcuteGuide (Init, then
 * Guide/SetMask); the outside controller then calls HaveNextStep and DelayNext, and the button
 * finishes the guide through GuideControler. Completion appends this guide's key to the
 * "guided_keys" preference and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButterFlyCoinGuideController : GuideBehaviour, IGuideBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and holds the type from the most recent Create.
    /// OnGuideComplete, HaveNextStep, DelayNext and Init all branch on it.
    /// </summary>
    private static GuideScenesType mGuideType;
    /// <summary>
    /// Same values as GuideControler.ButterFly and GuideControler.Coin, so a recorded key makes
    /// GuideControler.IsGuided find it.
    /// </summary>
    private const string guideKey_ButterFly = "0-200-1";
    private const string guideKey_Coin = "0-300-1";
    /// <summary>
    /// 遮罩图片
    /// </summary>
    public Image backgroundImage;
    public Image TeachFingerImage;
    public LineRenderer lineRenderer;
    /// <summary>
    /// Region loaded with the current level; its active line word supplies the answer letters and
    /// the anchor for the tip position.
    /// </summary>
    public GuideWordRegion mTempRegion;
    /// <summary>
    /// 半径
    /// </summary>
    private float mRadius;
    /// <summary>
    /// UI材质
    /// </summary>
    private Material mMaterial;
    /// <summary>
    /// 引导UI的Canvae
    /// </summary>
    private Canvas mCanvas;
    /// <summary>
    /// 当前spriteRenderer的rectTransform
    /// </summary>
    private RectTransform rectTransform;
    /// <summary>
    /// 需要遮罩的区域
    /// </summary>
	private List<Vector4> clipRect = new List<Vector4>();
    /// <summary>
    /// 方格区域
    /// </summary>
	private List<Vector4> clipCellRect = new List<Vector4>();

    private List<Vector3> linePath = new List<Vector3>();

    public GuideTipsController tipController;

    public bool isMaskVisible = false;

    private bool inited = false;
    /// <summary>
    /// 圆角度
    /// </summary>
    private Vector4 mRoundness = Vector4.zero;

    /// <summary>
    /// Ratio of screen width to a 1080-wide reference, read once when the object is created; e.g. a
    /// 1440-wide screen gives 1.333, used to scale the circle radius and cell rects.
    /// </summary>
    private float scale = Screen.width * 1.0f / 1080;

    /// <summary>
    /// Count of line points to draw: RunFinggerAnim tweens it from 0 to listPosition.Count and
    /// Update applies it each frame.
    /// </summary>
    private int mValue;
    /// <summary>
    /// World positions of the matched pan letters, appended by SearchWordToList and then replaced
    /// by a smoothed point list.
    /// </summary>
    private List<Vector3> listPosition = new List<Vector3>();

    public Button mGotItBtn;

    /// <summary>
    /// Becomes true once the player has picked the right word; after that DelayNext starts no
    /// further step.
    /// </summary>
    private bool isFirstGuideEnd = false;

    private bool isStartAnim = false;
    /// <summary>
    /// Screen-space points (from Camera.main) of the answer letters, followed by the finger tween.
    /// </summary>
    private Vector3[] path;




    //创建引导实例
    public static ButterFlyCoinGuideController Create(MainController mainController, GuideScenesType type, int lineIndex)
    {
        // Loads the prefab from Resources and instantiates it. The lineIndex argument is not used
        // here.
        ButterFlyCoinGuideController obj = Resources.Load<ButterFlyCoinGuideController>("ButterFlyCoinGuideBehaviour");
        obj = Instantiate(obj);
        mGuideType = type;
        return obj;
    }


    /// <summary>
    /// 开始执行引导
    /// </summary>
    public override void ExcuteGuide()
    {
        // The factory left the object inactive. isInGuide makes GuideControler.TryGuide return
        // early instead of creating a second guide. Init must run before Guide, because Guide
        // writes the radius that step 1 stores.
        gameObject.SetActive(true);
        GameData.Instance().isInGuide = true;
        Init();
        Guide();
    }

    /// <summary>
    /// 引导完毕回调
    /// </summary>
    public override void OnGuideComplete()
    {
        // Clears both flags, then records the key without a separator; IsGuided matches by
        // substring, so "0-200-1" then "0-300-1" gives "0-200-10-300-1", which still contains each
        // key.
        GameData.Instance().isInGuide = false;
        GameData.Instance().isGuideAndCanShowLine = false;
        if (mGuideType == GuideScenesType.ButterFlyGuide)
        {
            string mGuidedString = CPlayerPrefs.GetString("guided_keys", string.Empty) + guideKey_ButterFly;
            CPlayerPrefs.SetString("guided_keys", mGuidedString);
        }
        else if (mGuideType == GuideScenesType.CoinGuide)
        {
            string mGuidedString = CPlayerPrefs.GetString("guided_keys", string.Empty) + guideKey_Coin;
            CPlayerPrefs.SetString("guided_keys", mGuidedString);
        }
        Destroy(gameObject);
    }

    public override void OnGuideFailed()
    {
        // Only clears the flags: the object stays alive and no key is recorded, so the level still
        // needs this guide next time.
        GameData.Instance().isInGuide = false;
        GameData.Instance().isGuideAndCanShowLine = false;
    }

    public override bool HaveNextStep()
    {
        // Only the butterfly guide has a second step, so GuideControler.GuideNext completes the
        // coin guide at once.
        if (mGuideType == GuideScenesType.ButterFlyGuide)
        {
            return true;
        }
        return false;
    }



    public override void DelayNext()
    {
        if (mGuideType == GuideScenesType.ButterFlyGuide)
        {
            // Hides the mask, tip, words, finger and line at once, before the delayed step.
            ClearMask();
            backgroundImage.gameObject.SetActive(false);
            tipController.gameObject.SetActive(false);
            foreach (var item in mTempRegion.GetLineWords())
            {
                Destroy(item.gameObject);
            }
            mTempRegion.ClearLineWords();
            TeachFingerImage.gameObject.SetActive(false);
            lineRenderer.gameObject.SetActive(false);

            // A right pick on the first pass moves on to step 2; any other call before that
            // replays step 1. Once isFirstGuideEnd is set, neither branch runs.
            if (!isFirstGuideEnd && GameData.Instance().isGuideSelectRigthLineWord)
            {
                isFirstGuideEnd = true;
                StartCoroutine(DelayNextWork(false));
            }
            else if (!isFirstGuideEnd)
            {
                StartCoroutine(DelayNextWork(true));
            }
        }
    }

    private IEnumerator DelayNextWork(bool isStep1)
    {
        // Waits two seconds, then repeats the cleanup, since the state may have changed during the
        // wait.
        yield return new WaitForSeconds(2);
        ClearMask();
        backgroundImage.gameObject.SetActive(false);
        tipController.gameObject.SetActive(false);
        foreach (var item in mTempRegion.GetLineWords())
        {
            Destroy(item.gameObject);
        }
        mTempRegion.ClearLineWords();
        TeachFingerImage.gameObject.SetActive(false);
        lineRenderer.gameObject.SetActive(false);
        if (isStep1)
        {
            mTempRegion.ClearLineWords();
            // SearchWordToList appends to listPosition, so it must be emptied before step 1
            // rebuilds it, or old points would stay in the line.
            listPosition.Clear();
            GuideButterflyStep1();
            SetMask();
        }
        else
        {
            mTempRegion.ClearLineWords();
            // Step 2: line display is allowed again and only a tip with the button is shown.
            GameData.Instance().isGuideAndCanShowLine = true;
            backgroundImage.gameObject.SetActive(true);
            tipController.gameObject.SetActive(true);
            int world = GameState.currentWorld;
            int subworld = GameState.currentSubWorld;
            int level = GameState.currentLevel;
            mTempRegion.Load(Bravivio.Utils.Load(world, subworld, level), world, subworld, level);
            // heightAdd 50 adds 50 to the tip background height on each call, since
            // SetCustomGuideDesc adds to the current size.
            tipController.SetCustomGuideDesc(
            "Great! Find word with butterfly first, collect as many '<color=#ffe720>Butterflies</color>' as you can.", 50);

            Vector2 bgPos = tipController.gameObject.GetComponent<RectTransform>().anchoredPosition;
            Vector2 wordPos = mTempRegion.GetCurrentActiveLineWord().gameObject.GetComponent<RectTransform>().anchoredPosition;
            // Keeps the tip's x and places it 480 units above the active word; e.g. a word at y =
            // -300 puts the tip at y = 180.
            tipController.gameObject.GetComponent<RectTransform>().anchoredPosition
            = new Vector2(bgPos.x, wordPos.y + 480);
            mGotItBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化引导控制器
    /// </summary>
    public void Init()
    {
        if (!inited)
        {
            // Guard so setup and the button listener run once; the flag is set first, so an early
            // return below still prevents a retry.
            inited = true;
            isMaskVisible = false;
            mCanvas = GetComponent<Canvas>();
            rectTransform = backgroundImage.GetComponent<RectTransform>();
            mMaterial = backgroundImage.material;

            ClearMask();
            mGotItBtn.onClick.AddListener(GotItListener);

            //如果没指定相机
            Camera currentCamera = null;
            if (currentCamera == null)
            {
                //看看自身上面有没有相机
                currentCamera = GetComponent<Camera>();
            }
            if (currentCamera == null)
            {
                //找到主相机
                currentCamera = Camera.main;
            }
            // Without the pan or word region singleton no step is shown, and because inited is
            // already true a later Init does nothing.
            if (Pan.instance == null || WordRegion.instance == null)
                return;
            if (mGuideType == GuideScenesType.ButterFlyGuide)
            {
                GuideButterflyStep1();
            }
            else if (mGuideType == GuideScenesType.CoinGuide)
            {
                // Coin guide: tip and button only, with no finger, line or pan circle; heightAdd 0
                // leaves the tip size unchanged.
                GameData.Instance().isGuideAndCanShowLine = true;

                backgroundImage.gameObject.SetActive(true);
                tipController.gameObject.SetActive(true);
                int world = GameState.currentWorld;
                int subworld = GameState.currentSubWorld;
                int level = GameState.currentLevel;
                mTempRegion.Load(Bravivio.Utils.Load(world, subworld, level), world, subworld, level);
                tipController.SetCustomGuideDesc(
                "Some levels have a '<color=#ffe720>Coin Word</color>' to find.", 0);

                Vector2 bgPos = tipController.gameObject.GetComponent<RectTransform>().anchoredPosition;
                Vector2 wordPos = mTempRegion.GetCurrentActiveLineWord().gameObject.GetComponent<RectTransform>().anchoredPosition;
                tipController.gameObject.GetComponent<RectTransform>().anchoredPosition
                = new Vector2(bgPos.x, wordPos.y + 480);
                mGotItBtn.gameObject.SetActive(true);
            }
        }
    }

    private void GuideButterflyStep1()
    {
        // Line display is off during step 1 while the finger demonstrates the answer.
        GameData.Instance().isGuideAndCanShowLine = false;

        int world = GameState.currentWorld;
        int subworld = GameState.currentSubWorld;
        int level = GameState.currentLevel;
        backgroundImage.gameObject.SetActive(true);
        tipController.gameObject.SetActive(true);
        mTempRegion.Load(Bravivio.Utils.Load(world, subworld, level), world, subworld, level);

        // Makes the pan a circular hole in the mask. The radius is half the pan image's height and
        // is multiplied by scale in SetMask.
        AddRegion(Pan.instance.PanImage.rectTransform.position, Pan.instance.PanImage.rectTransform.rect.height / 2f);
        tipController.SetCustomGuideDesc(
        string.Format(
        "Connect the word \"<color=#ffe720>{0}</color>\" to collect a butterfly and earn <sprite=\"Default Sprite Asset\" name=\"Default Sprite Asset_13\">'s!"
        , mTempRegion.GetCurrentActiveLineWord().answer), 0);
        Vector2 bgPos = tipController.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector2 wordPos = mTempRegion.GetCurrentActiveLineWord().gameObject.GetComponent<RectTransform>().anchoredPosition;
        tipController.gameObject.GetComponent<RectTransform>().anchoredPosition
        = new Vector2(bgPos.x, wordPos.y + 480);
        // The button is hidden here, so the player can leave step 1 only through DelayNext.
        mGotItBtn.gameObject.SetActive(false);

        TeachFingerImage.gameObject.SetActive(true);
        lineRenderer.gameObject.SetActive(true);

        // GetAnswerPath fills listPosition as a side effect, so smoothing must come after it;
        // mValue later tweens up to the smoothed count.
        path = GetAnswerPath(0);
        listPosition = iTween.GetSmoothPoints(listPosition.ToArray(), 10);

        // An empty path means some answer letter is missing from the pan, so no animation starts.
        // CancelInvoke stops a repeat left from an earlier run of step 1. The animation then runs
        // 0.5 s later and every 3 s after that.
        if (path != null && path.Length > 0)
        {
            CancelInvoke();
            InvokeRepeating("RunFinggerAnim", 0.5f, 3f);
        }
    }

    void Update()
    {
        // The line grows as mValue rises during the finger tween.
        lineRenderer.positionCount = mValue;
        lineRenderer.SetPositions(listPosition.ToArray());
    }

    private void RunFinggerAnim()
    {
        // Each cycle puts the finger back on the first letter and makes it and the line fully
        // opaque, undoing the fades of the last cycle.
        TeachFingerImage.transform.position = path[0];
        TeachFingerImage.DOFade(1, 0);
        lineRenderer.material.DOFade(1, 0);
        mValue = 0;
        // Finger and line advance together over 1.2 s at a linear pace. The finger fades over
        // 1.0–1.2 s and the line over 1.1–1.2 s, so both vanish as the motion ends, well before
        // the next 3 s cycle.
        TeachFingerImage.transform.DOPath(path, 1.2f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear);
        DOTween.To(() => mValue, x => mValue = x, listPosition.Count, 1.2f).SetEase(Ease.Linear);
        TeachFingerImage.DOFade(0, 0.2f).SetDelay(1).SetEase(Ease.OutCubic);
        lineRenderer.material.DOFade(0, 0.1f).SetDelay(1.1f).SetEase(Ease.OutCubic);
    }


    private LineWord GetLineWords(int index)
    {
        // Reads from the global WordRegion, not from mTempRegion.
        return WordRegion.instance.GetLineWords()[index];
    }

    private Vector3[] GetAnswerPath(int index)
    {
        List<Vector3> vector3s = new List<Vector3>();
        // Each answer character, lowercased, maps to the first pan letter that matches it. A
        // repeated character therefore reuses the same pan letter: in "bee" both e's point to one
        // E tile.
        LineWord lineWord = mTempRegion.GetCurrentActiveLineWord();
        char word;
        for (int i = 0; i < lineWord.answer.ToLower().Length; i++)
        {
            word = lineWord.answer.ToLower()[i];
            if (!SearchWordToList(word, vector3s))
            {
                // One unmatched character empties the path, and the caller then skips the
                // animation.
                vector3s.Clear();
                break;
            }
        }
        return vector3s.ToArray();
    }

    private bool SearchWordToList(char word, List<Vector3> list)
    {
        foreach (var letter in Pan.instance.GetAllLetters())
        {
            // Matches on the letter's text, lowercased. The screen point goes to the finger path
            // and the world position goes to the line points.
            if (letter.LetterText.text.ToLower().Equals(word.ToString()))
            {
                list.Add(GetWorldPoint(letter.transform.position));
                listPosition.Add(letter.transform.position);
                Debug.Log("----------------SearchWordToList letter.transform.position =" + letter.transform.position);
                return true;
            }
        }
        return false;
    }


    private void Guide()
    {
        //设置遮罩
        SetMask();
    }
    /// <summary>
    /// 设置需要遮罩的区域
    /// </summary>
    public void AddRegion(Vector4 worldPosition, Vector4 clipRegion)
    {
        clipRect.Add(GetWorldPoint(worldPosition) + clipRegion);
    }
    /// <summary>
    /// One cell rect per answer letter. Each cell is height*scale wide, with a gap of the region's
    /// cell spacing times scale. E.g. pos.x = 100, height = 80, scale = 1, spacing 10 gives cells
    /// 100–180 and 190–270. Each circle cell has its centre x from a fixed 15*i gap and a radius of
    /// 1.05 times half the height.
    /// </summary>
    public void AddRegion(Vector4 worldPosition, Rect clipRegion)
    {
        Vector2 pos = GetWorldPoint(worldPosition);
        for (int i = 0; i < mTempRegion.GetCurrentActiveLineWord().answer.Length; i++)
        {
            clipRect.Add(new Vector4((pos.x + i * clipRegion.height * scale + WordRegion.instance.GetCellWidthAndSpace().y * i * scale), pos.y,
            pos.x + clipRegion.height * scale * (1 + i) + WordRegion.instance.GetCellWidthAndSpace().y * i * scale, pos.y + clipRegion.height * scale));
            clipCellRect.Add(new Vector4((pos.x + i * clipRegion.height * scale + 15 * i + pos.x + clipRegion.height * scale * (1 + i)) / 2, (pos.y + pos.y + clipRegion.height * scale) / 2, (clipRegion.height * scale / 2) * 1.05f, 0));
        }
    }

    /// <summary>
    /// 设置需要遮罩的区域
    /// </summary>
    public void AddRegion(Vector4 roundness, float radius)
    {
        // Stores the circle centre in screen space and the unscaled radius; the material gets them
        // only in SetMask.
        mRoundness = GetWorldPoint(roundness);
        mRadius = radius;
    }
    /// <summary>
    /// 清空遮罩区域
    /// </summary>
    public void ClearMask()
    {
        // Zeroes six cell slots, _MaskCull0–5 and _Origin1–6, plus the circle, so no earlier hole
        // stays open.
        for (int i = 0; i < 6; i++)
        {
            SetCellMask(Vector4.zero, "_MaskCull" + i);
            SetCellMask(Vector4.zero, "_Origin" + (i + 1));
        }
        mMaterial.SetVector("_Roundness", Vector4.zero);
        mMaterial.SetFloat("_Radius", 0);
    }



    /// <summary>
    /// 转换世界坐标点到UI点
    /// </summary>
    /// <param name="sPos"></param>
    /// <returns></returns>
    private Vector4 GetWorldPoint(Vector4 sPos)
    {
        // Uses Camera.main; the Vector3 result widens to a Vector4 with w = 0.
        return Camera.main.WorldToScreenPoint(sPos);
    }


    private void SetMask()
    {
        // The flag is set only when some rect was added; the circle is written only for a positive
        // radius.
        if (clipRect.Count > 0)
        {
            mMaterial.SetFloat("_bNeedSet", 1);
        }

        if (mRadius > 0.00001f)
        {
            mMaterial.SetVector("_Roundness", mRoundness);
            // The radius is in UI units and is scaled to screen pixels; e.g. a 400-high pan gives
            // mRadius 200, and on a 1440-wide screen 200 * 1.333 ≈ 267.
            mMaterial.SetFloat("_Radius", mRadius * scale);
        }
    }


    /// <summary>
    /// 设置圆角区域
    /// </summary>
    /// <param name="lef"></param>
    /// <param name="top"></param>
    /// <param name="right"></param>
    /// <param name="bottom"></param>
    private void SetCellMask(float lef, float top, float right, float bottom, string cellName)
    {
        mMaterial.SetVector(cellName, new Vector4(lef, top, right, bottom));
    }



    /// <summary>
    /// 设置圆角区域
    /// </summary>
    private void SetCellMask(Vector4 rect, string cellName)
    {
        // The rect is written unscaled.
        mMaterial.SetVector(cellName, rect);
    }


    private void GotItListener()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        // Completing through GuideControler also clears its stored reference; OnGuideComplete then
        // records the key and destroys this object.
        GuideControler.CompleteGuideDirectly();
    }
}
