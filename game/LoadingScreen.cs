/*
 * Serializable pair of the loading dialog and its fill image, which GameManager.loadLevelAsync
 * shows and fills with load progress.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LoadingScreen{
	public GameObject loadingDialog;
	public Image loadingBar;

}
