/*
 * Holds level sub-names for seven worlds in serialized lists, and returns the name stored at a
 * given world and sub-world index.
 */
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

	private List<List<string>> worlds  = new List<List<string>>();

	private void FillWorlds()
	{
		worlds.Clear ();
		worlds.Add (World_0);
		worlds.Add (World_1);
		worlds.Add (World_2);
		worlds.Add (World_3);
		worlds.Add (World_4);
		worlds.Add (World_5);
		worlds.Add (World_6);
	}

	public string GetLevelSubName (int worldIndex , int subWorld)
	{
		// The lookup list is cleared and rebuilt on every call.
		FillWorlds ();
		// Both indices are zero-based; a world outside 0 to 6 or a sub-world past the end of its
		// list throws.
		return worlds [worldIndex] [subWorld];
	}
}
