/*
 * Builds the answer-line grid for a guide level. Load parses the level's '|'-separated answer,
 * valid and pictionary word lists, sorts the answers by length and sizes the cells to fit this
 * RectTransform. It then creates one LineWord per answer and shows only the line that matches
 * WordRegion's guide answer. Load stores numCol, numRow, cellSize, startFirstColX and hasLongLine
 * in fields; SetLinesPosition reads them, and MarkSpecialItem runs last to attach a reward. The
 * longest answer is kept out of the columns and placed alone, centred, on an extra top row. Awake
 * must have cached rt before Load runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class GuideWordRegion : MonoBehaviour
{
    private GameLevel gameLevel;

    private List<LineWord> lines = new List<LineWord> ();
    private List<string> validWords = new List<string> ();
    private List<string> wordList = new List<string> ();
    private int numCol;
    private int numRow;
    private float cellSize;
    private float startFirstColX;
    private float cellSpace;
    private bool hasLongLine;
    private RectTransform rt;
    private LineWord mShowLineWord=null;
    public string mGuideSpecialAnswer;

    private List<string> pictionaryList=new List<string>();
    private List<string> realShowPictionaryList = new List<string>();
    private int mWorld;
    private int mSubWorld;
    private int mLevel;

    void Awake ()
    {
        rt = this.GetComponent<RectTransform>();
    }

    public List<LineWord> GetLineWords ()
    {
        return lines;
    }

    public LineWord GetCurrentActiveLineWord()
    {
        // Gives the line Load activated, or null when no answer matched the guide answer.
        return mShowLineWord != null ? mShowLineWord : null;
    }

    public void ClearLineWords ()
    {
        if (lines != null) {
            lines.Clear ();
        }
    }

    public Vector2 GetCellWidthAndSpace ()
    {
        return new Vector2 (cellSize, cellSpace);
    }

    public void Load (GameLevel gameLevel,int world,int subworld,int level)
    {
        this.gameLevel = gameLevel;
        mWorld = world;
        mSubWorld = subworld;
        mLevel = level;
        wordList = CUtils.BuildListFromString<string>(this.gameLevel.answers, '|');
        //对wordlist中的单词按照长度从小到大的顺序重新排列
        wordList = CUtils.Sort(wordList);

        validWords = CUtils.BuildListFromString<string>(this.gameLevel.validWords, '|');
        pictionaryList = CUtils.BuildListFromString<string>(this.gameLevel.pictionaryWords, '|');

        // When the current level is not the highest level, the pictionary words are cleared, so
        // that level gets no pictionary lines.
        if(Bravivio.Utils.GetHighestLevel()!=Bravivio.Utils.GetCurrentLevel()&&pictionaryList!=null)
        {
            pictionaryList.Clear();
        }

        //将pictionaryWords的词汇也放进去
        List<string> tempWordList = new List<string>(wordList);
        if (pictionaryList != null && pictionaryList.Count > 0)
        {
            
            for (int a = 0; a < tempWordList.Count; a++)
            {
                // A word counts only if it is in the pictionary list and has cached pictures. Its
                // copy gains a trailing '-', which adds one cell to its width below, so "cat" is
                // measured as 4 cells. The wordList used for the LineWords stays unchanged.
                if (pictionaryList.Contains(tempWordList[a])&&HasPictionaryCache(tempWordList[a]))
                {
                    realShowPictionaryList.Add(tempWordList[a]);
                    tempWordList[a] = tempWordList[a]+"-";
                }

            }
        }

        // After sorting, the last word is the longest. An empty answer list would make this index
        // -1 and throw.
        string longestWord = tempWordList[tempWordList.Count - 1];
        tempWordList.Remove(longestWord);
        int numWords = tempWordList.Count;

        //计算布局
        //1. 列
        numCol = numWords <= 3 ? 1 : (numWords <= 9 ? 2 : 3);
        // Up to 3 remaining words use 1 column, 4 to 9 use 2, and more use 3. Rows are the words
        // per column rounded up, plus one row for the longest word: 7 answers leave 6, which gives
        // 2 columns and 3+1=4 rows.
        numRow = (int) Mathf.Ceil ((float)numWords / numCol) + 1;
        int maxCellInWidth = 0;
        Debug.Log("numCol="+numCol+"   numRow="+numRow+"   numWords="+numWords);
        //计算单个格子的宽度
        //2. 从长度排序后找出一行(column)最多多少个格，如果列==1，则一定是最长的那个单词
        if (numCol == 1) {
            // With one column the longest word, held out above, is the widest row.
            maxCellInWidth = longestWord.Length;
        } else {
            int currentMaxCells = 0;
            int rowsPerCol = numRow - 1;//因为有一个光留出来为了放游戏结束的单词的
            List<int> listNum = new List<int>();
            // Column i holds indices rowsPerCol*(i-1) to rowsPerCol*i-1, so with rowsPerCol=3,
            // column 2 holds 3, 4 and 5. The widest word of each column is added to the row width.
            // The currentIndex < numWords check covers a shorter last column.
            for (int i = 1; i <= numCol; i++) {
                int maxInRow = 0;
                for (int j = 1; j <= rowsPerCol; j++) {
                    int currentIndex = rowsPerCol * (i - 1) + j-1;
                    if (currentIndex < numWords && maxInRow < tempWordList[currentIndex].Length)
                    {
                        maxInRow = tempWordList[currentIndex].Length;
                    }
                }
                maxCellInWidth += maxInRow;
                maxInRow = 0;
            }
        }

        Debug.Log("一行最大格子数量，maxCellInWidth = " + maxCellInWidth);
        //设定格子的space相对于cellsize是（0.06f）
        if (numCol > 1) {
            // Width in cell units adds the gaps between cells inside each column and the gaps
            // between columns. Two columns 4 and 5 cells wide give 9 cells, plus 7 cell gaps, plus
            // 1 column gap.
            float widthInCells = maxCellInWidth + ((maxCellInWidth - numCol) * Const.CELL_GAP_COEF) + (numCol - 1) * Const.COL_GAP_COEF;
            cellSize = (rt.rect.width) / (widthInCells);
            //算高度，看看wordlist里面的格子有没有显示得下，如果不行就把cellsize设成高度算出来那个值
            float byHeight = rt.rect.height / (numRow + (numRow + 1) * Const.CELL_GAP_COEF);
            // When height is the tighter limit, cells shrink and the spare width is split to
            // centre the columns. Otherwise startFirstColX keeps its current value, which is 0 on
            // a fresh component.
            if (byHeight < cellSize) {
                cellSize = byHeight;
                startFirstColX = ((rt.rect.width) - (cellSize * widthInCells)) / 2;
            }
        } else {
            // For one column, the height holds numRow cells, numRow-1 gaps and 0.8 of a cell,
            // which matches the 0.4-cell margin SetLinesPosition leaves below the grid and above
            // it.
            cellSize = rt.rect.height / (numRow + (numRow - 1) * Const.CELL_GAP_COEF + 0.8f);
            float byWidth = rt.rect.width / (maxCellInWidth + (maxCellInWidth - 1) * Const.CELL_GAP_COEF);
            if (byWidth < cellSize) {
                // Marks that width was the limit, so SetLinesPosition spreads the rows with even
                // gaps instead of using fixed 0.4-cell margins.
                hasLongLine = true;
                cellSize = byWidth;
            }
        }
        cellSpace = cellSize * Const.CELL_GAP_COEF;
        Debug.Log("格子的间距是 cellSpace=" + cellSpace + "   格子的大小cellsize =" + cellSize + "开始坐标：startFirstColx=" + startFirstColX);
        //格子行间距 = （rt.rect.height - cellSize * numRow) / (numRow + 1）
        int count = 0;
        //3. 生成LineWords
        for (int i = 0; i < wordList.Count; i++) {
            // This loop runs over every answer, including the longest, so lines has one more entry
            // than numWords and ends with the longest word. SetLinesPosition relies on that order.
            LineWord word = Instantiate (MonoUtils.instance.lineWord);
            word.answer = wordList [i].ToUpper ();
            word.cellSize = this.cellSize;
            word.SetLineWidth(numCol);

            word.Build (true);
            word.transform.SetParent (this.transform);
            word.transform.localScale = Vector3.one;
            word.transform.localPosition = Vector3.zero;
            
            lines.Add (word);

            count++;
            // Compares against WordRegion.instance's guide answer in upper case, not against this
            // region's own field. When nothing matches, every line stays hidden.
            if (WordRegion.instance != null && !string.IsNullOrEmpty(WordRegion.instance.mGuideSpecialAnswer) && WordRegion.instance.mGuideSpecialAnswer.Equals(wordList[i].ToUpper()))
            {
                word.gameObject.SetActive(true);
                mShowLineWord = word;
            }
            else
            {
                word.gameObject.SetActive(false);
            }
        }

        this.SetLinesPosition ();
        MarkSpecialItem();
    }

    private void MarkSpecialItem()
    {
        int index = -1;
        AnswerRewardType type = gameLevel.rewardType;
        Debug.Log("GameLevel MarkedSpecialItem rewardType=" + type);
        // A reward is placed only when the level has a reward type, Prefs.IsLastLevel is true and
        // no reward has yet been given for this world, subworld and level.
        if (type != AnswerRewardType.None&&Prefs.IsLastLevel()&&!Bravivio.Utils.GetIsGiveReward(mWorld,mSubWorld,mLevel))
        { 
            
            if (type == AnswerRewardType.Word)
            {
                // Word rewards target the last, longest answer. For other types, Random.Range with
                // ints excludes its upper bound, so it picks from 0 to Count-2 and never the
                // longest.
                index = wordList.Count - 1;
            }
            else
            {
                index = UnityEngine.Random.Range(0, wordList.Count - 1);
            }
        }

        if (index != -1)
        {
            for(int i=0;i<lines.Count;i++)
            {
                // When a line's upper-case answer equals WordRegion's guide answer and that line
                // is not yet shown, it takes the reward type and its answer is copied into this
                // region's mGuideSpecialAnswer.
                if(lines[i].answer.Equals(WordRegion.instance.mGuideSpecialAnswer))
                {
                    if (lines[i].isShown)
                    {
                        index++;
                        if (index >= lines.Count)
                        {
                            i = -1;
                            index = 0;
                        }
                    }
                    else
                    {
                        mGuideSpecialAnswer = lines[i].answer;
                        lines[i].mAnswerRewardType = type;
                        break;
                    }
                }
            }
            // Every line gets AddSpecialItems once a reward index was chosen, not only the marked
            // line.
            foreach (LineWord lineword in lines)
            {
                lineword.AddSpecialItems();
            }
        }
    }

    void SetLinesPosition ()
    {
        if (numCol >= 2) {
            // Column 0 starts at startFirstColX. Each later column starts after the widest line of
            // the column before it, plus one column gap.
            float[] startX = new float[numCol];
            startX [0] = startFirstColX;
            Debug.Log(0 + "  startX[i]=" + startX[0]);
            int rowsPerCol = numRow - 1;
            for (int i = 1; i < numCol; i++) 
            {
                //找到前列的单词的长度
                LineWord widest = lines[rowsPerCol * i - 1];
                // Scans indices rowsPerCol*(i-1) to rowsPerCol*i-1, which are the members of the
                // previous column.
                for (int j = rowsPerCol * (i - 1); j <= rowsPerCol * i - 1; j++) 
                {
                    if (widest.lineWidth < lines[j].lineWidth)
                    {
                        widest = lines[j];
                    }
                }
                startX[i] = startX[i - 1] + widest.lineWidth + cellSize * Const.COL_GAP_COEF;
            }
            
                for (int k = 0; k < lines.Count; k++) {
                float currentX = 0;
                float currentY = 0;
                // Spreads the height not used by cells over numRow+1 gaps: a height of 500,
                // cellSize 80 and numRow 4 give (500-320)/5 = 36.
                float rowGap = (rt.rect.height - cellSize * numRow) / (numRow + 1);//整个区域中格子所占的高度为（rt.rect.height - cellSize * numRow),行与行直接的间距为rowGap
                if (k != (lines.Count -1))
                {
                    int column;
                    int row;
                    
                    column = k / rowsPerCol;
                    // k fills a column from its highest row downward: with rowsPerCol=3, k=0, 1, 2
                    // take rows 2, 1, 0 of column 0, and k=3 takes row 2 of column 1.
                    row = rowsPerCol - 1 - k % rowsPerCol;

                    currentX = startX[column];
                    currentY = (row + 1) * rowGap + row * cellSize;
                    
                }
                else
                {
                    //每列的中心点连起来是一条,最后一个放中间
                    float lineWidth = lines[k].lineWidth;
                    // The last line, the longest word, is centred across the full width.
                    currentX = (rt.rect.width - lineWidth) / 2;
                    // 0 % numRow is 0, so row is numRow-1: the extra row above every column.
                    int row = numRow - 1 - 0 % numRow;
                    currentY = (row + 1) * rowGap + row * cellSize;
                }
                lines[k].transform.localPosition = new Vector2(currentX,currentY);
            };
        } 
        else
        {
            for (int i = 0; i < lines.Count; i++) 
            {
                // Every line in a single column is centred horizontally.
                float startx = rt.rect.width / 2 - lines[i].lineWidth / 2;
                float starty;
                if (hasLongLine) 
                {
                    float rowGap = (rt.rect.height - numRow * cellSize) / (numRow + 1);
                    // Line i goes to row numRow-i-1, so the first, shortest word sits highest and
                    // the last, longest word sits one rowGap above the bottom.
                    starty = rowGap + (cellSize + rowGap) * (numRow - i - 1);
                } 
                else 
                {
                    // A 0.4-cell bottom margin, then one cell plus one cell gap per row.
                    starty = (0.4f * cellSize) + (cellSize + cellSize * Const.CELL_GAP_COEF) * (numRow - i - 1);
                }
                lines[i].transform.localPosition = new Vector2(startx, starty);
            }
        }
    }

    private bool HasPictionaryCache(string word)
    {
        // Null or empty words count as having no pictures, so PictionaryManager is never asked
        // about them.
        if(!string.IsNullOrEmpty(word))
        {
            return PictionaryManager.Instance().IsWordHasPictures(word);
        }
        return false;
    }
}
