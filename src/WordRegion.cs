/*
 * Builds the answer board of one word level and judges the words the player submits. Load parses
 * the level's answers, extra words and picture words, sizes a grid in CalculateLayout, then
 * creates and places one LineWord per answer. CheckAnswer and the hints act on the lines that Load
 * fills. Answers and hints both end in OnLineCompleted, which finishes the level once every line
 * shows. Level progress and the extra-word count are kept in CPlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EventCenters;
using UnityEngine;

public class WordRegion : MonoBehaviour
{
    public static WordRegion instance;
    public Transform TextFlyParent;
    public Compliment compliment;
    public ExtraProgress extraProgress;

    public int stepCount;
    public int mTryTimes;
    /// <summary>
    /// Answer of the line that carries the reward items; while the guide runs, CheckAnswer judges
    /// no other word.
    /// </summary>
    public string mGuideSpecialAnswer;
    public int UseHintNum;
    public bool stopWrongCount;
    public int MWordWrongCount;

    /// <summary>
    /// Holds the key of the level in progress, such as "3-2-5" or "challenge". Completion stores an
    /// empty value, so the next Load of any level resets the per-level picture state.
    /// </summary>
    private const string LEVEL_KEY = "level_in_progress";
    private const string EXTRA_WORD_COUNT_KEY = "extra_word_count";
    private const int EXTRA_WORD_REWARD = 25;
    private const int WRONG_WORDS_FOR_SPIN = 4;

    private GameLevel gameLevel;
    private List<LineWord> lines = new List<LineWord>();
    private List<string> validWords = new List<string>();
    private List<string> foundExtraWords = new List<string>();
    private Action<bool> onAnswerFinded;
    private int mWorld;
    private int mSubWorld;
    private int mLevel;
    private bool isChallenge;
    private bool isCompleted;
    private int numCol;
    private int numRow;
    private float cellSize;
    private float cellSpace;
    private float startFirstColX;
    private bool hasLongLine;
    private float width;
    private float height;

    void Awake()
    {
        instance = this;
    }

    public List<LineWord> GetLineWords()
    {
        return lines;
    }

    public Vector2 GetCellWidthAndSpace()
    {
        return new Vector2(cellSize, cellSpace);
    }

    public void RegisterAnswerFindedCallback(Action<bool> cb)
    {
        onAnswerFinded += cb;
    }

    public void RemoveAnswerFindedCallback(Action<bool> cb)
    {
        onAnswerFinded -= cb;
    }

    public void Load(GameLevel gameLevel, int world, int subWorld, int level)
    {
        this.gameLevel = gameLevel;
        mWorld = world;
        mSubWorld = subWorld;
        mLevel = level;
        isChallenge = LevelModeUtil.GetSingleton().currentLevelMode == LevelMode.Challenger;
        stepCount = gameLevel.extraSteps;
        ResetLevelState();

        // The last answer after sorting gets a row of its own in the layout.
        List<string> wordList = CUtils.Sort(CUtils.BuildListFromString<string>(gameLevel.answers, '|'));
        foreach (string word in CUtils.BuildListFromString<string>(gameLevel.validWords, '|'))
        {
            validWords.Add(word.ToUpper());
        }
        List<string> pictionaryList = CUtils.BuildListFromString<string>(gameLevel.pictionaryWords, '|');
        // Picture words are dropped in challenge mode and whenever the current level is not the
        // highest one reached.
        if (isChallenge || Bravivio.Utils.GetHighestLevel() != Bravivio.Utils.GetCurrentLevel())
        {
            pictionaryList.Clear();
        }
        List<string> openedWords = new List<string>(Prefs.levelPictionaryWords);

        List<string> layoutWords = new List<string>();
        foreach (string word in wordList)
        {
            bool isPictionary = pictionaryList.Contains(word) && PictionaryManager.Instance().IsWordHasPictures(word);
            // The "-" marks a word that has pictures and makes it one cell longer in
            // CalculateLayout; for example, "cat-" is laid out as four cells.
            layoutWords.Add(isPictionary ? word + "-" : word);
        }
        CalculateLayout(layoutWords);

        for (int i = 0; i < wordList.Count; i++)
        {
            LineWord line = Instantiate(MonoUtils.instance.lineWord);
            line.name = "LineWord_" + i;
            line.transform.SetParent(transform);
            line.gameObject.SetActive(true);
            line.transform.localScale = Vector3.one;
            line.answer = wordList[i].ToUpper();
            line.cellSize = cellSize;
            // Read back from the marker, because wordList holds the bare words.
            line.isPictionary = layoutWords[i].EndsWith("-");
            line.pictionaryOpened = line.isPictionary && openedWords.Contains(wordList[i].ToLower());
            line.SetLineWidth(numCol);
            line.Build(true);
            lines.Add(line);
        }
        // Runs after every Build, because column positions depend on the built lines' widths.
        SetLinesPosition();

        if (extraProgress != null)
        {
            extraProgress.current = CPlayerPrefs.GetInt(EXTRA_WORD_COUNT_KEY, 0);
        }
        MarkSpecialItem();
    }

    private void ResetLevelState()
    {
        // For example, world 3, sub-world 2, level 5 gives "3-2-5". Re-entering that unfinished
        // level keeps levelUsePictureHintNum and levelPictionaryWords; any other level, or the
        // same one after completion, clears them.
        string key = isChallenge ? "challenge" : mWorld + "-" + mSubWorld + "-" + mLevel;
        if (CPlayerPrefs.GetString(LEVEL_KEY) != key)
        {
            Prefs.levelUsePictureHintNum = 0;
            Prefs.levelPictionaryWords = new string[0];
            CPlayerPrefs.SetString(LEVEL_KEY, key);
        }
    }

    private void CalculateLayout(List<string> layoutWords)
    {
        RectTransform rt = GetComponent<RectTransform>();
        width = rt.rect.width > 0 ? rt.rect.width : 1000;
        height = rt.rect.height > 0 ? rt.rect.height : 600;

        List<string> columnWords = new List<string>(layoutWords);
        // The last word leaves the columns for a row of its own; an empty word list throws here.
        columnWords.RemoveAt(columnWords.Count - 1);
        int numWords = columnWords.Count;
        // For example, 7 answers leave 6 column words, which gives 2 columns and numRow = 3 + 1 =
        // 4.
        numCol = numWords <= 3 ? 1 : (numWords <= 9 ? 2 : 3);
        numRow = (int)Mathf.Ceil((float)numWords / numCol) + 1;

        // Width in cells is the longest word of a single column, or the sum of each column's
        // longest word. For example, lengths 3,4,5 and 3,6,4 in two columns give 5 + 6 = 11.
        int maxCellInWidth = 0;
        if (numCol == 1)
        {
            maxCellInWidth = layoutWords[layoutWords.Count - 1].Length;
            foreach (string word in columnWords)
            {
                maxCellInWidth = Math.Max(maxCellInWidth, word.Length);
            }
        }
        else
        {
            int rowsPerCol = numRow - 1;
            for (int i = 0; i < numCol; i++)
            {
                int maxInCol = 0;
                for (int j = i * rowsPerCol; j < (i + 1) * rowsPerCol && j < numWords; j++)
                {
                    maxInCol = Math.Max(maxInCol, columnWords[j].Length);
                }
                maxCellInWidth += maxInCol;
            }
        }

        if (numCol > 1)
        {
            // Counts the cells, a gap between neighbouring cells inside each column
            // (maxCellInWidth - numCol gaps) and a gap between columns. The smaller of the width
            // fit and the height fit becomes cellSize.
            float widthInCells = maxCellInWidth + (maxCellInWidth - numCol) * Const.CELL_GAP_COEF + (numCol - 1) * Const.COL_GAP_COEF;
            cellSize = width / widthInCells;
            float byHeight = height / (numRow + (numRow + 1) * Const.CELL_GAP_COEF);
            if (byHeight < cellSize)
            {
                cellSize = byHeight;
                startFirstColX = (width - cellSize * widthInCells) / 2;
            }
        }
        else
        {
            // A single column fits numRow cells, the gaps between them, and 0.8 of a cell kept as
            // margin.
            cellSize = height / (numRow + (numRow - 1) * Const.CELL_GAP_COEF + 0.8f);
            float byWidth = width / (maxCellInWidth + (maxCellInWidth - 1) * Const.CELL_GAP_COEF);
            if (byWidth < cellSize)
            {
                hasLongLine = true;
                cellSize = byWidth;
            }
        }
        cellSpace = cellSize * Const.CELL_GAP_COEF;
    }

    private void SetLinesPosition()
    {
        int rowsPerCol = numRow - 1;
        float rowGap = (height - cellSize * numRow) / (numRow + 1);
        float[] startX = new float[numCol];
        startX[0] = startFirstColX;
        for (int i = 1; i < numCol; i++)
        {
            float widest = 0;
            // Each column starts after the widest line of the column before it, plus one column
            // gap.
            for (int j = rowsPerCol * (i - 1); j < rowsPerCol * i; j++)
            {
                widest = Math.Max(widest, lines[j].lineWidth);
            }
            startX[i] = startX[i - 1] + widest + cellSize * Const.COL_GAP_COEF;
        }

        for (int k = 0; k < lines.Count; k++)
        {
            float x;
            float y;
            if (numCol == 1)
            {
                x = width / 2 - lines[k].lineWidth / 2;
                // Line k sits on row numRow - k - 1, so the first line gets the largest y. Row 0
                // starts 0.4 cell up, half of the 0.8 cell that CalculateLayout reserved.
                y = hasLongLine
                    ? rowGap + (cellSize + rowGap) * (numRow - k - 1)
                    : 0.4f * cellSize + (cellSize + cellSpace) * (numRow - k - 1);
            }
            else if (k == lines.Count - 1)
            {
                // The last answer is centred on row numRow - 1, the largest y of the grid.
                x = (width - lines[k].lineWidth) / 2;
                y = numRow * rowGap + (numRow - 1) * cellSize;
            }
            else
            {
                // Columns fill rows numRow - 2 down to 0. For example, with 3 rows per column, k =
                // 4 is column 1, row 1, y = 2 * rowGap + cellSize.
                int row = rowsPerCol - 1 - k % rowsPerCol;
                x = startX[k / rowsPerCol];
                y = (row + 1) * rowGap + row * cellSize;
            }
            lines[k].transform.localPosition = new Vector3(x, y, 0);
        }
    }

    private void MarkSpecialItem()
    {
        AnswerRewardType type = gameLevel.rewardType;
        // No reward is placed when the level has none, in challenge mode, away from the last
        // level, or once this level's reward has been given.
        if (type == AnswerRewardType.None || isChallenge || !Prefs.IsLastLevel()
            || Bravivio.Utils.GetIsGiveReward(mWorld, mSubWorld, mLevel))
        {
            return;
        }
        // Word rewards, and boards of one line, use the last line. Otherwise Random.Range excludes
        // its upper bound, so 5 lines pick from 0 to 3 and never the last.
        int index = type == AnswerRewardType.Word || lines.Count < 2 ? lines.Count - 1 : UnityEngine.Random.Range(0, lines.Count - 1);
        lines[index].mAnswerRewardType = type;
        lines[index].AddSpecialItems();
        mGuideSpecialAnswer = lines[index].answer;
        if (type == AnswerRewardType.Butterfly || type == AnswerRewardType.Coin)
        {
            GameData.Instance().isGuideSelectRigthLineWord = false;
            GuideControler.TryGuide(0, type == AnswerRewardType.Butterfly ? 200 : 300, 1, index);
        }
    }

    public void CheckAnswer(string word)
    {
        if (isCompleted || word.Length < 2)
        {
            return;
        }
        word = word.ToUpper();
        GameData data = GameData.Instance();
        // While the guide is on and lines cannot yet be shown, only the reward line's answer is
        // judged; any other word returns before a try is counted or a step is used.
        bool guided = data.isInGuide && !data.isGuideAndCanShowLine && !string.IsNullOrEmpty(mGuideSpecialAnswer);
        if (guided && word != mGuideSpecialAnswer)
        {
            return;
        }
        mTryTimes++;

        // Board answers are checked before extra words. A repeat of a shown answer or a found
        // extra word changes nothing but still reaches UseStep.
        LineWord line = lines.Find(l => l.answer == word);
        if (line != null)
        {
            if (!line.isShown)
            {
                OnAnswerFound(line);
            }
        }
        else if (validWords.Contains(word))
        {
            if (!foundExtraWords.Contains(word))
            {
                OnExtraWordFound(word);
            }
        }
        else if (word.Length < MainController.instance.GetSmallestLetter())
        {
            MainController.instance.noLetterTextPrompt.ShowAndDismiss();
        }
        else
        {
            OnWrongWord();
        }

        if (guided)
        {
            data.isGuideSelectRigthLineWord = true;
            GuideControler.GuideNext();
        }
        // Runs last, so a word that completes the level has already set isCompleted and uses no
        // step.
        UseStep();
    }

    private void OnAnswerFound(LineWord line)
    {
        line.ShowAnswer();
        if (onAnswerFinded != null)
        {
            onAnswerFinded(true);
        }
        AnswerFindTypeUtil.WordAnswerStatus type = AnswerFindTypeUtil.GetAnswerType(line.answer.Length);
        if (line.isPictionary)
        {
            compliment.ShowOther(AnswerFindTypeUtil.WordAnswerOtherStatus.PictionaryFind);
        }
        else
        {
            compliment.Show(type);
        }
        ExperienceManager experience = ExperienceManager.Instance();
        experience.AddExperience(experience.CalculateExperience(type, line.answer.Length));
        OnLineCompleted(line);
    }

    /// <summary>
    /// Shared by answers and hints. When CollectSpecialItems reports true, it records this level's
    /// reward as given; it ends the level when every line shows.
    /// </summary>
    private void OnLineCompleted(LineWord line)
    {
        if (line.CollectSpecialItems())
        {
            Bravivio.Utils.SetIsGivedReward(mWorld, mSubWorld, mLevel);
        }
        if (lines.TrueForAll(l => l.isShown))
        {
            isCompleted = true;
            CPlayerPrefs.SetString(LEVEL_KEY, string.Empty);
            StartCoroutine(CompleteLevel());
        }
    }

    private IEnumerator CompleteLevel()
    {
        yield return new WaitForSeconds(1f);
        MainController.instance.OnLevelCompleted();
    }

    private void OnExtraWordFound(string word)
    {
        foundExtraWords.Add(word);
        int count = CPlayerPrefs.GetInt(EXTRA_WORD_COUNT_KEY, 0) + 1;
        // For example, a target of 5 and a stored 4 give count 5, so 0 is stored and the reward
        // opens. Without extraProgress, or with a target of 0, the count only grows.
        bool full = extraProgress != null && extraProgress.target > 0 && count >= extraProgress.target;
        CPlayerPrefs.SetInt(EXTRA_WORD_COUNT_KEY, full ? 0 : count);
        if (extraProgress != null)
        {
            extraProgress.current = full ? 0 : count;
        }
        if (full)
        {
            MonoUtils.instance.ShowDoubleCoinsReward(EXTRA_WORD_REWARD, DoubleCoinReward.DoubleTypeSource.FromExtraWorld);
        }
    }

    private void OnWrongWord()
    {
        // Only wrong words call back with false; too-short words and repeats call nothing.
        if (onAnswerFinded != null)
        {
            onAnswerFinded(false);
        }
        if (!stopWrongCount)
        {
            MWordWrongCount++;
            if (MWordWrongCount == WRONG_WORDS_FOR_SPIN)
            {
                EventCenter.DispatchEvent(new ZEvent(EventMsg.SHOW_WRONG_SPIN));
            }
        }
    }

    private void UseStep()
    {
        if (!isChallenge || isCompleted)
        {
            return;
        }
        stepCount--;
        // Each further word at zero or below shows the dialog again and drives the count negative.
        // GetAddStep then adds to that, so -1 plus 5 gives 4.
        if (stepCount <= 0)
        {
            DialogController.instance.ShowDialog(DialogType.AddStep, DialogShow.STACK);
        }
    }

    public void GetAddStep()
    {
        stepCount += Bravivio.Utils.GetMoreStepNum();
    }

    public void HintClick()
    {
        if (isCompleted || !MainController.instance.CanInput())
        {
            return;
        }
        Hint hint = FindObjectOfType<Hint>();
        int price = hint != null ? hint.GetHintPrice() : Const.HINT_COST_FIRST;
        // Logged before the balance check, so attempts that end in the shop are counted too.
        GaAnalyticsV4.SendGAData("ClickHint", "ClickHint", AnalyticsUtils.GetCurrentLv());
        if (CurrencyController.GetBalance() < price)
        {
            Purchaser.instance.ShowShopDialog(PurchaseEntranceType.CoinNotEnough_Hint, DialogShow.STACK);
            return;
        }
        // The letter is revealed before paying, so a hint that finds nothing to show costs
        // nothing.
        if (!RevealLetter())
        {
            return;
        }
        CurrencyController.DebitBalance(price);
        AnalyticsUtils.SendGoldCoinChange(false, "GoldCoinConsumption_Hint", price, 0);
        UseHintNum++;
        if (hint != null)
        {
            hint.ChangeHintPrice();
            hint.ResetShakingStatus();
        }
    }

    public void DoHint()
    {
        RevealLetter();
    }

    private bool RevealLetter()
    {
        if (isCompleted)
        {
            return false;
        }
        // Takes the first unfinished line in list order whose ShowHint reports a letter shown; a
        // line that reports none is passed over.
        foreach (LineWord line in lines)
        {
            if (!line.isShown && line.ShowHint())
            {
                // A hint that fills the last letter completes the line as an answer would, but
                // with no compliment, experience or callback.
                if (line.isShown)
                {
                    OnLineCompleted(line);
                }
                return true;
            }
        }
        return false;
    }
}
