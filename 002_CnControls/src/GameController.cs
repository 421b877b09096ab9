using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The match-3 board: the player swaps two neighbouring jewels, rows of three or more of a kind are
/// cleared, the jewels above fall and the points go to Match3UI.
/// </summary>
public class GameController : MonoBehaviour
{
    public int width = 8;
    public int height = 8;
    public int jewelKinds = 5;
    public int pointsPerJewel = 10;
    public Match3UI match3UI;

    /// <summary>
    /// The kind of each jewel, column by row, with row 0 at the bottom.
    /// </summary>
    public int[,] jewels;
    public Vector2 hintFrom;
    public Vector2 hintTo;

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
    }

    /// <summary>
    /// Picks one swap that would make a row of three and keeps it in hintFrom and hintTo.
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
        Debug.Log("hint: swap the jewels at " + hintFrom + " and " + hintTo);
    }

    /// <summary>
    /// The player's swap of two neighbouring jewels. A swap that makes no row is undone and
    /// returns false.
    /// </summary>
    public bool SwapJewels(Vector2 first, Vector2 second)
    {
        int x1 = (int)first.x, y1 = (int)first.y, x2 = (int)second.x, y2 = (int)second.y;
        if (Mathf.Abs(x1 - x2) + Mathf.Abs(y1 - y2) != 1)
        {
            return false;
        }

        swap(x1, y1, x2, y2);
        HashSet<Vector2> matched = findRows();
        if (matched.Count == 0)
        {
            swap(x1, y1, x2, y2);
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
        return true;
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
