/*
 * A slot for spawned food, positioned from a parent transform.
 */
using UnityEngine;

public class SpawnPoint {

    public bool isOccupied = false;
    public GameObject spawn; // food spawn on this point
    private Transform parent;
    private float offset;

    public SpawnPoint(Transform parent, float offset) {
        this.parent = parent;
        this.offset = offset;
    }

    public Vector3 getPosition() {
        // e.g. parent at (2, 3) with offset 0.5 gives (2.5, 3.5, 0); the Vector2 drops z.
        return new Vector2(parent.position.x+offset, parent.position.y+offset);
    }
}
