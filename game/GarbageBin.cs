/*
 * Tells a dropped piece which garbage type this bin accepts, playing a sound on each query.
 */
using UnityEngine;

public class GarbageBin : MonoBehaviour
{
	public AudioSource trashedSound;
	public GarbageTypesEnum garbageType;

	public GarbageTypesEnum getGarbageType()
	{
		trashedSound.Play();
		return garbageType;
	}
}
