/*
 * Zeroes the attached Rigidbody's velocity and spin on despawn so a reused object starts at rest.
 */
using UnityEngine;

namespace Lean
{
	[RequireComponent(typeof(Rigidbody))]
	public class LeanPooledRigidbody : MonoBehaviour
	{
		protected virtual void OnSpawn()
		{
			
		}

		protected virtual void OnDespawn()
		{
			var body = GetComponent<Rigidbody>();

			body.velocity        = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
	}
}
