/*
 * Handles the start menu buttons. It loads scenes by build index or by name through the shared
 * GameManager.gameManager, toggles objects, opens the Ananse family screens and sets which level
 * buttons can be pressed. The lock flags and level counts are read from GameManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

using Newtonsoft.Json.Linq;

public class StartUIManager : MonoBehaviour {

	public GameObject ananseFamilyMain;
	public GameObject ananseLockedFamilyScreens;

	public List<Button> levelButtons;
	public string startScene="StartScenes";

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadScene(int levelIndex){
		SceneManager.LoadScene(levelIndex);
	}

	public void returnHome(){
		GameManager.gameManager.loadLevel(startScene);
	}

	public void toggleGameObject(GameObject gameobject){
		if(!gameobject.activeInHierarchy){
			gameobject.SetActive(true);
		}else{
			gameobject.SetActive(false);
		}
	}

	public void toggleContentLockedScreen(){
		toggleGameObject(GameManager.gameManager.contentLockedScreen);
	}

	public void nextAnanseFamilyScreen(GameObject nextScreen){
		// Both branches show ananseLockedFamilyScreens. Only when Ananse is unlocked does
		// nextScreen also move in.
		if(GameManager.gameManager.ananseLocked){
			ananseLockedFamilyScreens.SetActive(true);
		}else{
			ananseLockedFamilyScreens.SetActive(true);
			ToggleGameobjectActive.sceneTransition.simpleToggleMoveIn(nextScreen);
		}
	}

	public void closeAnanseFamilyScreen(){
		ToggleGameobjectActive.sceneTransition.simpleToggleActive(ananseLockedFamilyScreens);
		ToggleGameobjectActive.sceneTransition.simpleToggleActive(ananseFamilyMain);
	}

	public void checkUnlockedLevels(){
		Debug.Log("checkUnlockedLevels");
		// Runs first so the lock flags and counts read below are current.
		GameManager.gameManager.setUnlockLevels();
		if(GameManager.gameManager.levelsLocked == true){
			for(int i = 0; i < levelButtons.Count; i++){
				levelButtons[i].interactable = true;
			}
			// With 10 buttons and a threshold of 3, buttons 0 to 2 stay enabled and buttons 3 to 9
			// are disabled.
			for(int i = GameManager.gameManager.NUM_FREE_LEVELS_THRESHOLD; i < levelButtons.Count; i++){
				levelButtons[i].interactable = false;
			}
		}else{
			for(int i = 0; i < levelButtons.Count; i++){
				levelButtons[i].interactable = true;
			}
		}

		// Runs after either branch, so it can only disable buttons. With a count of 5, buttons 5
		// to 9 end up disabled even when levels are unlocked.
		for(int i = GameManager.gameManager.NUM_COMPREHENSION_UNLOCKED_LEVELS; i < levelButtons.Count; i++){
			levelButtons[i].interactable = false;
		}
	}
}

[Serializable]
public class Token {
	public string Id;
	public string Token1;
	public bool isUsed;
}
