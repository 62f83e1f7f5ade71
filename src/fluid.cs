/*
 * A rising body that chases the camera. FixedUpdate pulls it up to at most maxDistanceFromCamera
 * below the camera, and once started it adds speedUpFactor upward force every 5 seconds. The first
 * Jump press while enabled launches it at startingSpeed, shakes the camera and sets
 * Manager.gameStarted.
 */
using UnityEngine;

public class fluid : MonoBehaviour {

	private bool started;
	private bool enabled;
	public float speedUpFactor;
	public float speed;
	public float startingSpeed;
	public float maxDistanceFromCamera;
	private float speedUpTimer;
	private GameObject camera_;
	private CameraFollow cam;
	// Use this for initialization
	void Start () {
		speed = GetComponent<Rigidbody2D> ().velocity.y;
		camera_ = GameObject.FindGameObjectWithTag ("MainCamera");
		cam = camera_.GetComponent<CameraFollow> ();
	}
	
	void FixedUpdate () {
		if(this.transform.position.y < camera_.transform.position.y - maxDistanceFromCamera){
			Vector3 pos = this.transform.position;
			pos.y = camera_.transform.position.y - maxDistanceFromCamera;
			this.transform.position = pos;
		}

		// The timer starts at 0, so the first push comes on the first physics step after the
		// start, and Stop zeroes the velocity without ending these pushes.
		if (started) {
			if(speedUpTimer <= 0)
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,speedUpFactor));
				speedUpTimer = 5;
			}

			speedUpTimer-=Time.deltaTime;
		}

	}

	void Update(){
		if (!started && enabled && Input.GetButtonDown ("Jump")) {
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, startingSpeed);
			cam.ShakeCamera (.05f, 1.2f);
			started = true;
			Manager.gameStarted = true;
		}
	}

	public void Toggle(){
		enabled = !enabled;
	}

	public void Stop(){
		GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
	}
}
