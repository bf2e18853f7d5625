using UnityEngine;

[System.Serializable]
public class GameLevel : ScriptableObject {
	public string word;        // Letters displayed for the current level
	public string answers;     // Words players can make
	public string validWords;  // Words the player may make
	public string pictionaryWords;

	public int extraSteps;
	public AnswerRewardType rewardType;

	public bool rewardReceived;
}
