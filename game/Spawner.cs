/*
 * Starts the coroutine of every configured Spawnable on this component when the manager starts, if
 * startOnStart is set.
 */
using UnityEngine;

public class Spawner : ManagerMonoBehaviour
{
    public Spawnable[] spawnables;
    public bool startOnStart = true;


    private void Start()
    {
        initManager(this);
    }

    public override void startManager()
    {
        if (startOnStart)
        {
            for(int i = 0; i < spawnables.Length; i++)
            {
                spawnables[i].make(this);
            }
        }
    }

    public override void stopManager()
    {
        // Also halts all spawn loops, since they run on this component.
        StopAllCoroutines();
    }
}
