using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class Manager : MonoBehaviour {
	private float powerupTimer; //Timer for the effects of a powerup

	public float heartActiveTime; //Time for which the 'immune mode' is active
	public float empActiveTime; //Time for which an EMP is active
	public float coinsActiveTime; //Time for which a coin magnet is active
	public float slowMotionActiveTime; //Time for which slowmotion is active
	public float slowMotionFactor;
	public float slowMotionResetRampUpFactor;

	private GameObject terrainSpawner; //The terrain spawner in the current scene

	private int activePowerUp; //The currently active power up

	private bool reset = true; //Flag marking if the deactivation methode has been run for every powerup
	private bool pickupSlowMotionDone = true;
	public static bool gameStarted = false;

	void Awake(){
		// Static fields survive scene reloads, so this flag is cleared for each new round.
		Manager.gameStarted = false;
		//Find reference to terrain spawner
		terrainSpawner = GameObject.Find ("Terrain Spawner");

		//Reset time to continue the game when respawning
		Time.timeScale = 1;

		//Find reference to player
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		///Wear the current hat
		player.transform.GetChild(2).gameObject.GetComponent<SpriteSwitch>().spriteTexture 
			= (Texture2D)Resources.Load ("Hats/Hat (" + PlayerPrefs.GetInt("EquipedHat", 0) + ")");

		//Load the current skin
		//If no skin is equiped, equip the first one, which is always avaliable
        if (!PlayerPrefs.HasKey("EquipedSkin"))
        {
            PlayerPrefs.SetInt("EquipedSkin", 0);
            // The Contains check keeps the item from being appended twice to the owned items
            // string.
            if (!PlayerPrefs.GetString("Owned items", "").Contains("56"))
            {
                GameSaveManager.AddSaveData(false, "Owned items", PlayerPrefs.GetString("Owned items", "") + "56");
            }
                
        }
        // Skin indices start at 0, but the resource names start at blob1.
        player.GetComponent<SpriteSwitch>().spriteTexture = (Texture2D)Resources.Load ("Skins/blob" + (PlayerPrefs.GetInt ("EquipedSkin", 0) + 1));

		//Load the current eye color
		Sprite newEyeSprite = (Sprite)Resources.LoadAll ("Skins/blob" + (PlayerPrefs.GetInt ("EquipedSkin", 0) + 1))[6];//Use the 7th sprite in the list, because it is always eyes
		player.BroadcastMessage ("SetEyeSprite", newEyeSprite);
		//Change the current trail color
		player.BroadcastMessage ("SetSlimeTrailColor", ColorMapping.GetColor(PlayerPrefs.GetInt("EquipedSkin")));
        if (PlayerPrefs.GetInt("Intro watched", 0) == 0)
        {
            PlayIntroVideo();
        }
	}

    /// <summary>
    /// Makes the video play on the screen.
    /// </summary>
    public void PlayIntroVideo()
    {
        PlayVideo("introVideo.mp4");
    }


	void Start(){
		//Check for the first launch of the game. Start with the tutorial, if the game is played for the first time
		if (PlayerPrefs.GetInt ("TutorialCleared", 0) == 0)
		{
			terrainSpawner.BroadcastMessage ("BeginTutorial");
			GameObject.Find("AudioManager").BroadcastMessage("PlayNextTrack", "Blobgame");
			GameObject.Find("Gamemanager").BroadcastMessage("SetDaily", false);
            GameObject.Find("Main Camera").BroadcastMessage("Toggle");
            GameObject.Find("char").BroadcastMessage("ToggleControls");
            GameObject.Find("fluid").BroadcastMessage("Toggle");
		    GameObject GUI = GameObject.Find ("GUI");
				GUI.transform.Find ("Menu").gameObject.SetActive (false);
				GUI.transform.Find ("Proffaholder").gameObject.SetActive (false);
				GUI.transform.Find ("CurrencyUI").gameObject.SetActive (false);
				GUI.transform.Find ("GameUi").gameObject.SetActive (true);
		}
	}
		
	/// <summary>
	/// Plays a video with the given name as full screen.
	/// You need to write the video name with the video file extension.
	/// For example: PlayVideo("Entry.mp4");
	/// </summary>
	/// <param name="videoPath">Video path.</param>
	private void PlayVideo(string videoPath){
		StartCoroutine(PlayVideoCoroutine(videoPath));
	}

    /// <summary>
    /// Coroutine to specify the behaviour of the video playback. The video also sets up an info on PlayerPrefs, wether it has been watched or not
    /// </summary>
    /// <returns>The video coroutine.</returns>
    /// <param name="videoPath">Video path.</param>
    private IEnumerator PlayVideoCoroutine(string videoPath)
    {
        Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForEndOfFrame();
        // Once this is set, Awake skips the intro on later loads.
        PlayerPrefs.SetInt("Intro watched", 1);

    }

	void Update(){

		// powerupTimer counts down in scaled time, so while the time scale is below 1 a powerup
		// lasts longer in real seconds.
		if (powerupTimer > 0) //If there is a middle of a powerup running
		{
			powerupTimer -= Time.deltaTime;
			// Heart and coin pickups briefly slow time to 0.666 and ramp back here. Slow motion is
			// left out because it sets its own time scale. At 0.005 per frame, the ramp takes
			// about 67 frames.
			if (!pickupSlowMotionDone && activePowerUp != 3)
			{
				if (Time.timeScale < 1f)
				{
					Time.timeScale += .005f;
				}
				else if (Time.timeScale > 1)
				{
					Time.timeScale = 1f;
					pickupSlowMotionDone = true;
				}
			}
		} else {// When the powerup is over
			// reset stays false until the deactivation finishes, so a case can run over several
			// frames.
			if (!reset) {
				switch (activePowerUp) {
					case 1:
						GameObject.Find("Main Camera").transform.Find("TurboMode").GetComponent<Animator>().SetTrigger("off");
						GameObject.Find("AudioManager").BroadcastMessage("StopHeartPowerUpMusic");
						reset = true;
						break;

					case 2:
						gameObject.BroadcastMessage ("DeactivateCoinSpecial");
						GameObject.Find ("char").transform.Find ("CoinEffect").gameObject.SetActive (false);
						reset = true;
						break;

					case 3:
						// The time scale ramps up by slowMotionResetRampUpFactor each frame. The
						// effects are switched off only once it passes 1, and then it is snapped
						// back to exactly 1.
						if (Time.timeScale <= 1)
						{
							Time.timeScale += slowMotionResetRampUpFactor;
						}
						else
						{
							GameObject.Find ("Main Camera").transform.Find ("SlowmoEffect").gameObject.SetActive (false);
							GameObject.Find ("char").transform.Find ("SlowEffect").gameObject.SetActive (false);
							Time.timeScale = 1.0f;
							reset = true;
						}
						break;
				}
			}
		}
	}

	/// <summary>
	/// Called when the player dies to reset all avaliable powerups
	/// </summary>
	public void ResetPowerUps(){
		// Zeroing the timer makes the next Update run the deactivation case for the active
		// powerup, as long as reset is false.
		powerupTimer = 0;
		GameObject.Find ("char").BroadcastMessage ("TurnOffImmune");
	}

	#region PowerUpActivators
	//==========================================PowerUpActivators=====================================================
	/// <summary>
	/// Activates the heart power up, will make the player immune
	/// </summary>
	public void ActivateHeartPowerUp(){
		EndOtherPowerUp (1);
		activePowerUp = 1;
		MasterAudio.PlaySound3DAtTransform ("powerup", null, 1, null, 0f, null);
		Time.timeScale = 0.666f;
		pickupSlowMotionDone = false;
		GameObject.Find ("Main Camera").transform.Find ("TurboMode").GetComponent<Animator>().SetTrigger("on");
		// The visual and music timer ends 1.2 s before the immunity does. For example, with
		// heartActiveTime 10 the turbo effect stops after 8.8 s, while immunity lasts 10 s.
		powerupTimer = heartActiveTime - 1.2f;
		GameObject.Find ("char").BroadcastMessage ("MakeImmune", heartActiveTime);
		GameObject.Find ("AudioManager").BroadcastMessage ("PlayHeartPowerUpMusic");
		reset = false;
	}
	/// <summary>
	/// Activates the coin power up, will increase the amount of coins received
	/// </summary>
	public void ActivateCoinPowerup(){
		EndOtherPowerUp (2);
		activePowerUp = 2; 
		MasterAudio.PlaySound3DAtTransform ("powerup", null, 1, null, 0f, null); 
		Time.timeScale = 0.666f;
		pickupSlowMotionDone = false;
		powerupTimer = coinsActiveTime;
		gameObject.BroadcastMessage ("ActivateCoinSpecial");
		GameObject.Find ("char").transform.Find ("CoinEffect").gameObject.SetActive (true);
		reset = false;
	}
	/// <summary>
	/// Activates the slow motion power. Which will slow down time
	/// </summary>
	public void ActivateSlowMotion(){
		EndOtherPowerUp (3);
		GameObject.Find ("Main Camera").transform.Find ("SlowmoEffect").gameObject.SetActive (true);
		GameObject.Find ("char").transform.Find ("SlowEffect").gameObject.SetActive (true);
		MasterAudio.PlaySound3DAtTransform("powerup", null, 1, null, 0f, null);
		activePowerUp = 3;
		powerupTimer = slowMotionActiveTime;
		// slowMotionFactor must stay below 1. At 1 the time scale is 0, deltaTime is 0 and the
		// timer never runs out. For example, a factor of 0.4 gives a time scale of 0.6.
		Time.timeScale = 1 -slowMotionFactor;
		reset = false;

	}
	#endregion

	/// <summary>
	/// Runs the deactivation of another powerup that is still running, so its effects end before the new one starts
	/// </summary>
	private void EndOtherPowerUp(int powerUp){
		while (!reset && activePowerUp != powerUp) {
			powerupTimer = 0;
			Update ();
		}
	}

	private GameObject[] GetTraps(){
		return GameObject.FindGameObjectsWithTag ("Trap");
	}
}
