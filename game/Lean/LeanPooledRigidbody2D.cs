/*
 * Clears the attached Rigidbody2D's velocity and angular velocity on despawn so a reused object
 * starts at rest.
 */
using UnityEngine;

namespace Lean
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class LeanPooledRigidbody2D : MonoBehaviour
	{
		protected virtual void OnSpawn()
		{
			
		}

		protected virtual void OnDespawn()
		{
			var body = GetComponent<Rigidbody2D>();

			body.velocity        = Vector2.zero;
			body.angularVelocity = 0.0f;
		}
	}
}
