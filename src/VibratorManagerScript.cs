/*
 * Keeps the vibrate setting in PlayerPrefs as 1 or 0; Start overwrites the true default with the
 * stored value, and a missing key reads as 0, which means off.
 */
using UnityEngine;

public class VibratorManagerScript : MonoBehaviour {

	public bool vibrateEnabled = true;

	// Use this for initialization
	void Start () {
		vibrateEnabled = (PlayerPrefs.GetInt ("Vibrate") == 1);
	}

	public void ToggleVibrator(bool value){
		vibrateEnabled = value;
		if (vibrateEnabled) {
			PlayerPrefs.SetInt ("Vibrate", 1);
		} else {
			PlayerPrefs.SetInt ("Vibrate", 0);
		}
	}

	public void Vibrate() {
	}

	static bool isAndroid()
	{
		return true;
	}
}
