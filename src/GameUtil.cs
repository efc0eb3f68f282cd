/*
 * Holds shared slot-game state and lookup tables behind one lazily built instance: selected line
 * and bet, a 3-by-5 grid size, free-spin counters and win totals. The private constructor fills
 * two fixed tables, row3DefaultLine and row3linesPoints, so both are ready on first access to
 * Instance. GetRow3RandomIcon draws values from 0 to 11. It never repeats the value it returned
 * last, and it thins out draws of 0 and 11 using the saved "level" preference and isFreeSpin.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUtil
{
    /// <summary>
    /// Created on the first read of Instance and reused after that; the private constructor leaves
    /// no other way to get one.
    /// </summary>
    private static GameUtil m_Instance;

    /// <summary>
    /// Both selections start at 1.
    /// </summary>
    public int selectedLine = 1;
    public int selectedBet = 1;

    public int row = 3;
    public int col = 5;
    public int iconSize = 140;

    public List<List<Vector3>> row3DefaultLine;
    public List<List<int>> row3linesPoints;
    public int freeSpin = 0;
    /// <summary>
    /// Read by GetRow3RandomIcon; while true, icon 11 is thrown away 60% of the time regardless of
    /// level.
    /// </summary>
    public bool isFreeSpin = false;
    public int maxSpins = 0;
    public int freeSpinsWinCoin = 0;
    public int spinWinCoin = 0;

    public int slotLevel = 1;

    /// <summary>
    /// 4 * 60 * 60 evaluates to 14400; readonly, so it cannot change after construction.
    /// </summary>
    public readonly int COUNT_DOWN_DURATION = 4 * 60 * 60;

    public int __slotIndex = 1;

    /// <summary>
    /// Last value returned by GetRow3RandomIcon, kept across calls; -1 lies outside 0..11, so the
    /// first call can return any value.
    /// </summary>
    private int _prevIcon = -1;

    /// <summary>
    /// Both tables are built here, before Instance hands the object out, so readers never see them
    /// null.
    /// </summary>
    private GameUtil()
    {
        this.InitDefaultLine();
        this.InitRow3LinesPoints();
    }

    public static GameUtil Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameUtil();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Fills row3DefaultLine with 16 lists of five Vector3 values each, whose components are whole
    /// numbers from 0 to 11.
    /// </summary>
    private void InitDefaultLine()
    {
        // A fresh list replaces any earlier one, so running this again would not append
        // duplicates.
        row3DefaultLine = new List<List<Vector3>>();

        List<Vector3>[] lines = new List<Vector3>[16];

        lines[0] = new List<Vector3>
        {
            new Vector3(6, 9, 7),
            new Vector3(0, 10, 7),
            new Vector3(11, 8, 2),
            new Vector3(1, 6, 10),
            new Vector3(0, 7, 8)
        };

        lines[1] = new List<Vector3>
        {
            new Vector3(2, 7, 8),
            new Vector3(4, 1, 7),
            new Vector3(2, 3, 8),
            new Vector3(1, 5, 10),
            new Vector3(1, 3, 7)
        };

        lines[2] = new List<Vector3>
        {
            new Vector3(1, 3, 8),
            new Vector3(8, 4, 8),
            new Vector3(2, 10, 9),
            new Vector3(1, 2, 4),
            new Vector3(10, 3, 10)
        };

        lines[3] = new List<Vector3>
        {
            new Vector3(4, 6, 8),
            new Vector3(1, 10, 9),
            new Vector3(2, 7, 4),
            new Vector3(1, 5, 4),
            new Vector3(10, 4, 6)
        };

        lines[4] = new List<Vector3>
        {
            new Vector3(9, 3, 1),
            new Vector3(11, 9, 10),
            new Vector3(5, 6, 3),
            new Vector3(5, 3, 7),
            new Vector3(7, 9, 7)
        };

        lines[5] = new List<Vector3>
        {
            new Vector3(11, 9, 1),
            new Vector3(10, 7, 3),
            new Vector3(6, 3, 7),
            new Vector3(4, 11, 7),
            new Vector3(8, 1, 8)
        };

        lines[6] = new List<Vector3>
        {
            new Vector3(6, 3, 5),
            new Vector3(11, 2, 1),
            new Vector3(10, 6, 3),
            new Vector3(5, 9, 4),
            new Vector3(6, 5, 6)
        };

        lines[7] = new List<Vector3>
        {
            new Vector3(10, 6, 10),
            new Vector3(11, 8, 11),
            new Vector3(5, 6, 1),
            new Vector3(0, 10, 8),
            new Vector3(8, 6, 7)
        };

        lines[8] = new List<Vector3>
        {
            new Vector3(2, 3, 7),
            new Vector3(4, 9, 7),
            new Vector3(8, 4, 11),
            new Vector3(6, 11, 0),
            new Vector3(7, 9, 3)
        };

        lines[9] = new List<Vector3>
        {
            new Vector3(9, 4, 8),
            new Vector3(3, 2, 11),
            new Vector3(11, 2, 7),
            new Vector3(6, 9, 2),
            new Vector3(8, 4, 10)
        };

        lines[10] = new List<Vector3>
        {
            new Vector3(9, 10, 7),
            new Vector3(11, 1, 3),
            new Vector3(1, 8, 1),
            new Vector3(1, 4, 11),
            new Vector3(5, 8, 3)
        };

        lines[11] = new List<Vector3>
        {
            new Vector3(8, 10, 8),
            new Vector3(2, 4, 3),
            new Vector3(11, 9, 5),
            new Vector3(9, 0, 1),
            new Vector3(6, 2, 3)
        };

        lines[12] = new List<Vector3>
        {
            new Vector3(0, 2, 0),
            new Vector3(5, 3, 7),
            new Vector3(11, 10, 11),
            new Vector3(8, 3, 10),
            new Vector3(2, 4, 0)
        };

        lines[13] = new List<Vector3>
        {
            new Vector3(4, 9, 10),
            new Vector3(7, 5, 2),
            new Vector3(1, 4, 6),
            new Vector3(10, 7, 2),
            new Vector3(9, 2, 11)
        };

        lines[14] = new List<Vector3>
        {
            new Vector3(4, 6, 9),
            new Vector3(10, 9, 8),
            new Vector3(11, 6, 1),
            new Vector3(4, 2, 9),
            new Vector3(7, 4, 11)
        };

        lines[15] = new List<Vector3>
        {
            new Vector3(8, 2, 10),
            new Vector3(11, 9, 5),
            new Vector3(10, 1, 0),
            new Vector3(3, 2, 5),
            new Vector3(9, 5, 4)
        };

        // The order of these Add calls fixes each list's index, so row3DefaultLine[i] holds
        // lines[i]; reordering them changes what a given index returns.
        row3DefaultLine.Add(lines[0]);
        row3DefaultLine.Add(lines[1]);
        row3DefaultLine.Add(lines[2]);
        row3DefaultLine.Add(lines[3]);
        row3DefaultLine.Add(lines[4]);
        row3DefaultLine.Add(lines[5]);
        row3DefaultLine.Add(lines[6]);
        row3DefaultLine.Add(lines[7]);
        row3DefaultLine.Add(lines[8]);
        row3DefaultLine.Add(lines[9]);
        row3DefaultLine.Add(lines[10]);
        row3DefaultLine.Add(lines[11]);
        row3DefaultLine.Add(lines[12]);
        row3DefaultLine.Add(lines[13]);
        row3DefaultLine.Add(lines[14]);
        row3DefaultLine.Add(lines[15]);
    }


    /// <summary>
    /// Fills row3linesPoints with 40 lists of five values, each 0, 1 or 2, matching col = 5 entries
    /// and row = 3 possible values; for example lines[3] is { 2, 1, 0, 1, 2 }.
    /// </summary>
    private void InitRow3LinesPoints()
    {
        row3linesPoints = new List<List<int>>();

        List<int>[] lines = new List<int>[40];

        lines[0] = new List<int>() { 1, 1, 1, 1, 1 };
        lines[1] = new List<int>() { 2, 2, 2, 2, 2 };
        lines[2] = new List<int>() { 0, 0, 0, 0, 0 };
        lines[3] = new List<int>() { 2, 1, 0, 1, 2 };
        lines[4] = new List<int>() { 0, 1, 2, 1, 0 };
        lines[5] = new List<int>() { 1, 2, 2, 2, 1 };
        lines[6] = new List<int>() { 1, 0, 0, 0, 1 };
        lines[7] = new List<int>() { 2, 2, 1, 0, 0 };
        lines[8] = new List<int>() { 0, 0, 1, 2, 2 };
        lines[9] = new List<int>() { 1, 0, 1, 2, 1 };
        lines[10] = new List<int>() { 1, 2, 1, 0, 1 };
        lines[11] = new List<int>() { 2, 1, 1, 1, 2 };
        lines[12] = new List<int>() { 0, 1, 1, 1, 0 };
        lines[13] = new List<int>() { 2, 1, 2, 1, 2 };
        lines[14] = new List<int>() { 0, 1, 0, 1, 0 };
        lines[15] = new List<int>() { 1, 1, 2, 1, 1 };
        lines[16] = new List<int>() { 1, 1, 0, 1, 1 };
        lines[17] = new List<int>() { 2, 2, 0, 2, 2 };
        lines[18] = new List<int>() { 0, 0, 2, 0, 0 };
        lines[19] = new List<int>() { 2, 0, 0, 0, 2 };
        lines[20] = new List<int>() { 0, 2, 2, 2, 0 };
        lines[21] = new List<int>() { 1, 0, 2, 0, 1 };
        lines[22] = new List<int>() { 1, 2, 0, 2, 1 };
        lines[23] = new List<int>() { 2, 0, 2, 0, 2 };
        lines[24] = new List<int>() { 0, 2, 0, 2, 0 };
        lines[25] = new List<int>() { 0, 2, 1, 0, 2 };
        lines[26] = new List<int>() { 2, 0, 1, 2, 0 };
        lines[27] = new List<int>() { 2, 0, 1, 0, 2 };
        lines[28] = new List<int>() { 0, 2, 1, 2, 0 };
        lines[29] = new List<int>() { 0, 1, 2, 2, 1 };
        lines[30] = new List<int>() { 2, 1, 0, 0, 1 };
        lines[31] = new List<int>() { 2, 2, 0, 0, 0 };
        lines[32] = new List<int>() { 0, 0, 2, 2, 2 };
        lines[33] = new List<int>() { 1, 2, 0, 1, 0 };
        lines[34] = new List<int>() { 1, 0, 2, 1, 2 };
        lines[35] = new List<int>() { 2, 1, 2, 1, 0 };
        lines[36] = new List<int>() { 0, 1, 0, 1, 2 };
        lines[37] = new List<int>() { 1, 0, 0, 2, 2 };
        lines[38] = new List<int>() { 2, 2, 1, 1, 0 };
        lines[39] = new List<int>() { 0, 0, 1, 1, 2 };

        // Added in index order, so row3linesPoints[k] equals lines[k] for k from 0 to 39.
        row3linesPoints.Add(lines[0]);
        row3linesPoints.Add(lines[1]);
        row3linesPoints.Add(lines[2]);
        row3linesPoints.Add(lines[3]);
        row3linesPoints.Add(lines[4]);
        row3linesPoints.Add(lines[5]);
        row3linesPoints.Add(lines[6]);
        row3linesPoints.Add(lines[7]);
        row3linesPoints.Add(lines[8]);
        row3linesPoints.Add(lines[9]);
        row3linesPoints.Add(lines[10]);
        row3linesPoints.Add(lines[11]);
        row3linesPoints.Add(lines[12]);
        row3linesPoints.Add(lines[13]);
        row3linesPoints.Add(lines[14]);
        row3linesPoints.Add(lines[15]);
        row3linesPoints.Add(lines[16]);
        row3linesPoints.Add(lines[17]);
        row3linesPoints.Add(lines[18]);
        row3linesPoints.Add(lines[19]);
        row3linesPoints.Add(lines[20]);
        row3linesPoints.Add(lines[21]);
        row3linesPoints.Add(lines[22]);
        row3linesPoints.Add(lines[23]);
        row3linesPoints.Add(lines[24]);
        row3linesPoints.Add(lines[25]);
        row3linesPoints.Add(lines[26]);
        row3linesPoints.Add(lines[27]);
        row3linesPoints.Add(lines[28]);
        row3linesPoints.Add(lines[29]);
        row3linesPoints.Add(lines[30]);
        row3linesPoints.Add(lines[31]);
        row3linesPoints.Add(lines[32]);
        row3linesPoints.Add(lines[33]);
        row3linesPoints.Add(lines[34]);
        row3linesPoints.Add(lines[35]);
        row3linesPoints.Add(lines[36]);
        row3linesPoints.Add(lines[37]);
        row3linesPoints.Add(lines[38]);
        row3linesPoints.Add(lines[39]);
    }

    /// <summary>
    /// Redraws until a value passes two checks: it differs from the last returned value, and, if it
    /// is 0 or 11, a second random roll beats its threshold. Values 1 to 10 pass on the first check
    /// alone, so at least nine of every twelve draws end the loop.
    /// </summary>
    public int GetRow3RandomIcon()
    {
        while (true)
        {
            // The integer overload of Range excludes its upper bound, so this yields 0 to 11.
            int icon = UnityEngine.Random.Range(0, 12);
            if (icon != _prevIcon)
            {
                if (icon == 0 || icon == 11)
                {
                    // The threshold is the chance a draw is thrown away: below level 10, 0 is
                    // rejected 40% of the time and 11 is rejected 20% of the time.
                    float value = icon == 0 ? 0.4f : 0.2f;
                    // A missing "level" key falls back to GameDataUtil.DEFAULT_LV; at level 10 or
                    // above the rejection rates rise to 60% for 0 and 30% for 11.
                    if (PlayerPrefs.GetInt("level", GameDataUtil.DEFAULT_LV) >= 10)
                    {
                        value = icon == 0 ? 0.6f : 0.3f;
                    }
                    // Runs after the level check, so during free spins this 0.6 overrides both
                    // earlier thresholds for 11.
                    if (icon == 11 && this.isFreeSpin)
                    {
                        value = 0.6f;
                    }
                    // Worked case: level 5, icon 0, threshold 0.4; a roll of 0.3 fails, nothing is
                    // stored and the loop draws again, while a roll of 0.7 keeps 0.
                    if (UnityEngine.Random.value > value)
                    {
                        _prevIcon = icon;
                        break;
                    }
                }
                else
                {
                    _prevIcon = icon;
                    break;
                }
            }
        }
        // _prevIcon now holds the accepted draw, which becomes the value the next call must avoid.
        return _prevIcon;
    }
}
