/*
 * Static 2D vector helpers: a unit vector from a world point's screen position toward the mouse,
 * the normalized difference of two points, and the distance between them.
 */
using UnityEngine;

public class Vector2Helpers {

	// Use this for initialization
	public Vector2Helpers ()
	{
		
	}

	public static Vector2 pointOnCircle(Vector2 center,Vector2 direction,float radius)
	{
		Vector3 centerOnScreen = Camera.main.WorldToScreenPoint(center);
		Vector3 finalPos = Input.mousePosition - centerOnScreen;
		Debug.DrawLine(center,finalPos,Color.red);
		float angle = Mathf.Atan2(finalPos.y, finalPos.x) * Mathf.Rad2Deg;

		// Converting the angle back through cosine and sine yields a unit vector, so a mouse
		// offset of (3,4) gives (0.6,0.8).
		Vector2 vec2Mouse = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad),Mathf.Sin(angle * Mathf.Deg2Rad));


		return vec2Mouse;
	}

	public static Vector2 CalculateResultVector(Vector2 firstTouch, Vector2 SecondTouch){
		Vector2 result = firstTouch - SecondTouch;
		result.Normalize ();

		return result;

	}

	public static float returnVectorMagnitude(Vector2 firstTouch, Vector2 SecondTouch){
		Vector2 difference = firstTouch - SecondTouch;

		return Mathf.Sqrt (difference.x * difference.x + difference.y * difference.y);
	}



}
