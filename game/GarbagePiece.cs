using UnityEngine;

public class GarbagePiece : DragAndDropInterface
{

	public GarbageTypesEnum garbageType;

	private GameObject garbageBinObject;

	//use collision sensor against DragAndDropInterface
	public void OnTriggerEnter(Collider other)
	{
		// Only colliders whose name contains "Bin" count, and the most recently entered one is the
		// target.
		if (other.name.Contains("Bin"))
		{
			garbageBinObject = other.gameObject;
		}
	}

	// A bin that the piece is dragged away from is no longer its target.
	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject == garbageBinObject)
		{
			garbageBinObject = null;
		}
	}

	//on dropped put this object into the game bin

	public override void dropped(GameObject droppedItem)
	{

		// Dropping without ever touching a bin does nothing, so the piece stays where it is.
		if (garbageBinObject == null) { return; }
		GarbageBin bin = garbageBinObject.GetComponent<GarbageBin>();
		if (bin != null)
		{
			if (bin.getGarbageType() == garbageType)
			{
				//score the points
				Debug.Log("trashCorrectGarbage");
				trashCorrectGarbage();
			}
			else
			{
				Debug.Log("trashWrongGarbage");
				trashWrongGarbage();
			}
		}
		else
		{
			Debug.LogError("GarbageBin not found");
		}
	}

	public void trashCorrectGarbage()
	{
		RecyclingGameManager.recyclingGameManager.score();
		// Both outcomes return the piece to the pool, but only a matching bin scores.
		Lean.LeanPool.Despawn(gameObject);
	}

	public void trashWrongGarbage()
	{
		Lean.LeanPool.Despawn(gameObject);
	}
}
