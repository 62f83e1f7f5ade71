using UnityEngine;
using DarkTonic.MasterAudio;

public class BulletScript : MonoBehaviour {
	private GameObject playergo;
	private GameObject burn;
	public GameObject SmallExplosion;
	public float speed;
	public float distanceOffset;
	public AudioClip explo;
	bool canHit;
	Animator anim;
	float startPos;
	public float minArc = 36f;
	public float maxArc = 48f;
	float variedY;
	int heading = 1;

	void Awake () {
		anim = GetComponent<Animator>();
		playergo = GameObject.FindGameObjectWithTag ("Player");
		Object[] burnArray = Resources.LoadAll ("Effects/Burns");
		// Each bullet picks one prefab from Effects/Burns. The int Random.Range excludes its upper
		// bound, so any index is valid, but the folder needs at least one prefab.
		burn = (GameObject)burnArray[Random.Range(0, burnArray.Length)];
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player") {
			// Stopping the body and disabling the collider holds the bullet in place for the hit
			// animation and blocks further trigger hits.
			playergo.BroadcastMessage ("Kill", false);
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
			GetComponent<Rigidbody2D> ().gravityScale = 0;
			GetComponent<BoxCollider2D> ().enabled = false;
			anim.SetTrigger ("hit");
		}else if(other.tag=="Coin")
		{
			//pass though coin
		}else if( other.tag == "Powerup")
		{
			//pass though powerup
		}else if (canHit) {
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
			GetComponent<Rigidbody2D> ().gravityScale = 0;
			GetComponent<BoxCollider2D> ().enabled = false;
			Instantiate(burn,new Vector3(transform.position.x,transform.position.y,transform.position.z-0.5f),Quaternion.Euler(0,0,0));
			anim.SetTrigger ("hit");
		}
	}

	// Fire() is called by bashing blob
	public void Fire()
	{
		startPos = this.transform.position.x;
		variedY = Random.Range (minArc, maxArc);
		// flip our blob if we were spawned on the other side
		if (startPos > 0) {
			heading *= -1;
			Vector3 scaler = transform.localScale;
			scaler.x *= -1;
			transform.localScale = scaler;

			Vector3 exhaust1Scale = transform.GetChild (0).transform.localScale;
			Vector3 exhaust2Scale = transform.GetChild (1).transform.localScale;
			exhaust1Scale.x *= -1;
			exhaust2Scale.x *= -1;
			transform.GetChild (0).transform.localScale = exhaust1Scale;
			transform.GetChild (1).transform.localScale = exhaust2Scale;
		}
		// add force
		GetComponent<Rigidbody2D> ().AddForce (new Vector2 (speed * heading, variedY));
	}

	// called by panic button, destroys bullet without spawning explosions
	public void Remove()
	{
		Destroy (gameObject);
	}

	// called by animation to spawn explosions around bullet
	public void AddExplosion(){
		Instantiate (SmallExplosion, new Vector3 (transform.position.x + Random.Range (-0.38f, 0.38f), transform.position.y + Random.Range (-0.38f, 0.38f), transform.position.z - 0.4f), Quaternion.Euler (0, 0, 0));
	}
	// bullets keep a minimum distance from spawn so they wont kill blob on the other side of the screen
	void Update () {
		if (!canHit) {
			// canHit turns on once |x| is within |startPos| + distanceOffset. With startPos 8 and
			// distanceOffset -2, it turns on at |x| 6 or less.
			if(Mathf.Abs(startPos)+distanceOffset>=Mathf.Abs(this.transform.position.x))
			{
				canHit=true;
			}
		}
	}
}
