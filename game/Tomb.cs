/*
 * Shows one of five overlay objects for activeDuration seconds when food of that type is
 * delivered, kept as a single instance. All five overlays start hidden, and animate does nothing
 * until isEnabled is set to true. Each type has its own coroutine that turns its overlay on,
 * waits, and turns it off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tomb : MonoBehaviour
{
    public static Tomb instance;
    public GameObject pOverlay, cOverlay, vOverlay, mOverlay, fOverlay;
    public float activeDuration;
    
    /// <summary>
    /// Defaults to false, so deliveries from Player.PutAwayFood show no overlay until it is set.
    /// </summary>
    public bool isEnabled = false;
    void Awake()
    {
       if(instance != null) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        pOverlay.SetActive(false);
        cOverlay.SetActive(false);
        vOverlay.SetActive(false);
        mOverlay.SetActive(false);
        fOverlay.SetActive(false);
    }

    /// <summary>
    /// Any type outside the five cases is ignored.
    /// </summary>
    public void animate(NutrionType type) {
        if(!isEnabled){
            return;
        }
        switch(type) {
            case NutrionType.Protein:
            StartCoroutine(showProtein());
            break;
            case NutrionType.Carbs:
            StartCoroutine(showCarbs());
            break;
            case NutrionType.Vitamins:
            StartCoroutine(showVitamins());
            break;
            case NutrionType.Minerals:
            StartCoroutine(showMinerals());
            break;
            case NutrionType.Fats:
            StartCoroutine(showFats());
            break;
            default:
            break;
        }
    }

    IEnumerator showProtein(){
        pOverlay.SetActive(true);
        // A second call for the same type starts another coroutine; whichever finishes first hides
        // the shared overlay.
        yield return new WaitForSeconds(activeDuration);
       
        pOverlay.SetActive(false);
    }
    IEnumerator showCarbs(){
        cOverlay.SetActive(true);
        yield return new WaitForSeconds(activeDuration);
       
        cOverlay.SetActive(false);
    }
    IEnumerator showVitamins(){
        vOverlay.SetActive(true);
        yield return new WaitForSeconds(activeDuration);
       
        vOverlay.SetActive(false);
    }
    IEnumerator showMinerals(){
        mOverlay.SetActive(true);
        yield return new WaitForSeconds(activeDuration);
       
        mOverlay.SetActive(false);
    }
    IEnumerator showFats(){
        fOverlay.SetActive(true);
        yield return new WaitForSeconds(activeDuration);
       
        fOverlay.SetActive(false);
    }
}
