/*
 * Inspector-editable list pairing each word with two sprites, wordSpriteL and wordSpriteS.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalPictionaryInfo : MonoBehaviour
{
	[System.Serializable]
	public class PictionaryLocalInfo
	{
		public  string word;
		public  Sprite wordSpriteL;
		public  Sprite wordSpriteS;
	}
	public List<LocalPictionaryInfo.PictionaryLocalInfo> wordsList;
}
