/*
 * Serializable holder, filled in the Inspector on GameManager, for the level-request dialog and
 * its text; showDialog opens it with a message.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LoadLevel{

	public GameObject levelRequestDialog;
	public Text levelText;
	//String parameter with default value
	public void showDialog(string requestText = "Do you want to go to the next level")
	{
        levelRequestDialog.SetActive(true);
		levelText.text = requestText;


	}	


}
