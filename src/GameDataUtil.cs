/// <summary>
/// Keeps the player's level, XP and coin balance in PlayerPrefs, with fixed defaults for unset
/// keys. From a level it works out XP thresholds, unlock prices and level-up rewards.
/// </summary>
public class GameDataUtil
{
	public const string KEY_COUNT_DOWN_TIME = "countDownTime";

	public const string KEY_LEVEL = "level";

	public const string KEY_XP = "XP";

	public const string KEY_COIN = "coin";

	public const string KEY_UNLOCK = "unlock";

	public const string KEY_SOUND = "sound";

	public const string KEY_ADS = "ads";

	public const int DEFAULT_COIN = 5000;

	public const int DEFAULT_LV = 1;

	public const int DEFAULT_XP = 0;

	public const int DEFAULT_SOUND = 1;

	public const int DEFAULT_UNLOCK = 0;
	
	public static int GetLv()
	{
		return UnityEngine.PlayerPrefs.GetInt(KEY_LEVEL, DEFAULT_LV);
	}
	
	public static int GetXP()
	{
		return UnityEngine.PlayerPrefs.GetInt(KEY_XP, DEFAULT_XP);
	}
	
	public static int GetCoin()
	{
		return UnityEngine.PlayerPrefs.GetInt(KEY_COIN, DEFAULT_COIN);
	}

	/// <summary>
	/// Adds delta to the stored balance instead of replacing it, so a negative delta spends coins.
	/// </summary>
	public static void SetCoin(int delta)
	{
		UnityEngine.PlayerPrefs.SetInt(KEY_COIN, UnityEngine.PlayerPrefs.GetInt(KEY_COIN, DEFAULT_COIN) + delta);
		UnityEngine.PlayerPrefs.Save();
	}

	public static void SetGlobalCoin(int coin)
	{
		UnityEngine.PlayerPrefs.SetInt(KEY_COIN, coin);
		UnityEngine.PlayerPrefs.Save();
	}

	public static int GetMaxXPByLevel(int lv)
	{
		int firstMaxXP = 1250;
		int secondMaxXP = 1000;
		if (lv == 1)
		{
			return firstMaxXP;
		}
		if (lv == 2)
		{
			return secondMaxXP;
		}
		// From level 3 on, each threshold is the sum of the two before it, so level 3 needs 2250
		// and level 4 needs 3250; any lv below 1 throws.
		int[] maxXPs = new int[lv];
		maxXPs[0] = firstMaxXP;
		maxXPs[1] = secondMaxXP;
		for (int i = 2; i < lv; i++)
		{
			maxXPs[i] = maxXPs[i - 1] + maxXPs[i - 2];
		}
		return maxXPs[lv - 1];
	}

	public static int GetUnlockCoin(int slotRequireLv)
	{
		// Charges 5000 coins per missing level, so a requirement of 5 at level 2 costs 15000.
		return (slotRequireLv - GetLv()) * DEFAULT_COIN;
	}

	public static int GetLevelUpRewards(int lv)
	{
		return (lv - 1) * 50;
	}
}
