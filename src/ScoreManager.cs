using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The Gamemanager's score and coins: counts the height climbed in a run, spawns and counts the coins,
/// and ends the run when the blob dies.
/// </summary>
public class ScoreManager : MonoBehaviour {
	public GameObject coinHolder; //Prefab holding an inactive coin
	public GameObject blingEffect; //Spawned where a coin is picked up
	public float coinSpawnRange = 2; //Coins spawn between -coinSpawnRange and coinSpawnRange on x
	public int score;
	public bool isDaily;

	private float startHeight; //The height the score counts from
	private bool coinSpecial; //While the coin power-up is on, each coin counts double
	private List<CoinSpawnScript> specialCoins = new List<CoinSpawnScript> ();
	private GameObject blob;

	void Awake () {
		blob = GameObject.FindGameObjectWithTag ("Player");
		startHeight = blob.transform.position.y;
	}

	void Update () {
		int height = (int)(blob.transform.position.y - startHeight);
		if (height > score) {
			score = height;
		}
	}

	public void SetDaily(bool daily){
		isDaily = daily;
	}

	public void RefreshScore(){
		score = 0;
		startHeight = blob.transform.position.y;
	}

	/// <summary>
	/// Once the tutorial is over the score counts from the end zone's height.
	/// </summary>
	public void EndTutorial(float height){
		score = 0;
		startHeight = height;
	}

	public void AddCoin(int amount){
		int coins = PlayerPrefs.GetInt ("totalCoins", 0) + amount * (coinSpecial ? 2 : 1);
		GameSaveManager.AddSaveData (true, "totalCoins", "" + coins);
		GameObject.Find ("GameUi").transform.Find ("Coins").GetComponent<Text> ().text = "" + coins;
	}

	public void ActivateCoinSpecial(){
		coinSpecial = true;
	}

	public void DeactivateCoinSpecial(){
		coinSpecial = false;
	}

	public void SpawnCoinsInNewBlock(float height){
		SpawnCoin (Random.Range (-coinSpawnRange, coinSpawnRange), height, false);
	}

	/// <summary>
	/// x follows from the height alone, so every daily run of a day holds the same coins.
	/// </summary>
	public void SpawnCoinsInNewDailyBlock(float height){
		SpawnCoin (Mathf.Sin (height) * coinSpawnRange, height, false);
	}

	public void SpawnCoinsInNewSpecialBlock(float height){
		SpawnCoin (Random.Range (-coinSpawnRange, coinSpawnRange), height, true);
	}

	void SpawnCoin(float x, float height, bool special){
		GameObject holder = Instantiate (coinHolder, new Vector3 (x, height, 0), Quaternion.Euler (0, 0, 0));
		CoinSpawnScript coins = holder.GetComponent<CoinSpawnScript> ();
		// The coin is inactive until spawned, and inactive objects get no messages, so it spawns first
		coins.Spawn (special);
		coins.AddBlingEffectToCoin (blingEffect);
		if (special) {
			specialCoins.Add (coins);
		}
	}

	/// <summary>
	/// At the end of a vent event the special coins still there go.
	/// </summary>
	public void EndEvent(){
		foreach (CoinSpawnScript coins in specialCoins) {
			if (coins) {
				coins.Despawn ();
			}
		}
		specialCoins.Clear ();
	}

	/// <summary>
	/// The run ends: the fluid stops, the power-ups reset, the score goes to the mode's board,
	/// and the loss popup or, after a daily run, the daily screen shows it.
	/// </summary>
	public void GameOver(){
		GameObject.Find ("fluid").GetComponent<fluid> ().Stop ();
		GetComponent<Manager> ().ResetPowerUps ();
		Social.ReportScore (score, isDaily ? "YOUR_DAILY_LEADERBOARD_ID" : "YOUR_NORMAL_LEADERBOARD_ID", success => {});
		Transform GUI = GameObject.Find ("GUI").transform;
		if (isDaily) {
			GameObject dailyScreen = GUI.Find ("DailyScreen").gameObject;
			dailyScreen.BroadcastMessage ("SetScore", score);
			dailyScreen.BroadcastMessage ("Trigger");
		} else {
			GUI.Find ("LossPopup").gameObject.SetActive (true);
			GUI.Find ("LossPopup/Score").GetComponent<Text> ().text = "" + score;
		}
	}
}
