/*
 * Exposes the static Show method that UIManager.showPauseScreen calls.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour
{

    public static void Show()
    {
       
    }
}
