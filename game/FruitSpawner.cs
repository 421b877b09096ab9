/*
 * Builds a grid of spawn cells from each column's child transforms, then runs a timed routine that
 * places food prefabs on random free cells. The routine keeps each nutrient below the amount
 * GumManManager reports as still needed, and stops once the total count it read at the start is
 * reached. Remove frees the cell of an item taken elsewhere, and Reset stops the routine, zeroes
 * the counters and destroys every placed item. Init must run first, because the other methods
 * index the grid it creates.
 */
using System.Collections;
using UnityEngine;

public class FruitSpawner : MonoBehaviour
{
    public float offset = -0.5f;
    public float timeBetweenSpawn = 1.5f;

    /// <summary>
    /// Row count of the grid: the largest child count among the columns. Init only ever raises it.
    /// </summary>
    public int longestColumn = 0;

    public GameObject[] plantColumns;

    public GameObject Protein;
    public GameObject Carb;
    public GameObject Mineral;
    public GameObject Vitamin;
    public GameObject Fat;

    private SpawnPoint[,] spawnPoints;

    private int numberOfCarbs = 0;
    private int numberOfProteins = 0;
    private int numberOfFats = 0;
    private int numberOfVitamins = 0;
    private int numberOfMinerals = 0;

    private int spawnCount = 0;

    private Coroutine spawnRoutine;

    /// <summary>
    /// Awake keeps the first instance, and any later copy destroys its own GameObject.
    /// </summary>
    public static FruitSpawner instance;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public void Init()
    {
        //find longest column
        for (int i = 0; i < plantColumns.Length; i++)
        {
            if (plantColumns[i].transform.childCount > longestColumn)
            {
                longestColumn = plantColumns[i].transform.childCount;
            }
        }

        Debug.Log("Number of columns is: " + plantColumns.Length);
        Debug.Log("Number of rows is: " + longestColumn);

        // A column with fewer children than the longest leaves its trailing cells null, so every
        // scan below checks for null.
        spawnPoints = new SpawnPoint[plantColumns.Length, longestColumn];

        //generate points
        for (int x = 0; x < plantColumns.Length; x++)
        {
            // Unity puts the column's own transform first in this array, hence the y + 1 index.
            // Three children give four elements, and cells 0 to 2 take elements 1 to 3.
            Transform[] spawnTrans = plantColumns[x].GetComponentsInChildren<Transform>();
            Debug.Log("Number of SpawnPoints is: " + spawnTrans.Length);
            for (int y = 0; y < longestColumn && y + 1 < spawnTrans.Length; y++)
            {
                spawnPoints[x, y] = new SpawnPoint(spawnTrans[y + 1], offset); //should get the right column and id, they shouldnt be null
            }
        }

        spawnHarvest();
    }

    /// <summary>
    /// Tries up to ten random cells and marks the first free one occupied. After ten misses it
    /// takes the first free cell in order, and returns null when none is free.
    /// </summary>
    private SpawnPoint getSpawnPoint()
    {
        SpawnPoint sp = null;
        int iter = 0;
        int maxIter = 10;
        while (iter < maxIter)
        {
            int column = Random.Range(0, plantColumns.Length);
            int row = Random.Range(0, longestColumn);
            sp = spawnPoints[column, row];
            iter++;
            if (sp != null && !sp.isOccupied)
            {
                sp.isOccupied = true;
                return sp;
            }
        }
        // A foreach over a two-dimensional array varies the last index fastest, so this walks
        // column 0's rows first.
        foreach (SpawnPoint point in spawnPoints)
        {
            if (point != null && !point.isOccupied)
            {
                point.isOccupied = true;
                return point;
            }
        }
        return null;
    }

    /// <summary>
    /// Spawning is not restarted here, so a new round needs spawnHarvest again.
    /// </summary>
    public void Reset()
    {
        if (spawnRoutine != null)
        {
            StopCoroutine(spawnRoutine);
            spawnRoutine = null;
        }
        numberOfCarbs = 0;
        numberOfProteins = 0;
        numberOfFats = 0;
        numberOfVitamins = 0;
        numberOfMinerals = 0;
        spawnCount = 0;
        ClearFarm();
    }

    /// <summary>
    /// spawnRoutine holds only the most recently started routine, and that is the one Reset stops.
    /// </summary>
    public void spawnHarvest()
    {
        spawnRoutine = StartCoroutine(Spawn());
    }

