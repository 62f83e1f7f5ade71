using UnityEngine;

public class DailyPlayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // A missing key counts as 3 lives, so the button shows on first run.
        if (PlayerPrefs.GetInt("DailyLives", 3) <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
