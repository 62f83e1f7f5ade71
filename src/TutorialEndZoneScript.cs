/*
 * Places the tutorial ribbon effect at x 0 at this zone's height. On player contact, and only
 * while PlayerPrefs has not yet recorded the tutorial as cleared, it records it, broadcasts
 * EndTutorial with the zone's y, hides the ribbon sprite, activates the ribbon's first child and
 * destroys the zone.
 */
using UnityEngine;

public class TutorialEndZoneScript : MonoBehaviour {
	private GameObject tutorialEndRibbon;

	// Use this for initialization
	void Start () {
		tutorialEndRibbon = (GameObject)Instantiate(Resources.Load("Effects/tutorialRibbon"));
		tutorialEndRibbon.transform.position = new Vector3(0, this.transform.position.y, tutorialEndRibbon.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			if (PlayerPrefs.GetInt ("TutorialCleared") == 0) {
				PlayerPrefs.SetInt ("TutorialCleared", 1);
				GameObject.FindGameObjectWithTag ("Gamemanager").BroadcastMessage("EndTutorial", transform.position.y);
				tutorialEndRibbon.GetComponent<SpriteRenderer> ().enabled = false;
				tutorialEndRibbon.transform.GetChild (0).gameObject.SetActive (true);
				Destroy (this.gameObject);
			}
		}
	}
}
