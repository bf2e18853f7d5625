/*
 * Lays out one answer as a row of square cells, one per letter plus a final pictionary cell for
 * picture words, and reveals letters all at once or one hint at a time. SetLineWidth and PlaceCell
 * use the same spacing, so the width matches where the cells land. Build must run before the
 * methods that walk cells. A coin or butterfly reward can sit on a middle letter until
 * CollectSpecialItems pays it out.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineWord : MonoBehaviour
{
    public string answer;
    public float cellSize;
    public float lineWidth;
    public bool isShown;
    public bool isPictionary;
    public bool pictionaryOpened;
    public AnswerRewardType mAnswerRewardType = AnswerRewardType.None;
    public List<Cell> cells = new List<Cell>();

    public Cell cellPrefab;
    public PictionaryCell pictionaryCellPrefab;

    private Coin mCoin;
    private Butterfly mButterfly;

    public void SetLineWidth(int numCol)
    {
        int count = answer.Length + (isPictionary ? 1 : 0);
        // Width is count cells plus count-1 gaps of cellSize*CELL_GAP_COEF; for example "CAT"
        // without a picture, cellSize 100 and coef 0.1 gives 3*100 + 2*10 = 320.
        lineWidth = count * cellSize + (count - 1) * cellSize * Const.CELL_GAP_COEF;
    }

    public void Build(bool empty)
    {
        cells = new List<Cell>();
        for (int i = 0; i < answer.Length; i++)
        {
            Cell cell = Instantiate(cellPrefab);
            cell.name = "Cell_" + i;
            PlaceCell(cell, i);
            cell.letterString = answer[i].ToString();
            cell.isShown = !empty;
            cell.mLetter.DismissMask();
            cell.mLetter.gameObject.SetActive(false);
            if (!empty)
            {
                cell.ShowText();
            }
            cells.Add(cell);
        }

        // The pictionary cell takes index answer.Length, after the letters, which matches the
        // extra cell counted in SetLineWidth; it has no letter, and isPurchased mirrors
        // pictionaryOpened.
        if (isPictionary && pictionaryCellPrefab != null)
        {
            PictionaryCell pictionaryCell = Instantiate(pictionaryCellPrefab);
            Cell cell = pictionaryCell.GetComponent<Cell>();
            PlaceCell(cell, answer.Length);
            cell.letterString = string.Empty;
            cell.isPurchased = pictionaryOpened;
            cell.mPictionaryCell = pictionaryCell;
            pictionaryCell.parentCell = cell;
            cells.Add(cell);
        }
    }

    private void PlaceCell(Cell cell, int index)
    {
        cell.transform.SetParent(transform);
        cell.gameObject.SetActive(true);
        cell.mAnswerWord = answer;
        // Centre of the cell at index: index steps of cellSize plus gap, plus half a cell. With
        // cellSize 100 and coef 0.1, index 2 sits at x = 2*110 + 50 = 270, and every cell has y =
        // 50.
        cell.x = index * cellSize * (1 + Const.CELL_GAP_COEF) + cellSize / 2;
        cell.y = cellSize / 2;
        cell.transform.localScale = Vector3.one;
        cell.transform.localPosition = new Vector3(cell.x, cell.y, 0);
        cell.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize, cellSize);
    }

    public Rect GetRegion()
    {
        return new Rect(0, 0, lineWidth, cellSize);
    }

    public void AddSpecialItems()
    {
        if (mAnswerRewardType != AnswerRewardType.Coin && mAnswerRewardType != AnswerRewardType.Butterfly)
        {
            return;
        }
        // The middle letter is (Length-1)/2, so a 4-letter word uses index 1 and a 5-letter word
        // index 2; the pictionary cell comes last and is never picked.
        Cell cell = cells[(answer.Length - 1) / 2];
        if (mAnswerRewardType == AnswerRewardType.Coin)
        {
            mCoin = Instantiate(MonoUtils.instance.coin);
            Attach(mCoin.transform, cell, 0);
            cell.AddCoin(mCoin);
        }
        else
        {
            mButterfly = Instantiate(MonoUtils.instance.butterfly);
            Attach(mButterfly.transform, cell, mButterfly.moveY);
            cell.AddButterfly(mButterfly);
        }
    }

    private void Attach(Transform item, Cell cell, float y)
    {
        item.SetParent(cell.transform);
        item.gameObject.SetActive(true);
        item.localScale = Vector3.one;
        item.localPosition = new Vector3(0, y, 0);
    }

    /// <summary>
    /// Returns false when nothing is attached. Otherwise it pays each item's reward, detaches the
    /// items from every cell and forgets them, so a second call returns false.
    /// </summary>
    public bool CollectSpecialItems()
    {
        if (mCoin == null && mButterfly == null)
        {
            return false;
        }
        if (mCoin != null)
        {
            mCoin.GetReward();
        }
        if (mButterfly != null)
        {
            mButterfly.GetReward();
        }
        foreach (Cell cell in cells)
        {
            cell.RemoveCoin();
            cell.RemoveButterfly();
        }
        mCoin = null;
        mButterfly = null;
        return true;
    }

    public void ShowAnswer()
    {
        isShown = true;
        foreach (Cell cell in cells)
        {
            if (cell.mPictionaryCell == null && !cell.isShown)
            {
                cell.isShown = true;
                cell.Animate();
            }
        }
    }

    public bool ShowHint()
    {
        foreach (Cell cell in cells)
        {
            if (cell.mPictionaryCell == null && !cell.isShown)
            {
                cell.ShowHint();
                // Only the first hidden letter is revealed. isShown becomes true once every letter
                // cell is shown, with the pictionary cell ignored; the method returns false when
                // no letter was still hidden.
                isShown = cells.TrueForAll(c => c.isShown || c.mPictionaryCell != null);
                return true;
            }
        }
        return false;
    }
}
