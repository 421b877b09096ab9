/*
 * Pulses the object's X and Y scale between 85% and 115% of its starting X scale at 0.5 per
 * second, reversing at each limit and leaving Z unchanged.
 */
using UnityEngine;

public class CollectableBounce : MonoBehaviour
{
    private enum SCALEDIRECTION
    {
        UP,
        DOWN
    }
    /// <summary>
    /// Starts as UP, the enum's default, so from 1.0 it takes 0.3 s to reach 1.15, then 0.6 s for
    /// each full swing.
    /// </summary>
    private SCALEDIRECTION ScaleDirection;
    private float StartingScale;
    private float ScaleXY = 1.0f;

    // Start is called before the first frame update
    private void Start()
    {
        StartingScale = transform.localScale.x;
    }

    // Update is called once per frame
    private void Update()
    {
        if (ScaleDirection == SCALEDIRECTION.UP)
        {
            ScaleXY += 0.5F * Time.deltaTime;
        }
        else if (ScaleDirection == SCALEDIRECTION.DOWN)
        {
            ScaleXY -= 0.5F * Time.deltaTime;
        }

        if (ScaleXY > 1.15f)
        {
            ScaleDirection = SCALEDIRECTION.DOWN;
            ScaleXY = 1.15f;
        }

        if (ScaleXY < 0.85f)
        {
            ScaleDirection = SCALEDIRECTION.UP;
            ScaleXY = 0.85f;
        }
        // Both X and Y use the starting X scale, so a differing Y scale is replaced by it.
        transform.localScale = new Vector3(StartingScale * ScaleXY, StartingScale * ScaleXY, transform.localScale.z);
    }
}