    /// <summary>
    /// Frees the cell but leaves the object alive, so the caller disposes of it. The scan stops at
    /// the first match, and an object not on the grid changes nothing.
    /// </summary>
    public void Remove(GameObject obj)
    {
        for (int i = 0; i < plantColumns.Length; i++)
        {
            for (int j = 0; j < longestColumn; j++)
            {
                if (spawnPoints[i, j] != null && spawnPoints[i, j].isOccupied)
                {
                    if (spawnPoints[i, j].spawn.Equals(obj))
                    {
                        spawnPoints[i, j].spawn = null;
                        spawnPoints[i, j].isOccupied = false;
                        return;
                    }
                }
            }
        }
    }

    private void ClearFarm()
    {
        for (int i = 0; i < plantColumns.Length; i++)
        {
            for (int j = 0; j < longestColumn; j++)
            {
                if (spawnPoints[i, j] != null && spawnPoints[i, j].isOccupied)
                {
                    // spawn is not nulled here, but the cell is marked free, so the next placement
                    // overwrites it.
                    Destroy(spawnPoints[i, j].spawn);
                    spawnPoints[i, j].isOccupied = false;
                }
            }
        }
    }

    private IEnumerator Spawn()
    {
        // The target and the quotas are read once when the routine starts, so food delivered
        // during this round does not lower them.
        int startAmount = GumManManager.instance.totalFood;
        int proteinQuota = GumManManager.instance.proteinLeft;
        int carbsQuota = GumManManager.instance.carbsLeft;
        int vitaminsQuota = GumManManager.instance.vitaminsLeft;
        int mineralsQuota = GumManManager.instance.mineralsLeft;
        int fatsQuota = GumManManager.instance.fatsLeft;
        // A pass that places nothing still waits a full interval.
        while (startAmount > spawnCount)
        {
            // The int overload of Random.Range excludes its upper bound, so this yields 1 to 5.
            NutrionType type = (NutrionType)UnityEngine.Random.Range(1, 6);
            Debug.Log("Food Type picked: " + type.ToString());
            switch (type)
            {
                case NutrionType.Protein:
                    // A type whose quota is already met, or a full field, still uses up this pass
                    // and its wait, so the last few items can take several intervals to appear.
                    if (proteinQuota > numberOfProteins)
                    {
                        SpawnPoint spawnpointPro = getSpawnPoint();
                        // This break leaves only the switch. With the field full, the pass counts
                        // nothing and still waits.
                        if (spawnpointPro == null) break;
                        spawnpointPro.spawn = Instantiate(Protein, spawnpointPro.getPosition(), Quaternion.identity);
                        numberOfProteins++;
                        spawnCount++;
                    }
                    break;

                case NutrionType.Carbs:
                    if (carbsQuota > numberOfCarbs)
                    {
                        SpawnPoint spawnpointCarb = getSpawnPoint();
                        if (spawnpointCarb == null) break;
                        spawnpointCarb.spawn = Instantiate(Carb, spawnpointCarb.getPosition(), Quaternion.identity);
                        numberOfCarbs++;
                        spawnCount++;
                    }
                    break;

                case NutrionType.Vitamins:
                    if (vitaminsQuota > numberOfVitamins)
                    {
                        SpawnPoint spawnpointVit = getSpawnPoint();
                        if (spawnpointVit == null) break;
                        spawnpointVit.spawn = Instantiate(Vitamin, spawnpointVit.getPosition(), Quaternion.identity);
                        numberOfVitamins++;
                        spawnCount++;
                    }
                    break;

                case NutrionType.Minerals:
                    if (mineralsQuota > numberOfMinerals)
                    {
                        SpawnPoint spawnpointMin = getSpawnPoint();
                        if (spawnpointMin == null) break;
                        spawnpointMin.spawn = Instantiate(Mineral, spawnpointMin.getPosition(), Quaternion.identity);
                        numberOfMinerals++;
                        spawnCount++;
                    }
                    break;

                case NutrionType.Fats:
                    if (fatsQuota > numberOfFats)
                    {
                        SpawnPoint spawnpointFat = getSpawnPoint();
                        if (spawnpointFat == null) break;
                        spawnpointFat.spawn = Instantiate(Fat, spawnpointFat.getPosition(), Quaternion.identity);
                        numberOfFats++;
                        spawnCount++;
                    }
                    break;
            }
            Debug.Log(spawnCount);
            yield return new WaitForSeconds(timeBetweenSpawn);
        }
    }
}
