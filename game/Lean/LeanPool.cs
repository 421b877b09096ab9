using UnityEngine;

namespace Lean
{
	/// <summary>
	/// Takes spawned objects out of play, ready to be reused.
	/// </summary>
	public static class LeanPool
	{
		/// <summary>
		/// The object gets OnDespawn, so pooled bodies come to rest, and is then deactivated.
		/// </summary>
		public static void Despawn(GameObject clone)
		{
			if (clone == null)
			{
				return;
			}

			clone.SendMessage("OnDespawn", null, SendMessageOptions.DontRequireReceiver);
			clone.SetActive(false);
		}
	}
}
