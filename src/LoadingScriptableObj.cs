/*
 * Asset holding loading-flow flags; LoadingBarController treats isFromIconLoading 2 as an entry
 * already handled.
 */
using UnityEngine;

public class LoadingScriptableObj : ScriptableObject
{
	public int isFromIconLoading ;
	public bool isLoadingAnimEnd = false;
	private void OnEnable()
	{

	}

	private void OnDisable()
	{

	}

	private void OnDestroy()
	{

	}
}
