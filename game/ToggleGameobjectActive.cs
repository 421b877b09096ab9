/*
 * Gives UI buttons one-argument methods that show or hide screens, with or without GUIAnimFREE
 * slides. toggleActive, toggleMoveIn and toggleMoveOut also push or pop ScreenTracker's screen
 * stack; the simple methods and MoveOutToggle change only the object itself. Activity is judged by
 * activeInHierarchy throughout.
 */
using UnityEngine;

public class ToggleGameobjectActive : MonoBehaviour
{
    public static ToggleGameobjectActive sceneTransition;

    /// <summary>
    /// Destroys the component of any earlier instance and takes over sceneTransition.
    /// </summary>
    public void Awake()
    {
        if(sceneTransition != null)
            Destroy(sceneTransition);
        sceneTransition = this;
    }

    /// <summary>
    /// An inactive screen is pushed on the stack; an active one triggers a back step, which hides
    /// the top screen whatever newScreen is.
    /// </summary>
    public void toggleActive(GameObject newScreen)
    {

        if(newScreen.activeInHierarchy == false)
        {
            Debug.Log("ascent path");

            ScreenTracker.screenTracker.ascendDepth(newScreen);
        }

        else
        {
            ScreenTracker.screenTracker.descendDepth();
        }
    }

    public void simpleDisable(GameObject newScreen)
    {
        newScreen.SetActive(false);
    }

    /// <summary>
    /// descendDepth runs in both branches, so the stack steps back even when the object is being
    /// shown.
    /// </summary>
    public void toggleMoveOut(GameObject gameobject)
    {
        if (gameobject.activeInHierarchy == false)
        {
            gameobject.SetActive(true);
            gameobject.GetComponent<GUIAnimFREE>().MoveIn();
        }

        else
        {
            gameobject.GetComponent<GUIAnimFREE>().MoveOut();
        }
        ScreenTracker.screenTracker.descendDepth();
    }

    /// <summary>
    /// The move-in plays whether or not the object was already active, and it is pushed each time,
    /// so two calls push it twice.
    /// </summary>
    public void toggleMoveIn(GameObject gameobject)
    {
        if (gameobject.activeInHierarchy == false)
        {
            gameobject.SetActive(true);
            gameobject.GetComponent<GUIAnimFREE>().MoveIn();
        }

        else
        {
            gameobject.GetComponent<GUIAnimFREE>().MoveIn();
        }
        ScreenTracker.screenTracker.ascendDepth(gameobject);
    }

    /// <summary>
    /// Shows with a move-in but hides at once without a slide; the object must carry a GUIAnimFREE
    /// component.
    /// </summary>
    public void simpleToggleActive(GameObject gameobject)
    {
        if (gameobject.activeInHierarchy == false)
        {
            gameobject.SetActive(true);
            gameobject.GetComponent<GUIAnimFREE>().MoveIn();
        }
        else
        {
            gameobject.SetActive(false);
        }
    }

    public void simpleToggleMoveOut(GameObject gameobject)
    {
        if (gameobject.activeInHierarchy == false)
        {
            gameobject.SetActive(true);
            gameobject.GetComponent<GUIAnimFREE>().MoveIn();
        }
        else
        {
            gameobject.GetComponent<GUIAnimFREE>().MoveOut();
        }   
    }

    /// <summary>
    /// Activating does not animate; the move-in plays only on an object that is already active.
    /// </summary>
    public void simpleToggleMoveIn(GameObject gameobject)
    {
        if (gameobject.activeInHierarchy == false)
        {
            gameobject.SetActive(true);
        }
        else
        {
            gameobject.GetComponent<GUIAnimFREE>().MoveIn();
        }
    }

    /// <summary>
    /// Hides through GUIAnimSystemFREE.MoveOut with its second argument true when that system
    /// exists, otherwise deactivates at once.
    /// </summary>
    public void MoveOutToggle( GameObject _gameobject )
    {
        if ( _gameobject.activeInHierarchy == false )
        {
            _gameobject.SetActive(true);
        }
        else
        {

            if ( GUIAnimSystemFREE.Instance != null )
            {
                GUIAnimSystemFREE.Instance.MoveOut(_gameobject.transform,true);
            }
            else
            {
                // else auto disable
                _gameobject.SetActive(false);
            }

        }
    }
}
