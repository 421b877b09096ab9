using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Timer : ManagerMonoBehaviour
{
    public Text timer;
    private Coroutine timerRoutine;

    public float startTime = 60.0f;
    public float time = 60.0f;

    // Start is called before the first frame update
    void Start()
    {
        initManager(this);
    }

    public override void startManager()
    {
        time = startTime;
        timerRoutine = StartCoroutine(startCountdown());
    }

    public override void stopManager()
    {
        if (timerRoutine != null)
            StopCoroutine(timerRoutine);
    }

    /// <summary>
    /// Each tick waits one second and then subtracts one. With a startTime of 60, time reaches 0
    /// after 60 seconds.
    /// </summary>
    IEnumerator startCountdown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            time--;
            updateTimeText(timer, time);
        }
    }

    public void updateTimeText(Text timerText, float timeSeconds)
    {
        // 75 shows "1:15". Seconds are not zero-padded, so 65 shows "1:5".
        int seconds = (int)timeSeconds % 60;
        int minutes = (int)timeSeconds / 60;

        string displayText = minutes + ":" + seconds;

        // The round ends when the clock shows 0.
        if (timeSeconds <= 0)
        {
            outOfTime();
        }

        timer.text = displayText;
    }

    public void outOfTime()
    {
        RecyclingGameManager.recyclingGameManager.GameOver();
    }
}
