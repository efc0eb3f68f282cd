/*
 * Picks an id by integer weight: Add records ids with their weights and keeps a running total, and
 * Choice maps a number in the range 0 to ValueTotal−1 onto the id whose cumulative band holds it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BE
{
    public class BEChoice
    {
        private List<int> IDs = new List<int>();
        private List<int> Values = new List<int>();
        public int ValueTotal;
        public void Clear()
        {
            IDs.Clear();
            Values.Clear();
            ValueTotal = 0;
        }
        public void Add(int id, int value)
        {
            if (0 == value)
                return;
            IDs.Add(id);
            Values.Add(value);
            ValueTotal += value;
        }
        public int Choice(int choice)
        {
            if (choice < 0 || ValueTotal <= choice)
                return -1;
            for (int i = 0; i < Values.Count; i++)
            {
                // With weights 3 and 5, choices 0–2 return the first id and 3–7 the second.
                if (choice < Values[i])
                    return IDs[i];
                choice -= Values[i];
            }
            return -1;
        }
    }

}
