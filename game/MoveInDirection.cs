/*
 * Moves a target transform every frame in one fixed direction, in its local space, at a speed
 * given in units per second.
 */
using UnityEngine;

public class MoveInDirection : MonoBehaviour
{
	public bool isMovingAllowed = false;

	public Transform moveObject;
	public MoveDirection moveDirection = MoveDirection.right;

	[Range(0, 100)]
	public float speed = 1f;
	// Start is called before the first frame update
	void Start()
	{
        // With no target assigned, the component moves its own transform.
        if (moveObject == null)
        {
			moveObject = transform;
        }
	}

	// Update is called once per frame
	void Update()
	{
		move(moveDirection);
	}

	private void move(MoveDirection moveDirection)
	{
		Vector3 direction = Vector3.zero;

		switch (moveDirection)
		{
			case MoveDirection.up:
				direction = Vector3.up;
				break;

			case MoveDirection.left:
				direction = Vector3.left;
				break;

			case MoveDirection.down:
				direction = Vector3.down;
				break;

			case MoveDirection.right:
				direction = Vector3.right;
				break;

			case MoveDirection.forward:
				direction = Vector3.forward;
				break;

			case MoveDirection.back:
				direction = Vector3.back;
				break;
		}

		// Scaling by deltaTime makes speed per second: speed 2 at 60 fps moves about 0.033 units a
		// frame, and a time scale of 0 stops it.
		moveObject.Translate(direction * speed * Time.deltaTime);
	}

	public enum MoveDirection
	{
		up,
		left,
		right,
		down,
		forward,
		back
	}
}
