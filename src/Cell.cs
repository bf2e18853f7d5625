/*
 * Models one letter slot in an answer line. It holds the letter, the shown and purchased flags,
 * and at most one coin and one butterfly, which can be attached only when the slot has no
 * PictionaryCell. Awake caches the background Image and a letter sprite for the current world.
 * Start uses that sprite if the cell is already shown, scales the cell to full size and
 * initialises any pictionary part. Animate flies a temporary letter label from the preview text to
 * the cell; on arrival the label is destroyed and ShowText reveals the letter.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Cell : MonoBehaviour
{

    [HideInInspector]
    public string letterString;
    public Letter mLetter;
    public Vector3 mLetterScale;
    //extra
    [HideInInspector]
    public bool isShown;
    [HideInInspector]
    public bool isPurchased;
    [HideInInspector]
    public float x;
    [HideInInspector]
    public float y;
    [HideInInspector]
    public string mAnswerWord;


    public PictionaryCell mPictionaryCell;

    private Vector3 originLetterScale;
    private Sprite ShowAnswerSprite;
    private Image mBackground;
    private Coin mCoin;
    private bool hasCoin=false;
    private Butterfly mButterfly;
    private bool hasButterfly = false;

    private Text letterText;

    /// <summary>
    /// Awake runs before Start, so the sprite is cached by the time Start checks isShown, including
    /// when isShown was set just after the cell was created.
    /// </summary>
    void Awake()
    {
        mBackground = GetComponent<Image> ();
        ShowAnswerSprite=Bravivio.Utils.GetLetterSprite(GameState.currentWorld);

    }

    // Use this for initialization
    void Start ()
    {
        if (isShown) {
            mBackground.sprite = ShowAnswerSprite;
        }
        DoScaleAnima(new Vector3(1f, 1f, 1f));

        if (mPictionaryCell != null)
        {
            // The pictionary part receives the answer word and twice the cell's y field.
            mPictionaryCell.Init(mAnswerWord,y*2);
        }
    }

    void DoScaleAnima(Vector3 vec3)
    {
        transform.DOScale(vec3, 1.0f).SetEase(Ease.OutCubic);
    }
	
	public void Animate()
	{
		Vector3 endPos = TextPreview.instance.transform.position;
		letterText = Instantiate (MonoUtils.instance.mLetterText);
		letterText.text = letterString;
        // The flight path runs from the preview through a bend point to the cell. The bend point
        // comes from CUtils.GetMiddlePoint with a -0.3 factor.
        Vector3 middlePos = CUtils.GetMiddlePoint(endPos,transform.position,-0.3f);
        Vector3[] path = new Vector3[] {
          endPos,middlePos,transform.position
        };
        letterText.transform.SetParent (WordRegion.instance.TextFlyParent);
		letterText.transform.position = endPos;
		letterText.transform.localScale = TextPreview.instance.text.transform.localScale * 2.0f;
        // Both tweens take 0.2 s. iTween calls OnMoveToComplete and OnUpdate on this cell's
        // GameObject by method name, so renaming either method silently breaks the callback. The
        // value tween feeds values from 1 down to 0.2.
        iTween.MoveTo (letterText.gameObject, iTween.Hash ("path", path, "time", .2f, "oncomplete", "OnMoveToComplete","oncompletetarget",gameObject));
		iTween.ValueTo (letterText.gameObject,iTween.Hash ("from", 1, "to", 0.2f, "time", .2f, "onupdate", "OnUpdate", "onupdatetarget", gameObject));
	}
    /// <summary>
    /// Called by iTween through the oncomplete entry in Animate; it removes the flying label and
    /// then reveals the cell's own letter.
    /// </summary>
    void OnMoveToComplete()
    {
        Destroy(letterText.gameObject);
        ShowText();
    }

    /// <summary>
    /// Shows the letter's mask and sets isShown before the text is written, so the flag is already
    /// true when the letter appears.
    /// </summary>
    public void ShowHint()
    {
        mLetter.ShowMask();
        isShown = true;
        ShowText();
    }

    public void ShowText(bool fromProgress = false)
    {
        this.mLetter.LetterText.rectTransform.localScale = mLetterScale;
        this.mLetter.LetterText.text = this.letterString;
        this.mLetter.isFromProgress = fromProgress;
        // Pictionary cells get the text and scale as well, but their letter object stays inactive.
        if(this.mPictionaryCell == null)
        {
            this.mLetter.gameObject.SetActive (true);
        }
    }

    public void RemoveCoin()
    {

        // Does nothing when no coin is attached. Clearing the flag turns a second call into a
        // no-op as well.
        if (hasCoin && mCoin != null)
        {
            mCoin.Destroy();
            hasCoin = false;
        }
    }

    public void AddCoin(Coin coin)
    {
        // The coin is ignored for pictionary cells, so such a cell never holds a coin to remove.
        if(this.mPictionaryCell==null)
        {
            mCoin = coin;
            hasCoin = true;
        }
    }

    /// <summary>
    /// Returns true only when a butterfly was attached and has now been destroyed.
    /// </summary>
    public bool RemoveButterfly()
    {
        if (hasButterfly && mButterfly != null)
        {
            mButterfly.Destroy();
            hasButterfly = false;
            return true;
        }
        return false;
    }

    public void AddButterfly(Butterfly butterfly)
    {
        if (this.mPictionaryCell == null)
        {
            mButterfly = butterfly;
            hasButterfly = true;
        }
    }


}
