/*
 * Keeps a shared combo multiplier: each addCombo call raises it and restarts a countdown, which a
 * coroutine started in Start ticks down every 0.02 seconds, zeroing the multiplier once it runs
 * out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComboManager : MonoBehaviour {

	public static ComboManager comboManager;

	// Use this for initialization
	void Awake () {
		if (comboManager == null) {
			comboManager = this;
		} else {
			// Destroy(this) removes only this component, not its GameObject.
			Destroy (this);
		}
	}

	public int currentMultiplier;
	public float comboTimeOut = 1.0f;
	public float resetCounter;



	void Start(){
		StartCoroutine (trackCombo());
	}

	IEnumerator trackCombo(){


		float updateTime = 0.02f;
		resetCounter = comboTimeOut;
		while(true){


			if(resetCounter>0){
				resetCounter -= updateTime;
			}else if(resetCounter <=0){
				resetCounter = 0;
				currentMultiplier = 0;
			}

			yield return new WaitForSeconds (updateTime);
		}
	}

	public int GetMultiplier(){
		return currentMultiplier;
	}


	public void addCombo(){
		currentMultiplier++;
		resetCounter = comboTimeOut;

	}
}
