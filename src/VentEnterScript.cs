/*
 * Vent entry trigger: on the first player contact it centres the player at x 0, half a unit
 * higher, and sets an upward velocity of flightSpeed. It then toggles the player's controls,
 * broadcasts ResetPowerUps and destroys itself, with entered guarding against repeat contacts
 * before the destroy takes effect.
 */
using UnityEngine;

public class VentEnterScript : MonoBehaviour {
	
	private MoveScript blob;
	private Collider2D otherCollider;
	private Rigidbody2D blobbody;
	private bool entered;
	public float flightSpeed;


	void Awake()
	{
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		blob = player.GetComponent<MoveScript>();
		blobbody = player.GetComponent<Rigidbody2D> ();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && !entered) {
			entered = true;
			blobbody.transform.position = new Vector3 (0, blobbody.transform.position.y+.5f, blobbody.transform.position.z);
			blobbody.velocity = new Vector2 (0, flightSpeed);
			blob.ToggleControls ();
			GameObject.Find ("Gamemanager").BroadcastMessage ("ResetPowerUps");
			Destroy (this.gameObject);
		}
	}
}
