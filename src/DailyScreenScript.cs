using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily challenge's screen. It stays active and shows or hides through its Animator.
/// </summary>
public class DailyScreenScript : MonoBehaviour {
	public GameObject[] hearts; //One icon per daily life
	public GameObject playButton; //Hidden while the screen is closed; DailyPlayButton hides it at 0 lives
	public Text scoreText;

	public void Trigger(){
		GetComponent<Animator> ().SetTrigger ("open");
		ShowHearts ();
	}

	public void SetScore(int score){
		scoreText.text = "" + score;
	}

	public void Close(){
		GetComponent<Animator> ().SetTrigger ("close");
		playButton.SetActive (false);
	}

	public void ReplenishHearts(){
		GameSaveManager.AddSaveData (true, "DailyLives", "3");
		ShowHearts ();
	}

	/// <summary>
	/// A heart per life left, a missing key counting as 3, and the play button.
	/// </summary>
	void ShowHearts(){
		int lives = PlayerPrefs.GetInt ("DailyLives", 3);
		for (int i = 0; i < hearts.Length; i++) {
			if (i < lives) {
				hearts [i].SetActive (true);
			} else {
				hearts [i].GetComponent<HeartIcon> ().Disable ();
			}
		}
		playButton.SetActive (true);
	}
}
