// Stand-in for the steering library's wall avoidance, written from its caller. Without physics, a
// wall is an active object tagged "Wall": a box of its transform's scale around its position.
using UnityEngine;

[RequireComponent(typeof(SteeringBasics))]
public class WallAvoidance : MonoBehaviour
{
    public float whiskerLength = 1f;
    public float wallAvoidDistance = 0.5f;
    public float maxAcceleration = 10f;

    Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    /// <summary>Zero, or an acceleration away from the nearest wall ahead along the velocity.</summary>
    public Vector2 getSteering()
    {
        if (rb.velocity.magnitude < 1e-4f)
            return Vector2.zero;
        Vector2 from = transform.position;
        Vector2 ahead = rb.velocity.normalized * whiskerLength;
        float nearest = float.MaxValue;
        Vector2 normal = Vector2.zero, hit = Vector2.zero;
        foreach (GameObject wall in GameObject.FindGameObjectsWithTag("Wall"))
        {
            Vector2 centre = wall.transform.position;
            Vector2 half = (Vector2)wall.transform.lossyScale / 2;
            for (int axis = 0; axis < 2; axis++)
            {
                float d = axis == 0 ? ahead.x : ahead.y;
                if (Mathf.Abs(d) < 1e-6f)
                    continue;
                float side = d > 0 ? -1 : 1;
                float plane = (axis == 0 ? centre.x + side * half.x : centre.y + side * half.y);
                float t = (plane - (axis == 0 ? from.x : from.y)) / d;
                Vector2 point = from + ahead * t;
                bool inside = axis == 0 ? Mathf.Abs(point.y - centre.y) <= half.y : Mathf.Abs(point.x - centre.x) <= half.x;
                if (t >= 0 && t <= 1 && inside && t < nearest)
                {
                    nearest = t;
                    hit = point;
                    normal = axis == 0 ? new Vector2(side, 0) : new Vector2(0, side);
                }
            }
        }
        if (nearest == float.MaxValue)
            return Vector2.zero;
        Vector2 target = hit + normal * wallAvoidDistance;
        return (target - from).normalized * maxAcceleration;
    }
}
