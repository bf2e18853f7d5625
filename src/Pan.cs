using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The letter wheel. Load places one Letter for each character of the level word evenly on a
/// circle, and the pointer handlers let the player drag across letters to spell a word. Selected
/// letters are masked and echoed to TextPreview. On release the word goes to WordRegion.CheckAnswer
/// if input is still allowed. Shuffle reassigns characters to the existing letter objects rather
/// than moving them. Clear resets isDragging and the selection at every press and release.
/// </summary>
public class Pan : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IDragHandler, IPointerUpHandler
{
    public static Pan instance;
    public Image PanImage;
    public Letter letterPrefab;

    private List<Letter> letters = new List<Letter>();
    private List<Letter> selected = new List<Letter>();
    private bool isDragging;

    void Awake()
    {
        instance = this;
    }

    public List<Letter> GetAllLetters()
    {
        return letters;
    }

    public void Load(GameLevel gameLevel)
    {
        string word = gameLevel.word.ToUpper();
        // The radius is 35% of the pan's height, falling back to 150 when that height is zero or
        // less.
        float radius = PanImage.rectTransform.rect.height * 0.35f;
        if (radius <= 0)
        {
            radius = 150;
        }
        for (int i = 0; i < word.Length; i++)
        {
            Letter letter = Instantiate(letterPrefab);
            letter.transform.SetParent(PanImage.transform);
            letter.gameObject.SetActive(true);
            // Letters start at the top (PI/2) and step clockwise by a full turn divided by the
            // letter count; with 4 letters they sit at top, right, bottom and left.
            float angle = Mathf.PI / 2 - i * 2 * Mathf.PI / word.Length;
            letter.transform.localScale = Vector3.one;
            letter.transform.localPosition = new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0);
            letter.DismissMask();
            letters.Add(letter);
        }
        SetLetters(word.ToCharArray());
    }

    private void SetLetters(char[] chars)
    {
        Dictionary<char, int> counts = new Dictionary<char, int>();
        for (int i = 0; i < letters.Count; i++)
        {
            int count;
            // Repeats are counted so names stay distinct: "LEVEL" gives Letter_L, Letter_E,
            // Letter_V, Letter_E_2 and Letter_L_2. chars must have at least letters.Count entries.
            counts.TryGetValue(chars[i], out count);
            counts[chars[i]] = ++count;
            letters[i].LetterText.text = chars[i].ToString();
            letters[i].name = "Letter_" + chars[i] + (count > 1 ? "_" + count : string.Empty);
        }
    }

    public void Shuffle()
    {
        if (isDragging || !MainController.instance.CanInput() || IsGuideLocked())
        {
            return;
        }
        char[] chars = new char[letters.Count];
        for (int i = 0; i < letters.Count; i++)
        {
            chars[i] = letters[i].LetterText.text[0];
        }
        string before = new string(chars);
        // This is a Fisher-Yates shuffle, retried up to 10 times while the order comes out
        // unchanged; a word whose letters are all the same keeps its order.
        for (int tries = 0; tries < 10 && new string(chars) == before; tries++)
        {
            for (int i = chars.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                char c = chars[i];
                chars[i] = chars[j];
                chars[j] = c;
            }
        }
        SetLetters(chars);
    }

    private bool IsGuideLocked()
    {
        GameData data = GameData.Instance();
        return data.isInGuide && !data.isGuideAndCanShowLine;
    }

    private Letter GetLetter(PointerEventData eventData)
    {
        GameObject go = eventData.pointerEnter != null ? eventData.pointerEnter : eventData.pointerPress;
        // Walks up from the object under the pointer toward the pan and returns the first Letter
        // owned by this pan, so a hit on a letter's child still counts.
        for (Transform t = go != null ? go.transform : null; t != null && t != transform; t = t.parent)
        {
            Letter letter = t.GetComponent<Letter>();
            if (letter != null && letters.Contains(letter))
            {
                return letter;
            }
        }
        return null;
    }

    private void Select(Letter letter)
    {
        // Each letter joins the word at most once per drag, and a pointer that is over no letter
        // passes null, which is ignored.
        if (letter == null || selected.Contains(letter))
        {
            return;
        }
        selected.Add(letter);
        letter.ShowMask();
        TextPreview.instance.SetText(GetWord());
    }

    private string GetWord()
    {
        string word = string.Empty;
        foreach (Letter letter in selected)
        {
            word += letter.LetterText.text;
        }
        return word;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Any earlier selection is dropped first, even when input is now blocked.
        Clear();
        if (!MainController.instance.CanInput())
        {
            return;
        }
        Letter letter = GetLetter(eventData);
        if (letter != null)
        {
            isDragging = true;
            Select(letter);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isDragging)
        {
            Select(GetLetter(eventData));
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDragging)
        {
            Select(GetLetter(eventData));
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        // The letter under the release point is added before the word is read.
        Select(GetLetter(eventData));
        string word = GetWord();
        Clear();
        // CanInput is checked again, so a dialog that opened mid-drag discards the word.
        if (MainController.instance.CanInput())
        {
            WordRegion.instance.CheckAnswer(word);
        }
    }

    private void Clear()
    {
        isDragging = false;
        foreach (Letter letter in selected)
        {
            letter.DismissMask();
        }
        selected.Clear();
        TextPreview.instance.SetText(string.Empty);
    }
}
