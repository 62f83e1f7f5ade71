/*
 * Handles pausing and quitting. Escape opens the child Exit panel, or quits if the panel is
 * already showing. Backgrounding the app mid-game pauses it once the tutorial is cleared. Pause
 * freezes time and broadcasts toggles to the char and fluid objects, and ExitDismiss reverses
 * both.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ExitMenuScript : MonoBehaviour {
    private GameObject exitUI;
    private GameObject blob;
    private GameObject fluidObj;

    /// <summary>
    /// Stops a second Pause call, made while already paused, from toggling the controls and fluid
    /// back on.
    /// </summary>
    private bool gameRunning = true;

    // Use this for initialization
    void Start()
    {
        blob = GameObject.Find("char");
        exitUI = transform.Find("Exit").gameObject;
        fluidObj = GameObject.Find("fluid");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (exitUI.activeInHierarchy)
            {
                Application.Quit();
            }
            else
            {
                Pause();
            }
        }
    }


    public void OnApplicationPause ( bool paused  ){
        if (paused && Manager.gameStarted == true && PlayerPrefs.GetInt("TutorialCleared", 0) == 1)
        {
            Pause();
        }
        else { }
    }

    void Pause()
    {
        exitUI.SetActive(true);
        if (gameRunning == true && Manager.gameStarted == true)
        {
            gameRunning = false;

            MasterAudio.PlaySound3DAtTransform("button1", null, 1f, null, 0f, null);
            blob.BroadcastMessage("ToggleControls");
            fluidObj.BroadcastMessage("Toggle");

            // A timeScale of zero halts physics and scaled-time updates until ExitDismiss restores
            // it to 1.
            Time.timeScale = 0;
        }
    }

    public void ExitConfirm()
    {
        Application.Quit();
    }

    public void ExitDismiss ()
    {
        MasterAudio.PlaySound3DAtTransform("button1");
        Time.timeScale = 1;
        gameRunning = true;
        // Toggles the controls and fluid back after Pause switched them off during a started game.
        if (Manager.gameStarted == true)
        {
            blob.BroadcastMessage("ToggleControls");
            fluidObj.BroadcastMessage("Toggle");
        }
        exitUI.SetActive(false);
    }
}
