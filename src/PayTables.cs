/*
 * Holds six hard-coded pay table tiers behind a lazily created singleton. GetPayTableVal takes a
 * 1-based tier from 1 to 6. CheckInit builds that tier's PayTableVal on its first request by
 * calling the matching InitLv method, which stores it in the slot one below the tier number. Later
 * calls return that same stored object. Each tier holds an active line count, a required level,
 * wild values, per-symbol payouts keyed by symbol id and match count, and free spins keyed by
 * count.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayTables
{
    public class PayTableVal
    {
        public int lineNum;//激活的线数
        /// <summary>
        /// Level threshold stored per tier, rising from 1 in tier 1 to 20 in tier 6.
        /// </summary>
        public int requireLv;
        /// <summary>
        /// Five entries in every tier, and the first entry is 0 in all of them.
        /// </summary>
        public int[] wild;//wild的价值：就是倍率。

        /// <summary>
        /// Outer keys are symbol ids 2 to 11. Inner keys are match counts; many symbols list only 3
        /// to 5, so looking up count 2 for them finds no key.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> pay;//符号id和个数对应的分数
        /// <summary>
        /// Keyed by counts 3, 4 and 5 in every tier, with no entry for smaller counts.
        /// </summary>
        public Dictionary<int, int> freeSpins;
    }

    /// <summary>
    /// Slots start null and are filled one at a time by CheckInit.
    /// </summary>
    private PayTableVal[] m_PayTableVals;//数组其实就是装的6个档位的数组

    /// <summary>
    /// Created on the first read of Instance; the private constructor keeps other code from
    /// creating a second table set.
    /// </summary>
    private static PayTables m_Instance;
    public static PayTables Instance{
        get{
            if(null==m_Instance){
                m_Instance = new PayTables();
            }
            return m_Instance;
        }
    }


    /// <summary>
    /// lv is 1-based. A value outside 1–6 throws IndexOutOfRangeException in CheckInit before any
    /// tier is built. The returned object is the stored one, so changes a caller makes to it
    /// persist for later callers.
    /// </summary>
    public PayTableVal GetPayTableVal(int lv){
        CheckInit(lv);
        return m_PayTableVals[lv-1];//数组是从0开始计算数量的
    }

    /// <summary>
    /// Builds only while the slot is still null, so each tier is built once and then reused.
    /// </summary>
    void CheckInit(int lv){//初始化这个档位
        if(null==m_PayTableVals[lv-1]){
            // Each InitLv writes slot lv-1, the same index GetPayTableVal reads right after this
            // returns.
            switch(lv){
                case 1:
                    InitLv1();
                    break;
                case 2:
                    InitLv2();
                    break;
                case 3:
                    InitLv3();
                    break;
                case 4:
                    InitLv4();
                    break;
                case 5:
                    InitLv5();
                    break;
                case 6:
                    InitLv6();
                    break;
            }
        }
    }

    private PayTables(){
        // Six slots for tiers 1 to 6, all null until requested.
        m_PayTableVals = new PayTableVal[6];
    }


		/// <summary>
		/// Tier 1 has 9 lines and required level 1; only symbols 10 and 11 pay for two matches, for
		/// example pay[10][2] = 5.
		/// </summary>
		void InitLv1() {
			PayTableVal val = new PayTableVal ();
			val.lineNum = 9;
			val.requireLv = 1;
			val.wild = new int[]{ 0, 10, 30, 100, 250 };
			val.pay = new Dictionary<int, Dictionary<int, int>> ();
			// Dictionary.Add throws on a repeated key, so each symbol id may appear only once per
			// tier.
			val.pay.Add (2, new Dictionary<int, int>{[3] = 2, [4] = 8, [5] = 20});
			val.pay.Add (3, new Dictionary<int, int> { [3] = 2, [4] = 10, [5] = 50 });
			val.pay.Add (4, new Dictionary<int, int> { [3] = 4, [4] = 15, [5] = 30 });
			val.pay.Add (5, new Dictionary<int, int> { [3] = 4, [4] = 20, [5] = 40 });
			val.pay.Add (6, new Dictionary<int, int> { [3] = 4, [4] = 25, [5] = 80 });
			val.pay.Add (7, new Dictionary<int, int> { [3] = 10, [4] = 35, [5] = 100 });
			val.pay.Add (8, new Dictionary<int, int> { [3] = 12, [4] = 40, [5] = 150 });
			val.pay.Add (9, new Dictionary<int, int> { [3] = 12, [4] = 50, [5] = 200 });
			val.pay.Add (10, new Dictionary<int, int> { [2] = 5, [3] = 15, [4] = 50, [5] = 200 });
			val.pay.Add (11, new Dictionary<int, int> { [2] = 5, [3] = 20, [4] = 70, [5] = 300 });
			val.freeSpins = new Dictionary<int, int> { [3] = 3, [4] = 5, [5] = 8 };
			m_PayTableVals [0] = val;
		}

		/// <summary>
		/// Tier 2 has 12 lines and level 3, with the same keys as tier 1; for example, symbol 11
		/// pays 400 for five here against 300 in tier 1.
		/// </summary>
		void InitLv2() {
			PayTableVal val = new PayTableVal ();
			val.lineNum = 12;
			val.requireLv = 3;
			val.wild = new int[]{ 0, 15, 50, 150, 500 };
			val.pay = new Dictionary<int, Dictionary<int, int>> ();
			val.pay.Add (2, new Dictionary<int, int>{[3] = 5, [4] = 15, [5] = 50});
			val.pay.Add (3, new Dictionary<int, int> { [3] = 7, [4] = 20, [5] = 60 });
			val.pay.Add (4, new Dictionary<int, int> { [3] = 10, [4] = 30, [5] = 80 });
			val.pay.Add (5, new Dictionary<int, int> { [3] = 15, [4] = 50, [5] = 100 });
			val.pay.Add (6, new Dictionary<int, int> { [3] = 20, [4] = 75, [5] = 150 });
			val.pay.Add (7, new Dictionary<int, int> { [3] = 25, [4] = 100, [5] = 200 });
			val.pay.Add (8, new Dictionary<int, int> { [3] = 30, [4] = 100, [5] = 250 });
			val.pay.Add (9, new Dictionary<int, int> { [3] = 40, [4] = 150, [5] = 300});
			val.pay.Add (10, new Dictionary<int, int> { [2] = 3, [3] = 30, [4] = 150,[5] = 300 });
			val.pay.Add (11, new Dictionary<int, int> { [2] = 5, [3] = 40, [4] = 200, [5] = 400 });
			val.freeSpins = new Dictionary<int, int> { [3] = 3, [4] = 5, [5] = 8 };
			m_PayTableVals [1] = val;
		}

		/// <summary>
		/// Tier 3 has 15 lines and level 8. Symbols 9 to 11 pay for two matches, and five counts
		/// give 10 free spins instead of 8.
		/// </summary>
		void InitLv3() {
			PayTableVal val = new PayTableVal ();
			val.lineNum = 15;
			val.requireLv = 8;
			val.wild = new int[]{ 0, 30, 80, 250, 600 };
			val.pay = new Dictionary<int, Dictionary<int, int>> ();
			val.pay.Add (2, new Dictionary<int, int>{[3] = 4, [4] = 15, [5] = 50});
			val.pay.Add (3, new Dictionary<int, int> { [3] = 5, [4] = 20, [5] = 60 });
			val.pay.Add (4, new Dictionary<int, int> { [3] = 10, [4] = 30, [5] = 80 });
			val.pay.Add (5, new Dictionary<int, int> { [3] = 15, [4] = 50, [5] = 100 });
			val.pay.Add (6, new Dictionary<int, int> { [3] = 20, [4] = 75, [5] = 150 });
			val.pay.Add (7, new Dictionary<int, int> { [3] = 25, [4] = 100, [5] = 200 });
			val.pay.Add (8, new Dictionary<int, int> { [3] = 25, [4] = 120, [5] = 250 });
			val.pay.Add (9, new Dictionary<int, int> { [2] = 2 ,[3] = 30, [4] = 150, [5] = 300});
			val.pay.Add (10, new Dictionary<int, int> { [2] = 3, [3] = 40, [4] = 200,[5] = 400 });
			val.pay.Add (11, new Dictionary<int, int> { [2] = 4, [3] = 50, [4] = 250, [5] = 500 });
			val.freeSpins = new Dictionary<int, int> { [3] = 3, [4] = 5, [5] = 10 };
			m_PayTableVals [2] = val;
		}

		/// <summary>
		/// Tier 4 has 20 lines and level 12. Only symbol 11 pays for two matches, and the wild
		/// values repeat tier 2's.
		/// </summary>
		void InitLv4() {
			PayTableVal val = new PayTableVal ();
			val.lineNum = 20;
			val.requireLv = 12;
			val.wild = new int[]{ 0, 15, 50, 150, 500 };
			val.pay = new Dictionary<int, Dictionary<int, int>> ();
			val.pay.Add (2, new Dictionary<int, int>{[3] = 3, [4] = 12, [5] = 50});
			val.pay.Add (3, new Dictionary<int, int> { [3] = 4, [4] = 15, [5] = 75 });
			val.pay.Add (4, new Dictionary<int, int> { [3] = 6, [4] = 20, [5] = 100 });
			val.pay.Add (5, new Dictionary<int, int> { [3] = 8, [4] = 30, [5] = 150 });
			val.pay.Add (6, new Dictionary<int, int> { [3] = 10, [4] = 50, [5] = 200 });
			val.pay.Add (7, new Dictionary<int, int> { [3] = 15, [4] = 80, [5] = 250 });
			val.pay.Add (8, new Dictionary<int, int> { [3] = 20, [4] = 100, [5] = 300 });
			val.pay.Add (9, new Dictionary<int, int> { [3] = 25, [4] = 150, [5] = 450});
			val.pay.Add (10, new Dictionary<int, int> { [3] = 30, [4] = 200, [5] = 600 });
			val.pay.Add (11, new Dictionary<int, int> { [2] = 5, [3] = 40, [4] = 250, [5] = 800 });
			val.freeSpins = new Dictionary<int, int> { [3] = 3, [4] = 7, [5] = 10 };
			m_PayTableVals [3] = val;
		}

		/// <summary>
		/// Tier 5 has 30 lines and level 15, and it is the first tier to grant 5 free spins for
		/// count 3.
		/// </summary>
		void InitLv5() {
			PayTableVal val = new PayTableVal ();
			val.lineNum = 30;
			val.requireLv = 15;
			val.wild = new int[]{ 0, 50, 100, 500, 800 };
			val.pay = new Dictionary<int, Dictionary<int, int>> ();
			val.pay.Add (2, new Dictionary<int, int>{[3] = 5, [4] = 15, [5] = 50});
		val.pay.Add (3, new Dictionary<int, int> { [3] = 7, [4] = 20, [5] = 60 });
			val.pay.Add (4, new Dictionary<int, int> { [3] = 10, [4] = 30, [5] = 80 });
			val.pay.Add (5, new Dictionary<int, int> { [3] = 15, [4] = 50, [5] = 100 });
			val.pay.Add (6, new Dictionary<int, int> { [3] = 20, [4] = 75, [5] = 150 });
			val.pay.Add (7, new Dictionary<int, int> { [3] = 25, [4] = 100, [5] = 200 });
			val.pay.Add (8, new Dictionary<int, int> { [3] = 30, [4] = 100, [5] = 250 });
			val.pay.Add (9, new Dictionary<int, int> { [2] = 3, [3] = 40, [4] = 150, [5] = 300});
			val.pay.Add (10, new Dictionary<int, int> { [2] = 4, [3] = 50, [4] = 200, [5] = 400 });
			val.pay.Add (11, new Dictionary<int, int> { [2] = 5, [3] = 60, [4] = 250, [5] = 500 });
			val.freeSpins = new Dictionary<int, int> { [3] = 5, [4] = 7, [5] = 10 };
			m_PayTableVals [4] = val;
		}

		/// <summary>
		/// Tier 6 has 40 lines and level 20. Symbols 8 to 11 pay for two matches, and symbol 11
		/// reaches 1000 for five.
		/// </summary>
		void InitLv6() {
			PayTableVal val = new PayTableVal ();
			val.lineNum = 40;
			val.requireLv = 20;
			val.wild = new int[]{ 0, 50, 150, 800, 1000 };
			val.pay = new Dictionary<int, Dictionary<int, int>> ();
			val.pay.Add (2, new Dictionary<int, int>{[3] = 5, [4] = 15, [5] = 60});
			val.pay.Add (3, new Dictionary<int, int> { [3] = 7, [4] = 20, [5] = 80 });
			val.pay.Add (4, new Dictionary<int, int> { [3] = 10, [4] = 30, [5] = 100 });
			val.pay.Add (5, new Dictionary<int, int> { [3] = 15, [4] = 50, [5] = 120 });
			val.pay.Add (6, new Dictionary<int, int> { [3] = 20, [4] = 75, [5] = 150 });
			val.pay.Add (7, new Dictionary<int, int> { [3] = 25, [4] = 100, [5] = 300 });
			val.pay.Add (8, new Dictionary<int, int> { [2] = 2, [3] = 30, [4] = 100, [5] = 450 });
			val.pay.Add (9, new Dictionary<int, int> { [2] = 3, [3] = 40, [4] = 150, [5] = 600});
			val.pay.Add (10, new Dictionary<int, int> { [2] = 4, [3] = 50, [4] = 200, [5] = 800 });
			val.pay.Add (11, new Dictionary<int, int> { [2] = 5, [3] = 60, [4] = 250, [5] = 1000 });
			val.freeSpins = new Dictionary<int, int> { [3] = 5, [4] = 7, [5] = 10 };
			m_PayTableVals [5] = val;
		}
}
