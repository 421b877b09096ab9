/*
 * Heads-up display during play, kept as a single instance. Each physics step copies the time left
 * and the five remaining food counts from GumManManager into the timer text and FoodCounter. Show
 * and ShowLevel both slide a banner in and start a coroutine that waits startUpTime, slides the
 * level text out and calls GumManManager.Begin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameScreen : MonoBehaviour
{
    public static InGameScreen instance = null;

    public GUIAnimFREE topBar, levelText;
    public float startUpTime;
    public Text Timer;
    public FoodCounter foodCounter;
    public Text level;

    void Awake()
    {
        if(instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;


    }


    /// <summary>
    /// Values are read every step, so GumManManager.instance must exist while this object is
    /// active.
    /// </summary>
    void FixedUpdate()
    {
        this.Timer.text = GumManManager.instance.timeLeft.ToString()+"s";

        foodCounter.updateProteins(GumManManager.instance.proteinLeft);
        foodCounter.updateCarbs(GumManManager.instance.carbsLeft);
        foodCounter.updateVitamins(GumManManager.instance.vitaminsLeft);
        foodCounter.updateMinerals(GumManManager.instance.mineralsLeft);
        foodCounter.updateFats(GumManManager.instance.fatsLeft);
    }

    public void Show()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        topBar.MoveIn();
       
        StartCoroutine(startGame());
    }

    public void ShowLevel() {
        // e.g. currentLevel 2 gives "Level 2".
        level.text = "Level "+GumManManager.instance.currentLevel;
        Debug.Log("Show Level");
        levelText.MoveIn();
        StartCoroutine(startGame());
    }
    IEnumerator startGame()
    {

        // Begin runs only after this delay, e.g. startUpTime 2 leaves the banner up for two
        // seconds.
        yield return new WaitForSeconds(startUpTime);
        levelText.MoveOut();
        GumManManager.instance.Begin();
    }
}
