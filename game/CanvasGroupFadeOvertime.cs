/*
 * Fades a CanvasGroup out from Start by lowering its alpha every 0.02 seconds.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupFadeOvertime : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    public float fadeOutRate = 1;
    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = this.GetComponent<CanvasGroup>();
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        float updateRate = 0.02f;
        while(true)
        {
            if(canvasGroup.alpha > 0)
            {
                // fadeOutRate is alpha per second: at 1 each step removes 0.02, so full alpha
                // reaches zero in about 50 steps, roughly one second.
                canvasGroup.alpha -= fadeOutRate * updateRate;
            }
            yield return new WaitForSeconds(updateRate);
        }
    }
}
