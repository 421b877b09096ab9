/*
 * Keeps a stack of menu screens so Escape, or UI calls, can step back one screen at a time.
 * screenObjects lists the screens from first to current and screenDepth counts them; ascendDepth
 * pushes and shows a screen, descendDepth hides the top and shows the one below, and
 * descendToLastStartScreen drops back to the first. At depth 1 a back step opens the quit dialog,
 * and the next one closes it and restores depth 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// a class to keep track of the  screen depth as the user progress into different screens in the app
/// </summary>
public class ScreenTracker : MonoBehaviour
{
    public static ScreenTracker screenTracker;
    public GameObject firstScreenObject;
    public GameObject currentScreenObject;
    public List<GameObject> screenObjects;
    public GameObject quitGameDialog;
    private GameObject disableScreen;
    public int screenDepth = 1;

    /// <summary>
    /// Later code treats index 0 as the first screen, so the serialized list should be empty here,
    /// since firstScreenObject is appended at its end.
    /// </summary>
    private void Awake()
    {
        if (screenTracker != null)
            Destroy(screenTracker);
        screenTracker = this;
        currentScreenObject = firstScreenObject;
        screenObjects.Add(currentScreenObject);
        screenDepth = 1;
    }
    /// <summary>
    /// While the quit dialog is open, a call only closes it, which resets depth to 1, and newScene
    /// is not pushed.
    /// </summary>
    public void ascendDepth(GameObject newScene)
    {
        Debug.Log("ascebnd depth");
        if (quitGameDialog.activeInHierarchy)
        {
            closeQuitDialog();
            Debug.Log("close dialog");
            return;
        }
        Debug.Log("new scene is " + newScene.name);
        currentScreenObject = newScene;
        screenObjects.Add(newScene);
        currentScreenObject.SetActive(true);
        screenDepth++;
    }
    /// <summary>
    /// At depth 1 or below nothing changes.
    /// </summary>
    public void descendToLastStartScreen(GameObject newScene)
    {
        Debug.Log("ascebnd to Top");
        if (screenDepth > 1)
        {
            // Walks back from the top, so every screen above the first is hidden and removed.
            for (int i = screenObjects.Count - 1; i >= 1; i--)
            {
                screenObjects[i].SetActive(false);
                screenObjects.RemoveAt(i);
            }

            screenDepth = 1;
            currentScreenObject = screenObjects[0];
            Debug.Log("number of screen objects is now " + screenObjects.Count);
            return;
        }
    }

    public void descendDepth()
    {

        if (screenDepth > 1)
        {
            // With the animation system present the top screen slides out and is deactivated 0.1 s
            // later through disable; otherwise it is hidden at once.
            if(GUIAnimSystemFREE.Instance != null)
            {
                GUIAnimSystemFREE.Instance.MoveOut(currentScreenObject.transform);
                disableScreen = currentScreenObject;
                Invoke(nameof(disable), 0.1f);

            }
            else
            {
                currentScreenObject.SetActive(false);
            }
        
            Debug.Log("number of screen objects is " + screenObjects.Count);
            // Pops the top entry and reactivates the new top; depth 3 with three entries becomes
            // depth 2 showing entry 1.
            screenObjects.RemoveAt(screenObjects.Count - 1);
            Debug.Log("number of screen objects is now " + screenObjects.Count);
            currentScreenObject = screenObjects[screenObjects.Count - 1];
            currentScreenObject.SetActive(true);

            screenDepth -= 1;
            return;
        }
        else
        {
            // Depth 1 drops to 0 and opens the quit dialog; at 0 a further call closes it through
            // closeQuitDialog.
            if (screenDepth > 0)
                screenDepth -= 1;
            if (screenDepth <= 0)
            {
                if (!quitGameDialog.activeInHierarchy)
                    quitGameDialog.SetActive(true);
                else
                    closeQuitDialog();
            }

        }



    }

    /// <summary>
    /// Deactivates the screen saved in disableScreen by descendDepth, once its slide-out has had
    /// 0.1 s.
    /// </summary>
    public void disable()
    {
        disableScreen.SetActive(false);
    }

    /// <summary>
    /// Resetting depth to 1 undoes the drop to 0 made when the dialog opened.
    /// </summary>
    public void closeQuitDialog()
    {

        quitGameDialog.SetActive(false);
        screenDepth = 1;
        Debug.Log("quit dialog is on");
    }

    private void Update()
    {
        // On Android the back button also arrives as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            descendDepth();
        }




    }
}
