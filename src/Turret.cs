/*
 * Fires bullets on a timer: once startDelay runs out, it triggers the Shoot animation every
 * rateOfFire seconds. Shoot spawns a bullet 0.2 units nearer in z, gives it the arc range and
 * broadcasts Fire to it. An unset arc, where both values are 0, defaults to 36 to 48.
 */
using UnityEngine;

public class Turret : MonoBehaviour {
	public GameObject bullet;
	public float rateOfFire;
	private float fireCoolDown;
	public float bulletMinArc;
	public float bulletMaxArc;
	private Animator anim;
	public bool disabled;
	public float startDelay;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		fireCoolDown = rateOfFire;
		if (bulletMaxArc == 0 && bulletMinArc == 0){
			bulletMaxArc = 48;
			bulletMinArc = 36;
		}
	}

	// Update is called once per frame
	void Update () {
		if (startDelay > 0) {
			startDelay -= Time.deltaTime;
			return;
		}
		fireCoolDown -= Time.deltaTime;
		// The cooldown keeps falling while the turret is disabled, so if it has run out the turret
		// fires on the first frame after Enable.
		if (fireCoolDown <= 0 && disabled == false) {
			fireCoolDown = rateOfFire;
			anim.SetTrigger("Shoot");
		}
	}

	public void Disable(){
		disabled = true;
	}

	public void Enable(){
		disabled = false;
	}

	public void Shoot(){
		GameObject go = Instantiate (bullet, new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z-0.2F), Quaternion.Euler (0, 0, 0));
		go.GetComponent<BulletScript> ().minArc = bulletMinArc;
		go.GetComponent<BulletScript> ().maxArc = bulletMaxArc;
		go.BroadcastMessage ("Fire");
	}
}
