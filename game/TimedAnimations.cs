/*
 * Plays the animator state "PlayOnce" repeatedly with idle gaps: after a start delay, each cycle
 * lasts one second plus PauseTime. With RandomizeAnimation the start delay is random up to
 * MaxStartDelay and the gap is re-rolled each cycle; otherwise StartDelay is used and the first
 * random gap is kept.
 */
using System.Collections;
using UnityEngine;

public class TimedAnimations : MonoBehaviour
{
    public float StartDelay;
    public bool RandomizeAnimation = true;

    public float MaxStartDelay = 2.5f;
    public float MaxPauseTime = 6.0f;
    public float MinPauseTime = 1.5f;
    
    private Animator animator;
    private float Timer;
    private bool StartAnimationLoop;
    private float PauseTime;

    void Start()
    {
        animator = GetComponent<Animator>();
        
        StartCoroutine(BeginAfterTime());
    }

    void Update()
    {
        if (StartAnimationLoop)
        {
            Timer += Time.deltaTime;
            // e.g. PauseTime 2 replays the state about every three seconds.
            if (Timer > 1 + PauseTime)
            {
                Timer = 0;
                animator.Play("PlayOnce");

                if (RandomizeAnimation)
                {
                    PauseTime = Random.Range(MinPauseTime, MaxPauseTime);
                }
            }
        }


    }
    IEnumerator BeginAfterTime()
    {

        if (RandomizeAnimation)
        {
            yield return new WaitForSeconds(Random.Range(0, MaxStartDelay));
        }  
        else { 
            yield return new WaitForSeconds(StartDelay); 
        }
        PauseTime = Random.Range(MinPauseTime, MaxPauseTime);
        StartAnimationLoop = true;
    }
}
