/*
 * Button handlers that move the game between the menu, shop, settings, capsule machine, daily mode
 * and normal play. Most actions send BroadcastMessage to objects found by tag or name, such as the
 * camera, player, fluid, Gamemanager, Terrain Spawner and DailyScreen. They also fire Animator
 * triggers on the menu, professor and overlay, and write PlayerPrefs keys such as "Retrying" and
 * "DailyLives". Object references are gathered in Awake, so every handler depends on Awake having
 * run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class Buttons : MonoBehaviour {
    GameObject cam;
    GameObject blob;
	public GameObject Overlay;
	GameObject fluidObj;
	Animator BlackBars;
	Animator MenuAnim;
    public GameObject gameui, buyHearts, menu, shopUI, settingsMenu, professor, credits, currencyUi;
    private GameObject musicManager;

	void Awake() {
		// The overlay is activated before its Animator is read, so the black bars start from their
		// "reset" trigger.
		Overlay.SetActive (true);
		BlackBars = Overlay.GetComponent<Animator> ();
		cam = GameObject.FindGameObjectWithTag ("MainCamera");
		blob = GameObject.FindGameObjectWithTag("Player");
	    fluidObj = GameObject.FindGameObjectWithTag("Fluid");
	    MenuAnim = menu.GetComponent<Animator>();
		BlackBars.SetTrigger ("reset");
        // The music object is looked up by name. Every handler that changes track depends on an
        // "AudioManager" object existing at load.
        musicManager = GameObject.Find("AudioManager");
    }
    
    public void retry()
    {
        musicManager.BroadcastMessage("PlayNextTrack", "Blobgame");
        MasterAudio.PlaySound3DAtTransform("button1");
        // Values this class stores in "Retrying": 1 for a normal retry, 3 for a daily retry, 0 for
        // returning to the menu.
        PlayerPrefs.SetInt("Retrying", 1);        
        GameObject.Find("Gamemanager").BroadcastMessage("RefreshScore");      
        BlackBars.SetTrigger ("close");
		gameui.SetActive (true);
		MenuAnim.SetTrigger ("reset");
	}

	public void RetryDaily()
    {
        musicManager.BroadcastMessage("PlayNextTrack", "Blobgame");
        MasterAudio.PlaySound3DAtTransform("button1");
        PlayerPrefs.SetInt ("Retrying", 3);
		// Each daily retry spends a life. With nothing stored, the default of 3 becomes 2.
		PlayerPrefs.SetInt ("DailyLives", PlayerPrefs.GetInt ("DailyLives", 3) - 1);
		BlackBars.SetTrigger ("close");
		gameui.SetActive (true);
		MenuAnim.SetTrigger ("reset");
	}

	public void Settings()
	{
        GameObject.Find("Menu").transform.Find("SelectGameBubble").gameObject.SetActive(false);
		MasterAudio.PlaySound3DAtTransform("button1");
		MenuAnim.SetTrigger ("close");
		professor.GetComponent<Animator>().SetTrigger("PositionClose");
        currencyUi.SetActive(false);
        cam.BroadcastMessage ("GoToSettings");
	}

	public void PlayNormal()
	{
		MasterAudio.PlaySound3DAtTransform ("button1");
		musicManager.BroadcastMessage ("PlayNextTrack", "Blobgame");

        // Passing false tells the spawner and the game manager that this is not a daily run.
        GameObject.Find("Terrain Spawner").BroadcastMessage ("BeginSpawning", false);
        GameObject.Find("Gamemanager").BroadcastMessage ("SetDaily", false);
        GameObject.Find("Gamemanager").BroadcastMessage("RefreshScore");

        // Camera, controls and fluid all receive Toggle-style messages. CameraFollow.Toggle
        // inverts its mode rather than setting it, so these calls enter play mode only when coming
        // from the menu.
        cam.BroadcastMessage ("Toggle");
		blob.BroadcastMessage ("ToggleControls");
		fluidObj.BroadcastMessage ("Toggle");
		MenuAnim.SetTrigger ("close");
		professor.GetComponent<Animator>().SetTrigger("PositionClose");
        currencyUi.SetActive(false);

        gameui.SetActive (true);
	}

	public void PlayDaily()
	{
		MasterAudio.PlaySound3DAtTransform ("button1");
		musicManager.BroadcastMessage ("PlayNextTrack", "Blobgame");

		GameObject.Find ("Terrain Spawner").BroadcastMessage ("BeginSpawning", true);
		GameObject.Find ("Gamemanager").BroadcastMessage ("SetDaily", true);
        GameObject.Find ("Gamemanager").BroadcastMessage ("RefreshScore");

        // Starting a daily run spends a life up front. With nothing stored, 3 becomes 2.
        PlayerPrefs.SetInt ("DailyLives", PlayerPrefs.GetInt ("DailyLives", 3) - 1);
        currencyUi.SetActive(false);

        gameui.SetActive (true);

        cam.BroadcastMessage( "Toggle");
        GameObject.Find("DailyScreen").BroadcastMessage("Close");

        blob.BroadcastMessage("ToggleControls");		
		fluidObj.BroadcastMessage("Toggle");
	}

	public void OpenDailyMenu()
	{
		
        MasterAudio.PlaySound3DAtTransform("button1");
        MenuAnim.SetTrigger("close");
        professor.GetComponent<Animator>().SetTrigger("PositionClose");
        GameObject.Find("DailyScreen").BroadcastMessage("SetScore",0);
        // Transform.Find reaches the DailyScreen child even when it is inactive, which
        // GameObject.Find cannot do.
        GameObject.Find("GUI").transform.Find("DailyScreen").gameObject.BroadcastMessage("Trigger");
	}

	public void Play() {
        GameObject shopTab = GameObject.Find("Menu").transform.Find("SelectGameBubble").gameObject;
        // Each press flips the game-mode selection bubble between shown and hidden.
        shopTab.SetActive(!shopTab.activeInHierarchy) ;
	}

	public void Shop()
	{
        // Opening the shop resets the unseen-items counter and hides the new-items badge.
        PlayerPrefs.SetInt("UncheckedNewItems", 0);
        GameObject.Find("Menu").transform.Find("SelectGameBubble").gameObject.SetActive(false);
        GameObject.Find("Menu").transform.Find("NewItems").gameObject.SetActive(false);
        musicManager.BroadcastMessage("PlayNextTrack", "Blobshop");
        MasterAudio.PlaySound3DAtTransform("button1");
        MenuAnim.SetTrigger ("close");
        professor.GetComponent<Animator>().SetTrigger("PositionClose");
        cam.BroadcastMessage( "GoToShop");        
	}

	public void HighScores()
	{
        MasterAudio.PlaySound3DAtTransform("button1");
        Social.ShowLeaderboardUI(); 
    }

    public void GameOverHighScores()
    {
        MasterAudio.PlaySound3DAtTransform("button1");
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_NORMAL_LEADERBOARD_ID");
    }

    public void DailyHighScores()
    {
        MasterAudio.PlaySound3DAtTransform("button1");
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_DAILY_LEADERBOARD_ID");
    }

    public void CapsuleMashine()
	{
        GameObject.Find("Menu").transform.Find("SelectGameBubble").gameObject.SetActive(false);
        musicManager.BroadcastMessage("PlayNextTrack", "Blobshop");
        MasterAudio.PlaySound3DAtTransform("button1");
        MenuAnim.SetTrigger ("close");

        // Hides the professor's gift bubble and disables its button while the capsule machine is
        // open. CameraFollow turns both back on when the camera returns to the menu.
        professor.transform.Find("GiftBubble").gameObject.SetActive(false);
        professor.transform.Find("Proffamias").gameObject.GetComponent<Button>().enabled = false;

        professor.GetComponent<Animator>().SetTrigger("PositionClose");
        // When the camera arrives at the capsule machine, CameraFollow sends "Enable" to
        // capsuleMachineButton.
        cam.BroadcastMessage( "GoToCapsuleMashine");
	}

	// moves cam back to the menu
	public void Menu()
	{
        // The shop and settings animators get their reset trigger and are then hidden.
        // CameraFollow reactivates the menu, professor and currency UI once the camera nears the
        // menu position.
        GameObject.Find("GUI").transform.Find("ExitUi").gameObject.SetActive(false);
        musicManager.BroadcastMessage("PlayNextTrack", "Blobmenu");
        shopUI.GetComponent<Animator> ().SetTrigger ("reset");
		settingsMenu.GetComponent<Animator> ().SetTrigger ("reset");
		MasterAudio.PlaySound3DAtTransform("button2");
		shopUI.SetActive (false);
		settingsMenu.SetActive (false);
		MenuAnim.SetTrigger ("reset");
		cam.BroadcastMessage ("GoToMenu");
	}

	public void MenuFromCapsuleMachine()
	{
        GameObject.Find("GUI").transform.Find("ExitUi").gameObject.SetActive(false);
        musicManager.BroadcastMessage("PlayNextTrack", "Blobmenu");

		// Differs from Menu only in also sending the professor's PositionClose trigger.
		professor.GetComponent<Animator>().SetTrigger("PositionClose");
		shopUI.GetComponent<Animator> ().SetTrigger ("reset");
		settingsMenu.GetComponent<Animator> ().SetTrigger ("reset");
		MasterAudio.PlaySound3DAtTransform("button2");
		shopUI.SetActive (false);
		settingsMenu.SetActive (false);
		MenuAnim.SetTrigger ("reset");
		cam.BroadcastMessage ("GoToMenu");
	}

	// called by loss popup to go back to main menu
	public void RetryWithMenu()
	{
        musicManager.BroadcastMessage("PlayNextTrack", "Blobmenu");
        MasterAudio.PlaySound3DAtTransform("button2");
        // Storing 0 before the bars close marks this as a return to the menu rather than a retry.
        PlayerPrefs.SetInt ("Retrying", 0);
        BlackBars.SetTrigger("close");
	}

	public void Share()
	{
    }

	public void TokensTab()
	{
		MasterAudio.PlaySound3DAtTransform("button1");
		// Tab indices used by ShopScript.SelectTab: 0 for skins, 1 for hats, 2 for tokens.
		shopUI.GetComponent<ShopScript> ().SelectTab (2);
	}

	public void ShopHatsTab()
	{
        MasterAudio.PlaySound3DAtTransform("button1");
        shopUI.GetComponent<ShopScript> ().SelectTab (1);
	}

	public void ShopSkinsTab()
	{
        MasterAudio.PlaySound3DAtTransform("button1");
        shopUI.GetComponent<ShopScript> ().SelectTab (0);
	}

	public void ExitGame()
	{
		// Clears every PlayerPrefs key, including totalCoins and DailyLives, before quitting.
		PlayerPrefs.DeleteAll ();
		Application.Quit ();
	}

    public void Credits()
    {
        credits.SetActive(true);
    }

    public void CloseCredits()
    {
        // Credits are hidden through an animation trigger instead of SetActive(false).
        credits.GetComponent<Animator>().SetTrigger("Creditsoff");
    }

    public void OpenHeartsMenu()
    {
        buyHearts.SetActive(true);
    }

    public void PlayIntroVideo()
    {
        // Forwards the intro-video request to the game manager by message.
        GameObject.Find("Gamemanager").BroadcastMessage("PlayIntroVideo");
    }

	// Update is called once per frame
	void Update () {
	}
}
