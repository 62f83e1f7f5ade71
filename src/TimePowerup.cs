/*
 * A pickup that, on its first player contact only, broadcasts ActivateSlowMotion to the manager,
 * plays the Pickup animation and shakes the camera; DestroyThis removes the object.
 */
using UnityEngine;

public class TimePowerup : MonoBehaviour {
	private Animator anim;
	private bool triggered;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	void OnTriggerEnter2D(Collider2D other) {

		if (other.tag == "Player" && !triggered) {
			triggered = true;
			GameObject.Find ("Gamemanager").BroadcastMessage ("ActivateSlowMotion");
			anim.SetTrigger ("Pickup");
			GameObject.Find ("Main Camera").GetComponent<CameraFollow>().ShakeCamera(0.025f, 0.35f);
		}
	}

	public void DestroyThis(){
		Destroy (this.gameObject);
	}
}
