/*
 * Maps world, subWorld and level positions to level counts, 1-based overall level numbers, chapter
 * numbers and leaderboard scores, and loads level assets from Resources. Any world above 1 is
 * clamped to the last level (world 1, subWorld 4, level 17). Per-world reward flags and
 * per-word-count challenge progress are stored as strings in CPlayerPrefs. The challenge methods
 * share the static wordNum and index: RandomChallengeLevel sets both, LoadChallenge and
 * GetMoreStepNum read them, and ChallengeLevelOver records the result and then resets both to 0.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

namespace Bravivio
{
    public class Utils
    {
        /// <summary>
        /// Levels per subWorld, indexed [world, subWorld]; every entry is 18, and the summing loops
        /// below walk subWorld 0 to 4.
        /// </summary>
        private static int[,] numLevels = new int[,] {
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 },
        { 18, 18, 18, 18, 18 }
    };

        /// <summary>
        /// Any world above 1 reads the (1, 4) entry; other arguments index directly, so a negative
        /// world or a subWorld outside 0 to 4 throws IndexOutOfRangeException.
        /// </summary>
        public static int GetNumLevels(int world, int subWorld)
        {
            if (world > 1)
            {
                world = 1;
                subWorld = 4;
            }
            return numLevels[world, subWorld];
        }

        /// <summary>
        /// 1-based chapter; world 0, subWorld 2 gives chapter 3 whatever Const.NUM_SUBWORLD is, and
        /// each later world adds NUM_SUBWORLD.
        /// </summary>
        public static int GetChapterNum(int world, int subWorld)
        {
            return (world * Const.NUM_SUBWORLD + subWorld) + 1;
        }

        /// <summary>
        /// Sums all five subWorlds of every earlier world, then the earlier subWorlds of the same
        /// world, then the 0-based level plus 1. World 1, subWorld 2, level 5 gives 90 + 36 + 6 =
        /// 132; an unlocked world above 1 counts as world 1, subWorld 4, level 17, giving 90 + 72 +
        /// 18 = 180.
        /// </summary>
        public static int GetHighestLevel()
        {
            int highLevel = 0;
            int world;
            int subWorld;
            int level;
            if (Prefs.unlockedWorld > 1)
            {
                world = 1;
                subWorld = 4;
                level = 17;
            }
            else
            {
                world = Prefs.unlockedWorld;
                subWorld = Prefs.unlockedSubWorld;
                level = Prefs.unlockedLevel;
            }

            for (int w = 0; w <= world - 1; ++w)
            {
                for (int s = 0; s <= 4; ++s)
                {
                    highLevel += Utils.numLevels[w, s];
                }
            }

            for (int s = 0; s < subWorld; s++)
            {
                highLevel += Utils.numLevels[world, s];
            }

            highLevel += level + 1;

            Debug.Log("最高关卡：" + highLevel);
            return highLevel;

        }


        /// <summary>
        /// Same sum as GetHighestLevel but over GameState's current position; the clamp still tests
        /// Prefs.unlockedWorld, so once that exceeds 1 the result is 180 whatever level is being
        /// played.
        /// </summary>
        public static int GetCurrentLevel()
        {
            int currentLevel = 0;
            int world;
            int subWorld;
            int level;
            if (Prefs.unlockedWorld > 1)
            {
                world = 1;
                subWorld = 4;
                level = 17;
            }
            else
            {
                world = GameState.currentWorld;
                subWorld = GameState.currentSubWorld;
                level = GameState.currentLevel;
            }

            for (int w = 0; w <= world - 1; ++w)
            {
                for (int s = 0; s <= 4; ++s)
                {
                    currentLevel += Utils.numLevels[w, s];
                }
            }

            for (int s = 0; s < subWorld; s++)
            {
                currentLevel += Utils.numLevels[world, s];
            }

            currentLevel += level + 1;

            Debug.Log("当前关卡：" + currentLevel);
            return currentLevel;
        }

        /// <summary>
        /// 获取关卡是否发放过奖励
        /// </summary>
		public static bool GetIsGiveReward(int world, int subWorld, int level)
        {
            // The world is left out of the key because each world has its own stored string.
            string key = "-" + subWorld + "_" + level;
            return IsGivedReward(world, key);
        }

        /// <summary>
        /// 设置关卡发放过奖励
        /// </summary>
        public static void SetIsGivedReward(int world, int subWorld, int level)
        {
            string key = "-" + subWorld + "_" + level;
            // Appends without checking for an existing entry, so a repeat call stores the segment
            // twice and lookups still answer true; after subWorld 1, levels 1 and 12 the value is
            // "-1_1-1_12".
            string keys = CPlayerPrefs.GetString("newplaymode_givereward_keys" + world, string.Empty) + key;
            CPlayerPrefs.SetString("newplaymode_givereward_keys" + world, keys);
        }

        private static bool IsGivedReward(int world, string key)
        {
            string keys = CPlayerPrefs.GetString("newplaymode_givereward_keys" + world, string.Empty);
            // Each key starts with "-", so "-1_1-" can't match inside "-1_12".
            if (!string.IsNullOrEmpty(keys) && (keys + "-").Contains(key + "-"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Counts subWorld 0 of world 0 as 12 levels and every other subWorld as 18: world 0,
        /// subWorld 0, level 5 gives 5; world 0, subWorld 1, level 3 gives 18 + 3 - 6 = 15.
        /// </summary>
        public static int GetLeaderboardScore()
        {
            int levelsPerSubWorld = Prefs.unlockedWorld == 0 && Prefs.unlockedSubWorld == 0 ? 12 : 18;
            int score = (Prefs.unlockedWorld * Const.NUM_SUBWORLD + Prefs.unlockedSubWorld) * levelsPerSubWorld + Prefs.unlockedLevel;
            if (levelsPerSubWorld == 18)
            {
                score = score - 6;
            }
            return score;
        }

        /// <summary>
        /// Paths use 0-based indices, such as World_0/SubWorld_2/Level_5; any world above 1 loads
        /// World_1/SubWorld_4/Level_17.
        /// </summary>
        public static GameLevel Load(int world, int subWorld, int level)
        {
            if (world > 1)
            {
                world = 1;
                subWorld = 4;
                level = 17;
            }
            return Resources.Load<GameLevel>("World_" + world + "/SubWorld_" + subWorld + "/Level_" + level);
        }

        #region 随机挑战关卡

        /// <summary>
        /// Challenge levels per word count, indexed by wordNum - 1: counts 3 to 7 get 15, 15, 50,
        /// 60 and 60, which sets each Letter_ string's length and the Index_ range.
        /// </summary>
        private static int[] challengeLevels = new int[] {
            0,
            0,
            15,
            15,
            50,
            60,
            60
        };

        public static int wordNum { get; private set; }

        public static int index { get; private set; }

        /// <summary>
        /// Fixed word-count distributions whose probabilities each sum to 1; Level1 favours 3
        /// words, Level5 favours 7.
        /// </summary>
        private class WordProbDictionary
        {
            public static Utils.WordProbDictionary Level1;
            public static Utils.WordProbDictionary Level2;
            public static Utils.WordProbDictionary Level3;
            public static Utils.WordProbDictionary Level4;
            public static Utils.WordProbDictionary Level5;
            public Dictionary<int, float> wordProb { get; private set; }

            private WordProbDictionary(Dictionary<int, float> wordProb) { this.wordProb = wordProb; }

            static WordProbDictionary()
            {
                Utils.WordProbDictionary.Level1 = new Utils.WordProbDictionary(new Dictionary<int, float> { { 3, 0.8f }, { 4, 0.2f } });
                Utils.WordProbDictionary.Level2 = new Utils.WordProbDictionary(new Dictionary<int, float> { { 3, 0.2f }, { 4, 0.6f }, { 5, 0.2f } });
                Utils.WordProbDictionary.Level3 = new Utils.WordProbDictionary(new Dictionary<int, float> { { 4, 0.2f }, { 5, 0.6f }, { 6, 0.2f } });
                Utils.WordProbDictionary.Level4 = new Utils.WordProbDictionary(new Dictionary<int, float> { { 5, 0.2f }, { 6, 0.6f }, { 7, 0.2f } });
                Utils.WordProbDictionary.Level5 = new Utils.WordProbDictionary(new Dictionary<int, float> { { 6, 0.2f }, { 7, 0.8f } });
            }
        }

        /// <summary>
        /// Chooses a distribution by chapter (1-2, 3, 4-10, 11-20, 21 and up), draws 1 to 100, then
        /// compares the draw with each key's percentage and subtracts it, in enumeration order.
        /// With Level2 and a draw of 50: 20 is not above 50, leaving 30; 60 is above 30, so 4 is
        /// returned. Because the test is strict, a draw equal to a percentage moves on, and a draw
        /// that outlasts every key returns the last key visited (Level1 with 100 gives 4).
        /// </summary>
        private static int GetWordNum(int chapter)
        {
            WordProbDictionary wordProbDictionary;
            if (chapter <= 2) { wordProbDictionary = Utils.WordProbDictionary.Level1; }
            else if (chapter <= 3) { wordProbDictionary = Utils.WordProbDictionary.Level2; }
            else if (chapter <= 10) { wordProbDictionary = Utils.WordProbDictionary.Level3; }
            else if (chapter <= 20) { wordProbDictionary = Utils.WordProbDictionary.Level4; }
            else { wordProbDictionary = Utils.WordProbDictionary.Level5; }

            int randomNum = UnityEngine.Random.Range(1, 101);

            string wordProbStr = "WordProbDictionary: ";
            foreach (int num in wordProbDictionary.wordProb.Keys)
            {
                wordProbStr += string.Format("({0}, {1}) ", num, wordProbDictionary.wordProb[num]);
            }
            Debug.LogFormat("Utils.GetWordNum chapter = {0}, randomNum = {1}.\n{2}", chapter, randomNum, wordProbStr);

            int wordNum = 0;
            foreach (int num in wordProbDictionary.wordProb.Keys)
            {
                wordNum = num;
                int prob = (int)(wordProbDictionary.wordProb[num] * 100);
                if (prob > randomNum)
                {
                    break;
                }
                randomNum -= prob;
            }

            return wordNum;
        }

        /// <summary>
        /// Progress per word count is one character per challenge level: '0' not drawn, '1' drawn,
        /// '2' completed. Unplayed levels are drawn first, then drawn but unfinished ones; when all
        /// are '2' the string restarts as all '0' and any index may be drawn. The chosen index is
        /// marked '1' and saved.
        /// </summary>
        public static void RandomChallengeLevel()
        {
            wordNum = GetWordNum(GetChapterNum(GameState.currentWorld, GameState.currentSubWorld));
            string letterMessage = CPlayerPrefs.GetString("Letter_" + wordNum);
            // No saved progress yet, so the string starts with one '0' per challenge level.
            if (letterMessage.Equals(string.Empty))
            {
                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < challengeLevels[wordNum - 1]; i++)
                {
                    stringBuilder.Append('0');
                }
                letterMessage = stringBuilder.ToString();
            }

            List<int> indexZeroList = new List<int>();
            List<int> indexOneList = new List<int>();
            List<int> indexTwoList = new List<int>();
            for (int i = 0; i < letterMessage.Length; i++)
            {
                switch (letterMessage[i])
                {
                    case '1':
                        indexOneList.Add(i);
                        break;
                    case '2':
                        indexTwoList.Add(i);
                        break;
                    default:
                        indexZeroList.Add(i);
                        break;
                }
            }

            List<int> indexList = null;

            if (indexZeroList.Count > 0)
            {
                indexList = indexZeroList;
            }
            else if (indexOneList.Count > 0)
            {
                indexList = indexOneList;
            }
            else
            {
                // Every level completed: a new round starts, and because indexList stays null the
                // index is drawn from the whole range.
                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < challengeLevels[wordNum - 1]; i++)
                {
                    stringBuilder.Append('0');
                }
                letterMessage = stringBuilder.ToString();
            }

            // Random.Range with int bounds excludes the maximum, so the index stays inside the
            // string.
            index = indexList != null ? indexList[UnityEngine.Random.Range(0, indexList.Count)] : UnityEngine.Random.Range(0, challengeLevels[wordNum - 1]);

            // Replaces just the character at index, so "0200" with index 2 becomes "0210".
            CPlayerPrefs.SetString("Letter_" + wordNum, letterMessage = letterMessage.Remove(index, 1).Insert(index, "1"));
        }

        /// <summary>
        /// Extra steps by word count; 0, the value left after ChallengeLevelOver, falls to the
        /// default of 1.
        /// </summary>
        public static int GetMoreStepNum()
        {
            switch (wordNum)
            {
                case 3:
                case 4:
                    return 1;
                case 5:
                case 6:
                    return 3;
                case 7:
                    return 5;
                default:
                    return 1;
            }
        }

        public static GameLevel LoadChallenge()
        {
            string letterMessage = CPlayerPrefs.GetString("Letter_" + wordNum);
            Debug.LogFormat("Utils.LoadChallenge letterMessage = {0}.", letterMessage);
            Debug.LogFormat("Utils.LoadChallenge. wordNum = {0}, index = {1}.", wordNum, index);
            return Resources.Load<GameLevel>("ChallengeLevel/letter_" + wordNum + "/Index_" + index);
        }

        /// <summary>
        /// Only a success writes '2'; after a failure the level stays '1' and can be drawn again
        /// once no '0' remains. Both outcomes clear wordNum and index.
        /// </summary>
        public static void ChallengeLevelOver(bool isSuccess)
        {
            if (isSuccess)
            {
                string letterMessage = CPlayerPrefs.GetString("Letter_" + wordNum);
                if (letterMessage.Equals(string.Empty))
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    for (int i = 0; i < challengeLevels[wordNum - 1]; i++)
                    {
                        stringBuilder.Append('0');
                    }
                    letterMessage = stringBuilder.ToString();
                }
                CPlayerPrefs.SetString("Letter_" + wordNum, letterMessage = letterMessage.Remove(index, 1).Insert(index, "2"));
                Debug.LogFormat("Utils.ChallengeLevleCompleted letterMessage = {0}.", letterMessage);
            }
            wordNum = 0;
            index = 0;
        }

        #endregion
        #region 标题

        public static LevelName LoadLevelName()
        {
            return Resources.Load<LevelName>("LevelName");
        }

        /// <summary>
        /// The sprite covers the whole texture with its pivot at the bottom-left corner; the
        /// texture must exist, since its width is read directly.
        /// </summary>
        public static Sprite GetLetterSprite(int worldIndex)
        {
            Texture2D texture = Resources.Load<Texture2D>("Texture/background/Game/Letter/letter_bg_world_" + worldIndex);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        #endregion
    }
}
