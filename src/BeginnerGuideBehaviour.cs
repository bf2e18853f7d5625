/*
 * Runs a one-step tutorial overlay. ExcuteGuide shows the object, flags GameData as in a guide,
 * then calls Init and SetMask. Init runs once: it records the pan circle and one clip rect per
 * answer letter of the line word at mLevelIndex. It also builds a finger path over the pan letters
 * that spell that answer and starts a looping finger-and-line animation. SetMask then passes the
 * pan circle to the background material. OnGuideComplete hides the overlay and appends a fixed key
 * to the "guided_keys" preference.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

// 数值转换说明：
// 获取到的数据都是unity单位， unity单位 = 像素 / 100， 切图 = 像素 / 50，1080设计分辨率


/// <summary>
/// 新手引导
/// </summary>
public class BeginnerGuideBehaviour : GuideBehaviour, IGuideBehaviour
{

    /// <summary>
    /// clipRect holds screen-space cells as (left, bottom, right, top); clipCellRect holds each
    /// cell's centre x, centre y and a radius.
    /// </summary>
    private List<Vector4> clipRect = new List<Vector4>();
    private List<Vector4> clipCellRect = new List<Vector4>();
    private List<Vector3> linePath = new List<Vector3>();

    private const string guideKey = "0-0-0";

    public Image backgroundImage;


    public Image TeachFingerImage;
    public LineRenderer lineRenderer;

    private Vector4 mRoundness = Vector4.zero;

    public GuideWordRegion mTempRegion;

    private float mRadius = 0;
    private Material mMaterial;

    private Canvas mCanvas;

    /// <summary>
    /// Evaluated once when the object is created. For example, a 1440-pixel-wide screen gives
    /// 1.333, so a 54-pixel cell height becomes 72 pixels.
    /// </summary>
    private float scale = Screen.width / 1080f;

    private RectTransform rectTransform;

    public GuideTipsController tipController;


    public bool isMaskVisible = false;
    private int mTeachType; //0 字符    1   空白

    private bool inited = false;

    public static BeginnerGuideBehaviour Create(MainController mainController)
    {

        var prefab = Resources.Load<BeginnerGuideBehaviour>("BeginnerGuideBehaviour");

        return Instantiate(prefab);
    }

    public Button mGotItBtn;

    private int mLevelIndex;

    public void Init()
    {
        // inited is set before the Pan and WordRegion check, so a call that returns early is not
        // retried on later calls.
        if (!inited)
        {
            inited = true;

            isMaskVisible = false;

            mCanvas = GetComponent<Canvas>();
            rectTransform = backgroundImage.GetComponent<RectTransform>();
            mMaterial = backgroundImage.material;

            ClearMask();

            Camera cmr = null;
            if (cmr == null)
            {
                cmr = GetComponent<Camera>();
            }
            if (cmr == null)
            {
                cmr = Camera.main;
            }
            if (Pan.instance == null || WordRegion.instance == null)
            {
                return;
            }
            // 这里没有作为UIPositioner存在
            AddRegion(Pan.instance.PanImage.rectTransform.position, Pan.instance.PanImage.rectTransform.rect.height / 2);
            if (WordRegion.instance.GetLineWords().Count > 0)
            {
                AddRegion(GetLineWord(mLevelIndex).transform.position, GetLineWord(mLevelIndex).GetRegion());
            }

            tipController.SetGuideDesc(GetLineWord(mLevelIndex).answer);
            linePath = GetAnswerPath(mLevelIndex);

            Vector3[] path = linePath.ToArray();

            // listPosition was filled with letter world positions by GetAnswerPath on the line
            // above; here it is replaced by iTween's smoothed points, which the LineRenderer then
            // draws.
            listPosition= iTween.GetSmoothPoints(listPosition.ToArray(),10);

            // An empty path means some answer letter was not on the pan, so no animation is
            // started.
            if (path != null && path.Length > 0)
            {
                Timer.Schedule(this, 0.5f, delegate()
                {
                    RunFinggerAnim(path);
                });
            }

        }
    }



    int mValue;
    void Update()
    {
        
        // mValue is tweened from 0 up to listPosition.Count, so the line grows as the finger
        // moves. Before the first run mValue is 0 and nothing is drawn.
        lineRenderer.positionCount = mValue;
        lineRenderer.SetPositions(listPosition.ToArray());
    }

    void RunFinggerAnim(Vector3[] path)
    {

        
        // Requires a non-empty path. Init only calls this when path has at least one point.
        TeachFingerImage.transform.position = path[0];

        TeachFingerImage.DOFade(1, 0);
        lineRenderer.material.DOFade(1, 0);

        mValue = 0;
        TeachFingerImage.transform.DOPath(path, 1.2f).SetEase(Ease.OutSine);
        // Runs for the same 1.2 s and easing as the finger move, so the line's growth matches the
        // finger.
        DOTween.To(() => mValue, x => mValue = x, listPosition.Count, 1.2f).SetEase(Ease.OutSine);

        TeachFingerImage.DOFade(0, 0.2f).SetEase(Ease.InSine).SetDelay(1);
        lineRenderer.material.DOFade(0, 0.1f).SetEase(Ease.InSine).SetDelay(1.1f);
        // Reschedules itself, so the demonstration repeats every 3 s. Each cycle is 1.2 s of
        // movement, with fades ending by 1.2 s.
        Timer.Schedule(this, 3, delegate ()
         {
             RunFinggerAnim(path);
         });
    }

    LineWord GetLineWord(int index)
    {
        return WordRegion.instance.GetLineWords()[index];
    }

    private List<Vector3> GetAnswerPath(int index)
    {
        List<Vector3> pathList = new List<Vector3>();
        LineWord lineWord = GetLineWord(index);

        // Each lowercase character takes the first pan letter that matches it, so a repeated
        // letter maps to the same point each time. A character with no match empties the whole
        // path.
        foreach (char word in lineWord.answer.ToLower())
        {
            if (!SearchWordToList(word, pathList))
            {
                pathList.Clear();
                break;
            }
        }
        return pathList;
    }

    private List<Vector3> listPosition= new List<Vector3>();
    private bool SearchWordToList(char word, List<Vector3> list)
    {
        foreach (Letter letter in Pan.instance.GetAllLetters())
        {
            if (letter.LetterText.text.ToLower().Equals(word.ToString()))
            {
                // list receives screen points; listPosition receives raw world positions for the
                // LineRenderer.
                list.Add(GetWorldPoint(letter.transform.position));
                listPosition.Add(letter.transform.position);
                print("----------------SearchWordToList letter.transform.position =" + letter.transform.position);
                return true;
            }
        }
        return false;
    }

    private void Guide()
    {
        SetMask();
    }

    public void AddRegion(Vector4 worldPosition, Vector4 clipRegion)
    {
        // Converts the point to screen pixels, then offsets it by clipRegion component-wise.
        clipRect.Add(GetWorldPoint(worldPosition) + clipRegion);
    }

    public void AddRegion(Vector4 worldPosition, Rect clipRegion)
    {
        Vector2 wp = GetWorldPoint(worldPosition);

        for (int i = 0; i < GetLineWord(mLevelIndex).answer.Length; i++)
        {
            // Cell i is a square of side h·scale, shifted by i·(h + spacing)·scale. With wp.x=100,
            // h=80, scale=1, spacing=10: cell 0 spans x 100–180 and cell 1 spans 190–270, both
            // from wp.y to wp.y+80.
            clipRect.Add(new Vector4(wp.x + i * clipRegion.height * scale+ WordRegion.instance.GetCellWidthAndSpace().y* i * scale, wp.y, wp.x + clipRegion.height * scale * (1+i)+ WordRegion.instance.GetCellWidthAndSpace().y * i * scale, wp.y + clipRegion.height * scale));


            // The centre uses a fixed 15 per gap instead of the spacing. With the same numbers,
            // cell 1's centre x is ((100+80+15)+100+160)/2 = 227.5 and its radius is 80/2·1.05 =
            // 42.
            clipCellRect.Add(new Vector4(((wp.x + i * clipRegion.height * scale + 15 * i) + wp.x + clipRegion.height * scale * (1 + i)) / 2f,
                (wp.y + wp.y + clipRegion.height * scale) / 2f, clipRegion.height * scale / 2f * 1.05f, 0));
        }


    }

    public void AddRegion(Vector4 roundness, float radius)
    {
        this.mRoundness = GetWorldPoint(roundness);
        mRadius = radius;
    }

    public void ClearMask()
    {
        // Resets six shader slots: _MaskCull0–5 and _Origin1–6.
        for (int i = 0; i < 6; i++)
        {
            SetCellMask(Vector4.zero, "_MaskCull" + i);
            SetCellMask(Vector4.zero, "_Origin" + (i + 1));
        }
        
        mMaterial.SetVector("_Roundness", Vector4.zero);
        mMaterial.SetFloat("_Radius", 0);
    }

    private Vector4 GetWorldPoint(Vector4 sPos)
    {

        
        // Returns screen pixels from Camera.main, with z as the distance from the camera; the
        // fourth component is 0.
        return Camera.main.WorldToScreenPoint(sPos);
    }

    private void ShowLevelGuide()
    {

    }

    private void SetMask()
    {
		if (clipRect.Count > 0) {
			mMaterial.SetFloat ("_bNeedSet", 1);
		}

		int worldIndex = GameState.currentWorld;
		int subWorldIndex = GameState.currentSubWorld;
		int levelIndex = GameState.currentLevel;

		mTempRegion.Load (Bravivio.Utils.Load (worldIndex, subWorldIndex, levelIndex), worldIndex, subWorldIndex, levelIndex);

		// The radius is scaled here but mRoundness is not, because it is already in screen pixels.
		if (mRadius > 0.00001f) {
			mMaterial.SetVector ("_Roundness", mRoundness);
			mMaterial.SetFloat ("_Radius", mRadius * scale);
		}
    }

    private void SetCellMask(float lef, float top, float right, float bottom, string cellName)
    {
        mMaterial.SetVector(cellName, new Vector4(lef, top, right, bottom));
    }

    private void SetCellMask(Vector4 rect, string cellName)
    {
        mMaterial.SetVector(cellName, rect);
    }

    public override void ExcuteGuide()
    {
        

        gameObject.SetActive(true);

        GameData.Instance().isInGuide = true;

        // Init must run before Guide, because SetMask reads mRadius and clipRect, which Init
        // fills.
        Init();

        Guide();

    }

    public override void OnGuideComplete()
    {
        gameObject.SetActive(false);
        GameData.Instance().isInGuide = false;
        var oldGuideKey = CPlayerPrefs.GetString("guided_keys", string.Empty);
        // Appended without a separator: an empty value becomes "0-0-0", and each further
        // completion appends another copy.
        var newGuideKey = oldGuideKey + guideKey;
        CPlayerPrefs.SetString("guided_keys", newGuideKey);
        
    }



    public override void OnGuideFailed()
    {
        // Unlike completion, this leaves the overlay active and records no key.
        GameData.Instance().isInGuide = false;
    }

    public override void DelayNext()
    {

    }

    public override bool HaveNextStep()
    {
        return false;
    }
}
