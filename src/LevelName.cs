using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelName : ScriptableObject {
	public List<string> World_0;
	public List<string> World_1;
	public List<string> World_2;
	public List<string> World_3;
	public List<string> World_4;
	public List<string> World_5;
	public List<string> World_6;

	private List<List<string>> wordList  = new List<List<string>>();

	private void DoJob()
	{
		// Rebuilt on every call so current list contents are used. Clearing first keeps exactly
		// seven entries.
		wordList.Clear ();
		wordList.Add (World_0);
		wordList.Add (World_1);
		wordList.Add (World_2);
		wordList.Add (World_3);
		wordList.Add (World_4);
		wordList.Add (World_5);
		wordList.Add (World_6);
	}

	public string GetLevelSubName (int worldIndex , int subWorld)
	{
		DoJob ();
		// worldIndex must be 0–6 and subWorld within that world's list, or indexing throws.
		List<string> temp = wordList [worldIndex];
		string str = temp [subWorld];
		return str;
	}
}
