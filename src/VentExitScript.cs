/*
 * Vent exit trigger: on the first player contact it toggles the player's controls, switches them
 * to mode 0 and toggles the vent camera. An end exit also pushes the player with the launch force
 * and broadcasts EndEvent, and every exit then destroys itself.
 */
using UnityEngine;

public class VentExitScript : MonoBehaviour {

	private MoveScript blob;
	private Collider2D otherCollider;
	private Rigidbody2D blobbody;
	public float launchForceY;
	public float launchForceX;
	private float enterHeight;
	private GameObject gameManager;
	private GameObject cam;
	public bool isEnd;
	private bool triggered;



	void Awake(){
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		blob = player.GetComponent<MoveScript>();
		blobbody = player.GetComponent<Rigidbody2D> ();
		gameManager = GameObject.FindGameObjectWithTag ("Gamemanager");
		cam = GameObject.FindGameObjectWithTag ("MainCamera");
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && !triggered) {
			triggered = true;
			blob.ToggleControls ();
			blob.ChangeControls (0);
			cam.BroadcastMessage ("ToggleVentCamera");
			if (isEnd) {
				blobbody.AddForce (new Vector2 (launchForceX, launchForceY));
				gameManager.BroadcastMessage ("EndEvent");
			}
			Destroy (this.gameObject);
		}
	}
}
