/*
 * Walks the object through a fixed list of waypoints using the arrive steering of SteeringBasics,
 * advancing one node at a time. Once within stopRadius of the last node it halts the body and
 * switches the game to Running on every frame it stays there.
 */
using UnityEngine;

[RequireComponent(typeof(SteeringBasics))]
public class GumManMoveScript : MonoBehaviour
{
    public Transform[] pathNodes;
    private SteeringBasics steering;
    private int nextNode;
   
    public float stopRadius = 0.005f;
    private Rigidbody2D rb;

    public Vector3[] path;

    void Awake()
    {
        steering = GetComponent<SteeringBasics>();
        rb = GetComponent<Rigidbody2D>();

        // Positions are copied once here, so moving a node Transform after Awake does not change
        // the path.
        path = new Vector3[pathNodes.Length];

        for (int i = 0; i < pathNodes.Length; i++)
        {
            path[i] = pathNodes[i].position;
        }

    }

    // Update is called once per frame
    void Update()
    {
        steering.steer(getSteering());

        if(isAtEndOfPath() == true)
        {
            GumManManager.instance.setGameState(GameState.Running);
        }
    }

    Vector3 getSteering()
    {
        Vector3 targetPos;
        if(path.Length == 1)
        {
            targetPos = path[0];
        }
        else
        {
            Vector3 end = path[path.Length - 1];

            if (Vector2.Distance(transform.position, end) < stopRadius)
            {
                targetPos = end;
                rb.velocity = Vector2.zero;
                return Vector3.zero;
            }


            // The target is read before arrivedAtNode advances nextNode, so a newly reached node
            // only changes the target on the next frame.
            targetPos = path[nextNode];
            arrivedAtNode();

            Debug.Log(nextNode);
        }

        return steering.arrive(targetPos);
    }

    bool isAtEndOfPath()
    {
        if (Vector2.Distance(transform.position, path[path.Length - 1]) < stopRadius)
        {
            // Resetting nextNode means that leaving the end sends the object back toward the first
            // node.
            nextNode = 0;
            Debug.Log("REACHED END OF PATH");
            return true;
        }

        return false;
    }

    void arrivedAtNode()
    {
        if(Vector2.Distance(transform.position , path[nextNode]) < stopRadius)
        {
            nextNode++;
        }
    }
}
