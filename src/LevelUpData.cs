/*
 * Keeps a fixed, non-decreasing table of 50 bet amounts in one lazily built instance. From that
 * table it derives the bets open at a given level and a level-based reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelUpData
{
    private static LevelUpData m_Instance;

    private List<int> m_Bets = null;
    private LevelUpData()
    {
        this.m_Bets = new List<int>
        {
            2,
            5,
            10,
            15,
            20,
            20,
            25,
            25,
            50,
            50,
            50,
            50,
            50,
            50,
            100,
            100,
            100,
            100,
            100,
            150,
            150,
            150,
            150,
            150,
            200,
            200,
            200,
            200,
            200,
            250,
            250,
            250,
            250,
            250,
            300,
            300,
            300,
            300,
            300,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            1000
        };
    }

    public static LevelUpData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LevelUpData();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Starts from 1, walks the first lv entries and appends each one unequal to the last item; as
    /// the table never decreases, this drops repeats. lv = 8 gives 1, 2, 5, 10, 15, 20, 25. lv of 0
    /// or less gives just 1, and lv of 50 or more gives all 15 distinct values.
    /// </summary>
    public List<int> GetAllBetsByLv(int lv)
    {
        List<int> items = new List<int> { 1 };

        for (int i = 0, length = this.m_Bets.Count; i < length; ++i)
        {
            if (i <= lv - 1)
            {
                if (items[items.Count - 1] != this.m_Bets[i])
                {
                    items.Add(this.m_Bets[i]);
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Rounds lv / 10 up and multiplies by 100: lv 1 to 10 gives 100, lv 15 gives 200, lv 0 gives
    /// 0.
    /// </summary>
    public int GetCountTimeRewards(int lv)
    {
        return Mathf.CeilToInt((float)lv / 10) * 100;
    }
}
