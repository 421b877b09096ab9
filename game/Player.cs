/*
 * Single player instance that carries at most one picked-up food item, delivers it to the tomb for
 * scoring, and resets to its spawn position on restart. It owns the PlayerMovement component and
 * raises its syncRequired flag so movement speed is recomputed for the current level.
 */
using System.Collections.Generic;
using UnityEngine;

class Player : MonoBehaviour
{
    public static Player instance = null;
    public Vector3 startPosition;
    bool isDead;
    public bool isHidden;
    public GameObject pickup;

    private PlayerMovement controller;

    public PlayerMovement getController(){
        return this.controller;
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        controller = GetComponent<PlayerMovement>();
        // Captured once here; Restart always returns to this position.
        startPosition = transform.position;
    }
    

    public void Restart()
    {
        transform.position = startPosition;
        controller.syncRequired = true;

        if(pickup != null){
            Destroy(pickup);
        }
    }

    public void Die()
    {
        isDead = true;
        GumManManager.instance.gameOver();
    }

    public void Hide()
    {
        isHidden = true;
    }

    public void Pickup(GameObject obj) {
        
        // A second pickup is ignored while one is carried, so that item stays in the spawner.
        if(pickup != null) {
            return;
        }

        Debug.Log("Pickup");
        FruitSpawner.instance.Remove(obj);
        obj.transform.SetParent(this.transform);
        pickup = obj;
    }

    public void PutAwayFood() {
        if(pickup == null) {
            return;
        }
        
        Debug.Log("Put food in tomb");
        Food food = pickup.GetComponent<Food>();
        Tomb.instance.animate(food.foodType);
        GumManManager.instance.addToScore(food.foodType);
        // Destroy takes effect at the end of the frame; after that Unity's null comparison treats
        // pickup as null, so Pickup and PutAwayFood see an empty hand.
        Destroy(pickup);
    }
    public void goToNextLevel(){
        controller.syncRequired = true;
    }
}
