/*
 * At Start, logs the object's name and the chosen orientation. Only when setOritentation is ticked
 * does it force the screen to portrait or landscape.
 */
using UnityEngine;

public class SetOritentation : MonoBehaviour {

	public bool setOritentation;
	
	public OritentationChoice oritentationChoice = OritentationChoice.portrait;

public enum OritentationChoice
  {
    landscape,
    portrait
  }
	// Use this for initialization
	void Start () {
		Debug.Log("Orientation gameobject name is " + gameObject.name + " orientation is " + oritentationChoice.ToString());
		if(setOritentation){
			if(oritentationChoice == OritentationChoice.portrait){
				UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
			}else if(oritentationChoice == OritentationChoice.landscape){
				// Landscape maps to LandscapeLeft alone, so the screen is held on that one side.
				UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
