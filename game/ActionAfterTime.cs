/*
 * Runs a configurable set of delayed one-shot actions when the object starts. The actions can
 * activate another object, load a scene with a progress display, restart an audio source, despawn
 * an object to LeanPool, or instantiate a random drop. Each action is a serializable Act subclass
 * with its own enabled flag and wait. ActionAfterTime.Start launches every enabled one as a
 * separate coroutine on itself, so their waits run side by side, each counted from Start rather
 * than from the end of the previous action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class Act
{
    public bool enabled;
    /// <summary>
    /// Subclasses override this coroutine; the base version ends at once and does nothing.
    /// </summary>
    public virtual IEnumerator act()
    {
        yield break;
    }
}

[System.Serializable]
public class ActivateOther : Act
{
    public float waitTimeBefore;
    public GameObject other;

    public override IEnumerator act()
    {
        yield return new WaitForSeconds(waitTimeBefore);
        if(other != null)
            other.SetActive(true);
        else
            Debug.Log("Please Assign Other");
        yield break;
    }
}

[System.Serializable]
public class LoadSceneAsync : Act
{
    public float waitTimeBefore;
    public string sceneName;
    public Image loadingBar;
    public Text progressText;

    public override IEnumerator act()
    {
        yield return new WaitForSeconds(waitTimeBefore);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        // progress runs from 0 to 1, so 0.5 shows "50%" and a half-filled bar; the text and bar
        // are refreshed once per frame until the load finishes.
        while(!async.isDone)
        {
            if(progressText != null)
                progressText.text = (async.progress * 100) + "%";
            if(loadingBar != null)
                loadingBar.fillAmount = async.progress;
            yield return null;
        }
        yield return null;
    }
}

[System.Serializable]
public class PlayAudioSource : Act
{
    public float waitTimeBefore;
    public AudioSource audio;

    public override IEnumerator act()
    {
        yield return new WaitForSeconds(waitTimeBefore);
        // Stopping first makes the clip restart from its beginning even if it is already playing.
        audio.Stop();
        audio.Play();
        yield break;
    }
}

[System.Serializable]
public class LeanDespawnSelf : Act
{
    public GameObject self;
    public float waitTimeBefore;

    public override IEnumerator act()
    {
        yield return new WaitForSeconds(waitTimeBefore);
        if(self != null)
            LeanPool.Despawn(self);
        else
            Debug.Log("Please Assign Self");
        yield break;
    }
}
[System.Serializable]
public class LeanSpawnDropObject : Act
{
    public Transform putAt;
    public GameObject[] objectsToDrop;
    public float waitTimeBefore;

    public override IEnumerator act()
    {
        yield return new WaitForSeconds(waitTimeBefore);

        if(objectsToDrop != null && objectsToDrop.Length > 0)
        {
            // Integer Random.Range excludes its upper bound, so with three objects the index is 0,
            // 1 or 2; the copy keeps its prefab position when putAt is unset.
            GameObject dropObj = UnityEngine.Object.Instantiate(objectsToDrop[UnityEngine.Random.Range(0,objectsToDrop.Length)]);
            
            if(putAt != null)
                dropObj.transform.position = putAt.position;
        }
        else
            Debug.Log("Please Assign an object to drop");
    }
}

public class ActionAfterTime : MonoBehaviour
{
    public ActivateOther activateOther;
    public LoadSceneAsync loadSceneAsync;
    public PlayAudioSource playAudio;
    public LeanDespawnSelf leanDespawnSelf;
    public LeanSpawnDropObject leanSpawnDropObject;

    private List<Act> actions;
    // Start is called before the first frame update
    void Start()
    {
        actions = new List<Act>();
        actions.Add(activateOther);
        actions.Add(loadSceneAsync);
        actions.Add(playAudio);
        actions.Add(leanDespawnSelf);
        actions.Add(leanSpawnDropObject);

        for(int i = 0; i< actions.Count; i++)
        {
            // Disabled actions are skipped; all enabled ones start in the same frame, in list
            // order.
            if(actions[i].enabled)
                StartCoroutine(actions[i].act());
        }
    }
}
