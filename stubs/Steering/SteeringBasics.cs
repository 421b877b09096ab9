// Stand-in for the steering library that GumMan walks with (SteeringBasics, WallAvoidance),
// written from its callers: accelerations in world units, applied to the Rigidbody2D.
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SteeringBasics : MonoBehaviour
{
    public float maxVelocity = 3.5f;
    public float maxAcceleration = 10f;
    /// <summary>Within this distance the target counts as reached; within slowRadius the body slows.</summary>
    public float targetRadius = 0.005f;
    public float slowRadius = 1f;
    public float timeToTarget = 0.1f;

    Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    /// <summary>Changes the velocity by the acceleration for this frame, within maxVelocity.</summary>
    public void steer(Vector2 linearAcceleration)
    {
        rb.velocity += linearAcceleration * Time.deltaTime;
        if (rb.velocity.magnitude > maxVelocity)
            rb.velocity = rb.velocity.normalized * maxVelocity;
    }

    /// <summary>The acceleration that brings the body to rest at the target.</summary>
    public Vector3 arrive(Vector3 targetPosition)
    {
        Vector2 toTarget = (Vector2)(targetPosition - transform.position);
        float distance = toTarget.magnitude;
        if (distance < targetRadius)
        {
            rb.velocity = Vector2.zero;
            return Vector3.zero;
        }
        float speed = distance > slowRadius ? maxVelocity : maxVelocity * distance / slowRadius;
        Vector2 acceleration = (toTarget.normalized * speed - rb.velocity) / timeToTarget;
        if (acceleration.magnitude > maxAcceleration)
            acceleration = acceleration.normalized * maxAcceleration;
        return acceleration;
    }
}
