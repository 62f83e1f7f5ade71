/*
 * Reads PlayerPrefs flags at scene start to choose whether the main menu shows. A "Retrying" value
 * of 1 or 3 starts play at once, 2 sends the camera to high scores, and any of these is reset to
 * 0. Starting play broadcasts messages to the camera, player, fluid, terrain spawner and game
 * manager, then hides the professor, currency UI and the menu.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	GameObject cam,blob,fluidObj,professor;

    public GameObject gameUI;

	void Start ()
    {

        cam = GameObject.FindGameObjectWithTag("MainCamera");
        blob = GameObject.FindGameObjectWithTag("Player");
        fluidObj = GameObject.FindGameObjectWithTag("Fluid");
		professor = transform.parent.Find("Proffaholder").gameObject;

        // Branches 1 and 3 differ only in the bool passed to BeginSpawning and SetDaily.
        if(PlayerPrefs.GetInt("Retrying") == 1)
        {
            GameObject.Find("Terrain Spawner").BroadcastMessage("BeginSpawning",false);
            GameObject.Find("Gamemanager").BroadcastMessage("SetDaily", false);
            cam.BroadcastMessage("Toggle");
            blob.BroadcastMessage("ToggleControls");
            fluidObj.BroadcastMessage("Toggle");
            gameUI.SetActive(true);
            PlayerPrefs.SetInt("Retrying", 0);
			transform.parent.Find("Proffaholder").gameObject.SetActive(false);
			transform.parent.Find("CurrencyUI").gameObject.SetActive(false);
            gameObject.SetActive(false);
        } else if(PlayerPrefs.GetInt("Retrying") == 2)
        {
            PlayerPrefs.SetInt("Retrying", 0);
            cam.BroadcastMessage("GoToHighScores");
			transform.parent.Find("Proffaholder").gameObject.SetActive(false);
			transform.parent.Find("CurrencyUI").gameObject.SetActive(false);
			gameObject.SetActive(false);
        } else if(PlayerPrefs.GetInt("Retrying") == 3)
        {
            GameObject.Find("Terrain Spawner").BroadcastMessage("BeginSpawning", true);
            GameObject.Find("Gamemanager").BroadcastMessage("SetDaily", true);
            cam.BroadcastMessage("Toggle");
            blob.BroadcastMessage("ToggleControls");
            fluidObj.BroadcastMessage("Toggle");
            gameUI.SetActive(true);
            PlayerPrefs.SetInt("Retrying", 0);
			transform.parent.Find("Proffaholder").gameObject.SetActive(false);
			transform.parent.Find("CurrencyUI").gameObject.SetActive(false);
			gameObject.SetActive(false);
        }

        // This check runs after the Retrying branches, so an unclaimed reward still moves the
        // camera to the capsule machine even if a retry already hid the menu.
        if(PlayerPrefs.GetInt("Reward unclaimed", 0) != 0)
        {
            cam.BroadcastMessage("GoToCapsuleMashine");
            GetComponent<Animator>().SetTrigger("reset");
            gameObject.SetActive(false);
        }
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }

    void OnEnable()
    {
        // Only activates NewItems; nothing here turns it back off.
        if (PlayerPrefs.GetInt("UncheckedNewItems", 0) != 0)
            transform.Find("NewItems").gameObject.SetActive(true);
    }

    void OnDisable()
    {
        // Every path that hides the menu, in Start or MenuDisable, therefore activates the sibling
        // ExitUi.
        transform.parent.Find("ExitUi").gameObject.SetActive(true);
    }

    public void MenuDisable()
    {
        GetComponent<Animator>().SetTrigger("reset");
        gameObject.SetActive(false);
    }

}
