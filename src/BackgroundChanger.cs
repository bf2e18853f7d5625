/*
 * Picks the background sprite for the current level. levelIndexes holds ascending starting levels,
 * and each entry selects the sprite at the same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundChanger : MonoBehaviour
{
    public Image image;
    public Sprite[] sprites;
    public int[] levelIndexes;

    void Start()
    {
        int level = LevelController.GetCurrentLevel();

        image.sprite = sprites[GetLevelIndex(level)];
    }

    int GetLevelIndex(int level)
    {
        // Scans from the end for the last start not above the level. With {1, 10, 20}, level 15
        // gives 1; a level below every start gives 0.
        for (int i = levelIndexes.Length - 1; i >= 0; i--)
        {
            if (level >= levelIndexes[i])
            {
                return i;
            }
        }

        return 0;
    }
}
