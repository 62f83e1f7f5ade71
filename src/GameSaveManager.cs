using UnityEngine;

public class GameSaveManager {

	/// <summary>
	/// Saves value under key in PlayerPrefs, as an int when isInt is set (e.g. "totalCoins"), else as text.
	/// </summary>
	public static void AddSaveData(bool isInt, string key, string value){
		if (isInt) {
			PlayerPrefs.SetInt (key, int.Parse (value));
		} else {
			PlayerPrefs.SetString (key, value);
		}
	}
}
