/*
 * Patrols an object around a looping list of 2D points, blending wall avoidance with arrive
 * steering and flipping its sprite to face the current destination. Movement runs only while the
 * game state is Running or Menu; otherwise zero steering is applied. With lingerAtNodes set,
 * reaching a node starts a Linger coroutine whose isLingering flag holds the object at that node
 * until the first wait ends, and the started flag keeps the repeated per-frame reachedNode calls
 * from launching it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GummanMovement : MonoBehaviour
{

    public Vector2[] pathNodes;
    private SteeringBasics steeringBasics;
    private WallAvoidance wallAvoidance;

    SpriteRenderer sprite;
    public bool lingerAtNodes;

    private int nextNode;
    public float stopRadius = 0.05f;
    public float lingerDuration = 1f;
    private Vector2 destination;
    private bool isLingering = false;
    private bool started = false;
   
    void Awake()
    {
        steeringBasics = GetComponent<SteeringBasics>();
        wallAvoidance = GetComponent<WallAvoidance>();
        sprite = GetComponent<SpriteRenderer>();

        Debug.Log("Nodes in path: " + pathNodes.Length);

        destination = pathNodes[nextNode];
    }

    private bool lookingLeft = true;
    // Update is called once per frame
    void Update()
    {
        Vector2 steering = Vector2.zero;
        if (GumManManager.instance.gameState == GameState.Running || GumManManager.instance.gameState == GameState.Menu)
        {
            steering = wallAvoidance.getSteering();
            // Wall avoidance takes priority; arrive toward the destination is used only when the
            // avoidance force is almost zero.
            if (steering.magnitude < 0.005f)
            {
                steering = steeringBasics.arrive(destination);
            }

            if (reachedNode())
            {
                steering = Vector2.zero;
                if (isLingering)
                {
                    // While lingering this returns before steer and LookAtDirection, so no
                    // steering is applied this frame.
                    return;
                }
                nextNode++;
                // Wrapping makes the route loop, for example with three nodes the order is 0, 1,
                // 2, 0.
                if (nextNode == pathNodes.Length)
                {
                    nextNode = 0;
                }
                destination = pathNodes[nextNode];
                // Clearing started lets Linger run again at the next node.
                started = false;

            }
            Debug.Log("Current Node: " + nextNode);
        }
        steeringBasics.steer(steering);
        
        LookAtDirection();


    }

    public bool reachedNode()
    {
        if (Vector2.Distance(pathNodes[nextNode], transform.position) < stopRadius)
        {
            Debug.Log("Reached Node");
            if (lingerAtNodes)
            {
                StartCoroutine(Linger());
            }
            return true;
        }
        return false;
    }

    public void increaseSpeed(float amount)
    {
        steeringBasics.maxVelocity += amount;
    }

    void LookAtDirection()
    {
        // flipX is true when the destination lies to the right; lookingLeft makes the sprite
        // change only when the facing direction actually flips.
        if(transform.position.x < destination.x)
        {
            if (lookingLeft)
            {
                sprite.flipX = true;
                lookingLeft = false;
            }
        }
        else
        {
            if (!lookingLeft)
            {
                sprite.flipX = false;
                lookingLeft = true;
            }
        }

    }

    IEnumerator Linger()
    {
        
        if (started == false)
        {
            started = true;
            Debug.Log("Coroutine Started");
            isLingering = true;
            yield return new WaitForSeconds(lingerDuration);
            Debug.Log("Coroutine Changed state");
            isLingering = false;
            yield return new WaitForSeconds(lingerDuration);
            Debug.Log("Coroutine Ended");
        }
       

    }
}
