using UnityEngine;

public class FixIssues : MonoBehaviour
{

    void Start()
    {
        FixIssue011();
    }

    // Issue 11 - Menu blank when first download [1.36][Can't replicate]
    void FixIssue011()
    {
        // A missing key reads as 0, so this repair runs once per install; the flag set below marks
        // it done whether or not anything matched.
        bool isVersionFixed = PlayerPrefs.GetInt("issue_011_fixed") == 1;

        if (!isVersionFixed)
        {
            
            int[] issueWorlds = new int[] { 0, 0 };
            int[] issueSubWorlds = new int[] { 2,2 };
            int[] issueLevels = new int[] { 9, 15 };

            // We are looking for a matching of world_sub_world_level passed on the update (1.37)
            for (int i = 0; i < issueWorlds.Length; i++)
            {
                // The three arrays are read by the same index, so only world 0, sub-world 2 at
                // level 9 or level 15 loses its saved level progress.
                if (Prefs.unlockedWorld == issueWorlds[i] && Prefs.unlockedSubWorld == issueSubWorlds[i] && Prefs.unlockedLevel == issueLevels[i])
                {
                    PlayerPrefs.DeleteKey("level_progress");
                }
            }

            PlayerPrefs.SetInt("issue_011_fixed", 1);
        }
    }
}
