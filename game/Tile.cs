using UnityEngine;

public class Tile : MonoBehaviour
{
    Transform playerTransform;
    SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        playerTransform = Player.instance.transform;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Switches sorting layer so the player appears behind tiles below it and in front of tiles
        // above, with a 0.2 unit margin.
        if(playerTransform.position.y + 0.2f > transform.position.y) {
            spriteRenderer.sortingLayerName = "BelowCrop";
        } else {
            spriteRenderer.sortingLayerName = "AboveCrop";
        }
    }
}
