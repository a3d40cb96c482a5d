using UnityEngine;

public enum InGameCurrency { coin }

/// <summary>
/// The shooter's save: the guns unlocked and the currency balances in PlayerPrefs.
/// </summary>
public class P6Save {
	private static P6Save _instance;
	public static P6Save instance { get { if (_instance == null) _instance = new P6Save(); return _instance; } }

	// One bit per gun id; gun 0 is always unlocked.
	public int gunUnlock = 1;

	public static void earnCurrency (InGameCurrency currency, int amount) {
		string key = "P6" + currency;
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
	}
}
