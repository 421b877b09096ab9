using UnityEngine;

public class SplashScript : MonoBehaviour {

	/**
	 * The idea for the SplashScript is to protect all the set up that is being done in the gameManager
	 * by delaying the load of the start page.
	 */

	// Use this for initialization
	void Start () {
		// Loads the start scene by name, the same name StartUIManager uses by default.
		GameManager.gameManager.loadLevel("StartScenes");
	}
	
	// Update is called once per frame
	void Update () {
		 
	}
}
