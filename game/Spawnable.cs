/*
 * Describes one serializable spawn job: after a randomized start delay it instantiates a random
 * prefab at a random spawn point, then, if recurring, keeps doing so at randomized intervals. The
 * coroutine runs on the Spawner passed to make, so it lives and stops with that component.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Spawnable
{
    public string spawnName;

    public GameObject currentSpawnedObject;
    public GameObject[] spawnObjects;
    public Transform[] spawnPoints;

    public bool recurring = true;
    public bool alignTransforms = true;
    public bool alignScale;

    [Range(.001f, 100)]
    public float startInterval = 1;
    [Range(.001f, 100)]
    public float startRandomIntervalDeviation = 0;

    [Range(.001f, 100)]
    public float interval = 1;
    [Range(.001f, 100)]
    public float randomIntervalDeviation = 0;

    /// <summary>
    /// -99999 is the sentinel for leaving the prefab's sorting order untouched; any other value is
    /// written to its SpriteRenderer if it has one.
    /// </summary>
    [Tooltip("- 1 is the default, change it to anything above 0 to change the 2D ordering layer.")]
    public int layer = -99999;

    public void make(Spawner spawner)
    {
        spawner.StartCoroutine(spawnObject());
    }

    public IEnumerator spawnObject()
    {
        // For startInterval 1 and deviation 2 the delay falls between -1 and 3; negative results
        // fall back to plain startInterval.
        float initialWaitTime = startInterval + Random.Range(-startRandomIntervalDeviation, startRandomIntervalDeviation);
        if (initialWaitTime < 0)
        {
            initialWaitTime = startInterval;
            Debug.LogWarning("TIME EXCEEDED 0 LIMIT, RESET BACK TO START INTERVAL");
        }
   
        yield return new WaitForSeconds(initialWaitTime);

        spawn();

        if (recurring)
        {
            // Loops until the hosting Spawner stops its coroutines.
            while (true)
            {
                float waitTime = interval + Random.Range(-randomIntervalDeviation, randomIntervalDeviation);
                if (waitTime < 0)
                {
                    waitTime = interval;
                    Debug.LogWarning("TIME EXCEEDED 0 LIMIT, RESET BACK TO INTERVAL");
                }

                yield return new WaitForSeconds(waitTime);

                spawn();
            }
        }
    }

    private void spawn()
    {
        Debug.Log("Spawned");
        // currentSpawnedObject holds only the latest instance; the integer Random.Range excludes
        // its upper bound, so the index always fits a non-empty array.
        currentSpawnedObject = GameObject.Instantiate(spawnObjects[Random.Range(0, spawnObjects.Length)]);

        Transform t = spawnPoints[Random.Range(0, spawnPoints.Length)];
        currentSpawnedObject.transform.position = t.position;

        if (layer != -99999)
        {
            SpriteRenderer _renderer = currentSpawnedObject.GetComponent<SpriteRenderer>();
            if (_renderer != null)
                _renderer.sortingOrder = layer;
        }

        if (alignTransforms)
            currentSpawnedObject.transform.rotation = t.rotation;
        if (alignScale)
            currentSpawnedObject.transform.localScale = t.localScale;
    }
}
