/*
 * Keeps one leaderboard panel reachable through a static instance and lets the panel hide itself
 * by deactivating its object.
 */
using UnityEngine;

public class LeaderboardScreen : MonoBehaviour
{
    public static LeaderboardScreen instance = null;
    void Awake()
    {
        if (instance != null)
        {
            // A later copy removes its own object, so instance keeps pointing at the first one.
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }

    /// <summary>
    /// Hides this panel without telling UIManager.
    /// </summary>
    public void HideLeaderboard()
    {
        gameObject.SetActive(false);
    }
}
