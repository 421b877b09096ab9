/*
 * Plays a 16-frame sprite-sheet animation by stepping the material's texture offset across a 4x4
 * grid every speed seconds, then destroys its object; optionally spins it.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	private int x;
	private int y;
	private float nextFire;
	public bool end;
	public float speed = 0.03f;

	public bool rotate;

	void LateUpdate () {
		if (Time.time > nextFire && !end) {

			if (y < 4) {
				if (x < 5) {

					GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0.25f * x, 0.25f * y);
					x++;
				}
				if (x == 4) {
					y++;
					x = 0;
				}
				nextFire = Time.time + speed;
			}
			if (x == 0 && y == 4) {
				end = true;
				Destroy(this.gameObject);
			}
		}
		if (rotate) {
			transform.Rotate (2, 0, 0);
		}


	}
}
