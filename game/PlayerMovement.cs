/*
 * Moves the player in four directions from CnControls virtual axes, setting a Rigidbody2D velocity
 * each frame and choosing the walk animation and its speed. Only the stronger axis is used, so
 * movement is never diagonal, and each direction is allowed only while the position is inside
 * absoluteHorizontalBoundary or absoluteVerticalBoundary on that side. At the top of every Update
 * a pending level speed change is applied when syncRequired is set, which Player raises on restart
 * and level change.
 */
using UnityEngine.Sprites;
using CnControls;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Animator animator;

    public float movementSpeed = 100f;
    public float speedIncreasePerLevel = 15f;

    [HideInInspector]
    
    public bool syncRequired = true;


    
    public float absoluteVerticalBoundary = 4f;
    public float absoluteHorizontalBoundary = 7f;


    Vector3 lastPosition;
    /// <summary>
    /// Speed at Start, restored when the game returns to level 1.
    /// </summary>
    float startSpeed;

    void Start()
    {
        animator = GetComponent<Animator>();
        startSpeed = movementSpeed;
        
        lastPosition = transform.position;
    }

    void Update()
    {
        syncProgressionWithGameLevel();
        float vertical = CnInputManager.GetAxis("Vertical");
        float horizontal = CnInputManager.GetAxis("Horizontal");

        // With no input neither branch below moves the player, so the animation stays frozen.
        if(vertical == 0 && horizontal == 0) {
           animator.speed = 0;
        }

        //Always prepare for no movement
        GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);

        //If horizontal input is larger than vertical
        if(Mathf.Abs(horizontal) > Mathf.Abs(vertical)){ // controlling variable
            if(horizontal > 0){
                // right input
                if(transform.position.x < absoluteHorizontalBoundary){
                        // Speed is scaled by the physics step, e.g. 100 * 0.02 gives 2 units per
                        // second of velocity at any frame rate.
                        GetComponent<Rigidbody2D>().velocity = new Vector2(movementSpeed * Time.fixedDeltaTime, 0f);
                        // Direction codes set here and below: 1 right, 3 left, 0 up, 2 down;
                        // horizontal walks play at 0.5 and vertical at 0.35.
                        animator.SetInteger("Direction", 1);
                        animator.speed = 0.5f;
                    }
            } else if(horizontal < 0){
                // left input
                if(transform.position.x > -absoluteHorizontalBoundary){
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-movementSpeed * Time.fixedDeltaTime, 0f);
                    animator.SetInteger("Direction", 3);
                    animator.speed = 0.5f;
                    }
            }
        } else {
            // Reached on ties too: e.g. horizontal 0.5 and vertical 0.5 move up, and horizontal
            // 0.3 with vertical -0.7 moves down.
            if(vertical > 0){
                // up input
                if(transform.position.y < absoluteVerticalBoundary){
                        // Keeps x from the reset above, which is 0, so vertical moves stay purely
                        // vertical.
                        GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, movementSpeed * Time.fixedDeltaTime);
                        animator.SetInteger("Direction", 0);
                        animator.speed = 0.35f;
                    }
            } else if(vertical < 0){
                // down input
                if(transform.position.y > -absoluteVerticalBoundary){
                    GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, -movementSpeed * Time.fixedDeltaTime);
                    animator.SetInteger("Direction", 2);
                    animator.speed = 0.35f;
                    }
            }
        }
        // An unchanged position since the last Update, for example when blocked by a collider or
        // at a boundary, stops the animation even with input held.
        if(transform.position == lastPosition) {
            animator.speed = 0;
        }
        
        lastPosition = transform.position;

        // Runs last so it overrides whatever the input branches set once the game is over.
        if(GumManManager.instance.gameState == GameState.GameOver) {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
            animator.speed = 0f;
        }
    }

    /// <summary>
    /// Adds speed once per request; level 2 and level 3 each add speedIncreasePerLevel, e.g. 100
    /// becomes 115 then 130, and level 1 goes back to the starting speed.
    /// </summary>
    public void syncProgressionWithGameLevel(){
        if(syncRequired){
            syncRequired = false;
            // Levels above 3 leave the speed as it is.
            switch(GumManManager.instance.currentLevel){
                case 1:
                    movementSpeed = startSpeed;
                    break;
                case 2:
                    movementSpeed += speedIncreasePerLevel;
                    break;
                case 3:
                    movementSpeed += speedIncreasePerLevel;
                    break;
                default:
                    break;
            }
        }
    }
}
