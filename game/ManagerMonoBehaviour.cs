/*
 * Base for managers: initManager adds one to RecyclingGameManager's list, and subclasses override
 * the empty start, stop and score hooks.
 */
using UnityEngine;

public class ManagerMonoBehaviour : MonoBehaviour
{

	// Use this for initialization
	public void initManager(ManagerMonoBehaviour managerMonoBehaviour) {
		RecyclingGameManager.recyclingGameManager.managerMonoBehaviours.Add (managerMonoBehaviour);
	}

	public virtual void startManager(){

	}

	public virtual void stopManager(){

	}

	public virtual void score(int scoreAmount){
		
	}
}
