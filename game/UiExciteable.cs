/*
 * Sets "excite" and "unexcite" Animator triggers on request, firing "excite" automatically on
 * every enable while exciteOnEnable is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Animator))]
public class UiExciteable : MonoBehaviour
{
    public bool exciteOnEnable = true;

    void OnEnable()
    {
        if(exciteOnEnable)
            excite();
    }

    public void excite()
    {
        this.GetComponent<Animator>().SetTrigger("excite");
    }

    public void unExcite()
    {
        this.GetComponent<Animator>().SetTrigger("unexcite");
    }
}
