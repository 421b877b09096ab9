using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The match-3 board: the player taps two neighbouring jewels to swap them, rows of three or more
/// of a kind are cleared, the jewels above fall and the points go to Match3UI until its target.
/// </summary>
public class GameController : MonoBehaviour
{
    public int width = 8;
    public int height = 8;
    public int jewelKinds = 5;
    public int pointsPerJewel = 10;
    public Match3UI match3UI;
    /// <summary>
    /// One prefab for each kind of jewel, by kind.
    /// </summary>
    public GameObject[] jewelPrefabs;

    /// <summary>
    /// The kind of each jewel, column by row, with row 0 at the bottom.
    /// </summary>
    public int[,] jewels;
    /// <summary>
    /// The copy of its kind's prefab that each cell shows, one unit apart from the board's position.
    /// </summary>
    public GameObject[,] jewelObjects;
    public Vector2 hintFrom;
    public Vector2 hintTo;
    private Vector2? picked;

    void Start()
    {
        ResetJewels();
        match3UI.updateScore();
    }

    /// <summary>
    /// Deals a new board on which no row of three is already made.
    /// </summary>
    public void ResetJewels()
    {
        jewels = new int[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                do
                {
                    jewels[x, y] = Random.Range(0, jewelKinds);
                }
                while ((x >= 2 && jewels[x - 1, y] == jewels[x, y] && jewels[x - 2, y] == jewels[x, y])
                    || (y >= 2 && jewels[x, y - 1] == jewels[x, y] && jewels[x, y - 2] == jewels[x, y]));
            }
        }
        showJewels();
    }

    /// <summary>
    /// The player's tap on the board: the first picks a jewel, a tap on its neighbour swaps the two,
    /// and a tap on any other jewel picks that one instead.
    /// </summary>
    void OnMouseDown()
    {
        Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        Vector2 cell = new Vector2(Mathf.Clamp(Mathf.RoundToInt(pointer.x), 0, width - 1), Mathf.Clamp(Mathf.RoundToInt(pointer.y), 0, height - 1));
        if (picked.HasValue && neighbours(picked.Value, cell))
        {
            SwapJewels(picked.Value, cell);
            picked = null;
        }
        else
        {
            picked = cell;
        }
    }

    /// <summary>
    /// Picks one swap that would make a row of three, keeps it in hintFrom and hintTo and enlarges
    /// its two jewels until the board is shown again after the next swap.
    /// </summary>
    public void ShowRandomHint()
    {
        List<Vector2[]> moves = new List<Vector2[]>();
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (x + 1 < width && makesRow(x, y, x + 1, y))
                    moves.Add(new[] { new Vector2(x, y), new Vector2(x + 1, y) });
                if (y + 1 < height && makesRow(x, y, x, y + 1))
                    moves.Add(new[] { new Vector2(x, y), new Vector2(x, y + 1) });
            }
        }

        if (moves.Count == 0)
        {
            Debug.Log("no swap makes a row, refresh the board");
            return;
        }

        Vector2[] hint = moves[Random.Range(0, moves.Count)];
        hintFrom = hint[0];
        hintTo = hint[1];
        jewelObjects[(int)hintFrom.x, (int)hintFrom.y].transform.localScale *= 1.5f;
        jewelObjects[(int)hintTo.x, (int)hintTo.y].transform.localScale *= 1.5f;
        Debug.Log("hint: swap the jewels at " + hintFrom + " and " + hintTo);
    }

    /// <summary>
    /// The player's swap of two neighbouring jewels. A swap that makes no row is undone and
    /// returns false. Once the score reaches the target, the level complete dialog shows and the
    /// board takes no more swaps.
    /// </summary>
    public bool SwapJewels(Vector2 first, Vector2 second)
    {
        int x1 = (int)first.x, y1 = (int)first.y, x2 = (int)second.x, y2 = (int)second.y;
        if (match3UI.score >= match3UI.requiredScore || !neighbours(first, second))
        {
            return false;
        }

        swap(x1, y1, x2, y2);
        HashSet<Vector2> matched = findRows();
        if (matched.Count == 0)
        {
            swap(x1, y1, x2, y2);
            showJewels();
            return false;
        }

        int points = 0;
        while (matched.Count > 0)
        {
            points += matched.Count * pointsPerJewel;
            foreach (Vector2 cell in matched)
            {
                jewels[(int)cell.x, (int)cell.y] = -1;
            }
            dropJewels();
            matched = findRows();
        }

        match3UI.updateScore(points);
        showJewels();
        if (match3UI.score >= match3UI.requiredScore)
        {
            match3UI.levelCompleteDialog.SetActive(true);
        }
        return true;
    }

    private bool neighbours(Vector2 first, Vector2 second)
    {
        return Mathf.Abs(first.x - second.x) + Mathf.Abs(first.y - second.y) == 1;
    }

    /// <summary>
    /// Puts a copy of each cell's jewel prefab at its cell, in place of the copies shown before.
    /// </summary>
    private void showJewels()
    {
        if (jewelObjects != null)
        {
            foreach (GameObject jewel in jewelObjects)
                Destroy(jewel);
        }
        jewelObjects = new GameObject[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                jewelObjects[x, y] = Instantiate(jewelPrefabs[jewels[x, y]], transform.position + new Vector3(x, y, 0), Quaternion.identity);
            }
        }
    }

    private bool makesRow(int x1, int y1, int x2, int y2)
    {
        swap(x1, y1, x2, y2);
        bool made = findRows().Count > 0;
        swap(x1, y1, x2, y2);
        return made;
    }

    private void swap(int x1, int y1, int x2, int y2)
    {
        int kind = jewels[x1, y1];
        jewels[x1, y1] = jewels[x2, y2];
        jewels[x2, y2] = kind;
    }

    /// <summary>
    /// Every jewel in a row or column of three or more of a kind.
    /// </summary>
    private HashSet<Vector2> findRows()
    {
        HashSet<Vector2> matched = new HashSet<Vector2>();
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                int kind = jewels[x, y];
                if (x + 2 < width && jewels[x + 1, y] == kind && jewels[x + 2, y] == kind)
                {
                    for (int i = x; i < width && jewels[i, y] == kind; i++)
                        matched.Add(new Vector2(i, y));
                }
                if (y + 2 < height && jewels[x, y + 1] == kind && jewels[x, y + 2] == kind)
                {
                    for (int j = y; j < height && jewels[x, j] == kind; j++)
                        matched.Add(new Vector2(x, j));
                }
            }
        }
        return matched;
    }

    /// <summary>
    /// The jewels above each gap fall into it, and new ones fill the column from the top.
    /// </summary>
    private void dropJewels()
    {
        for (int x = 0; x < width; x++)
        {
            int fill = 0;
            for (int y = 0; y < height; y++)
            {
                if (jewels[x, y] >= 0)
                {
                    jewels[x, fill++] = jewels[x, y];
                }
            }
            for (int y = fill; y < height; y++)
            {
                jewels[x, y] = Random.Range(0, jewelKinds);
            }
        }
    }
}
