/*
 * Sends the player's trigger contacts to Player by tag: a GumMan touch kills only while the game
 * is Running, a Pickup is carried, and a Tomb contact delivers food.
 */
using UnityEngine;

public class PlayerCollisions : MonoBehaviour {


  void OnTriggerEnter2D(Collider2D collider) {
    // GumMan
    if(collider.gameObject.tag == "GumMan" && GumManManager.instance.gameState == GameState.Running) {
      Player.instance.Die();
    }

    if(collider.gameObject.tag == "Pickup") {
      Player.instance.Pickup(collider.gameObject);
    }

    if(collider.gameObject.tag == "Tomb") {
      Player.instance.PutAwayFood();
    }
  }
    
   
  }
