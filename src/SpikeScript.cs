/*
 * Sets the Animator's "active" flag when an object tagged Player enters the trigger; offliner
 * clears it again.
 */
using UnityEngine;

public class SpikeScript : MonoBehaviour {


	private Animator anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player") {
			anim.SetBool ("active", true);
		}
	}

	public void offliner(){
		anim.SetBool ("active", false);
	}

	public void Disable () {
	}

	public void Enable () {
	}
}
