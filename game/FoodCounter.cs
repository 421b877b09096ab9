/*
 * Shows the remaining count for each of five nutrient types by writing numbers into a Text child
 * called "Counter" under each assigned object; InGameScreen pushes the values every physics step.
 * A coroutine can pulse an object's scale up to 1.5 and back, using the ScaleXY and
 * objectToAnimate fields shared between calls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FoodCounter : MonoBehaviour
{
    public GameObject proteins;
    public GameObject carbs;
    public GameObject vitamins;
    public GameObject minerals;
    public GameObject fats;
    Text pCounter, cCounter, vCounter, mCounter, fCounter;
    GameObject objectToAnimate;
    public float animateSpeed = 0.5f;
    /// <summary>
    /// Current pulse scale; it is not reset between runs, so a run starts from where the last one
    /// stopped.
    /// </summary>
    float ScaleXY = 1;
    void Start()
    {
        pCounter = this.getCounterUi(proteins);
        cCounter = this.getCounterUi(carbs);
        vCounter = this.getCounterUi(vitamins);
        mCounter = this.getCounterUi(minerals);
        fCounter = this.getCounterUi(fats);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private Text getCounterUi(GameObject obj) {
        // Each of the five objects must have a direct child named "Counter" with a Text component.
        return obj.transform.Find("Counter").GetComponent<Text>();
    }
    public void updateProteins(int val) {
        pCounter.text = val.ToString();
    }

    public void updateCarbs(int val) { 
        cCounter.text = val.ToString();
    }

    public void updateVitamins(int val) {
        vCounter.text = val.ToString();
    }

    public void updateMinerals(int val) {
        mCounter.text = val.ToString();
    }

    public void updateFats(int val) {
        fCounter.text = val.ToString();
    }

    private void animateUpdate(GameObject obj) {
        objectToAnimate = obj;
        StartCoroutine(AnimateUI());
    }

     IEnumerator AnimateUI()
    {
        Vector3 StartingScale = objectToAnimate.transform.localScale;
        // With animateSpeed 0.5, rising from 1 to 1.5 takes about one second, and falling back
        // takes another.
        while (ScaleXY < 1.5f)
        {
            ScaleXY += animateSpeed * Time.deltaTime;
            objectToAnimate.transform.localScale = Vector3.one * ScaleXY;
            yield return new WaitForEndOfFrame();
        }
        while (ScaleXY > 1)
        {
            ScaleXY -= animateSpeed * Time.deltaTime;
            objectToAnimate.transform.localScale = Vector3.one * ScaleXY;
            yield return new WaitForEndOfFrame();
        }
        // Restores the scale captured at the start, not the final ScaleXY.
        objectToAnimate.transform.localScale = StartingScale;
    }
}
