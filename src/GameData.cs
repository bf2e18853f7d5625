// Game datas

using UnityEngine;

public class GameData : QSingleton<GameData>
{
	public LoadingScriptableObj mLoadingDataObj = null;
	public bool isInGuide = false;
	public bool isGuideAndCanShowLine = false;
	public bool isGuideSelectRigthLineWord = true;
	public bool isHomeMenuIsPopUp = false;
	public bool isHasOtherLikeDialogUI = false;
	
	private GameData (){}
	
	public override void OnSingletonInit()
	{
		// Creates the loading data object when the singleton first initialises. HideAndDontSave
		// keeps it hidden and out of saved scenes, and the extra flags also exclude it from
		// builds.
		mLoadingDataObj = ScriptableObject.CreateInstance<LoadingScriptableObj>();
		mLoadingDataObj.hideFlags = HideFlags.DontSaveInEditor | HideFlags.HideAndDontSave | HideFlags.DontSaveInBuild;
	}
	
}
