/*
 * Loads the scene at build index indexToLoad each time this component becomes enabled, replacing
 * the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScreenEnabled : MonoBehaviour
{
    public int indexToLoad = 2;
    public string sceneName = string.Empty;

    private void OnEnable()
    {

        SceneManager.LoadScene(indexToLoad);
    }

}
