/*
 * Blinks UI images by toggling their enabled flags on a fixed interval while the object is active.
 * OnEnable optionally gathers the Image components on this same GameObject, switches every image
 * on so they blink in step, then starts the toggling coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class BlinkImages : MonoBehaviour
{
    public Image[] imagesRenderers;
    public bool getAllUiImages = true;
    [Range(0, 2)]
    public float blinkRate = 0.5f;

    void OnEnable()
    {
        if(getAllUiImages)
        {
            imagesRenderers = GetComponents<Image>();
        }
        //Make sure their component are enabled.
        for(int i = 0; i < imagesRenderers.Length;i++)
        {
            if(!imagesRenderers[i].enabled)
            {
                imagesRenderers[i].enabled = true;
            }
        }
        StartCoroutine(blinkSprites()); 
    }

    IEnumerator blinkSprites()
    {
        while(true)
        {
            // Ends the loop once the object leaves the active hierarchy or the first image has
            // been destroyed.
            if(!this.gameObject.activeInHierarchy || imagesRenderers[0] == null)
                yield break;
            
            for(int i = 0; i < imagesRenderers.Length;i++)
            {
                if(imagesRenderers[i].enabled)
                {
                    imagesRenderers[i].enabled = false;
                }
                else if(!imagesRenderers[i].enabled)
                {
                    imagesRenderers[i].enabled = true;
                }
            }
            // One full on-off cycle takes two intervals, e.g. 1 second at the default 0.5.
            yield return new WaitForSeconds(blinkRate);
        }
    }
}
