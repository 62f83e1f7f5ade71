using UnityEngine;

/// <summary>
/// The blob's controls, immunity and death, and the looks that Manager sends to it.
/// </summary>
public class MoveScript : MonoBehaviour {
	public float jumpSpeed = 10; //Upwards velocity given by a jump
	public bool controlsOn; //Off until a run starts; PlayNormal, PlayDaily, the tutorial and the retries toggle it on
	public int controlMode; //0: jump on "Jump"
	public float immuneTimer; //Seconds of immunity left
	private bool dead;
	private Rigidbody2D body;

	void Awake () {
		body = GetComponent<Rigidbody2D> ();
	}

	void Update () {
		if (immuneTimer > 0) {
			immuneTimer -= Time.deltaTime;
		}
		if (controlsOn && controlMode == 0 && Input.GetButtonDown ("Jump")) {
			body.velocity = new Vector2 (body.velocity.x, jumpSpeed);
		}
	}

	public void ToggleControls(){
		controlsOn = !controlsOn;
	}

	public void ChangeControls(int mode){
		controlMode = mode;
	}

	public void MakeImmune(float seconds){
		immuneTimer = seconds;
	}

	public void TurnOffImmune(){
		immuneTimer = 0;
	}

	/// <summary>
	/// throughImmunity says whether the death goes through immunity: the fluid's does, a bullet's or a trap's doesn't.
	/// </summary>
	public void Kill(bool throughImmunity){
		if (dead || (immuneTimer > 0 && !throughImmunity)) {
			return;
		}
		dead = true;
		controlsOn = false;
		body.velocity = new Vector2 (0, 0);
		body.gravityScale = 0;
		GameObject.Find ("Gamemanager").BroadcastMessage ("GameOver");
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Fluid") {
			Kill (true);
		} else if (other.tag == "Trap") {
			Kill (false);
		}
	}

	public void SetEyeSprite(Sprite sprite){
		transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = sprite;
	}

	public void SetSlimeTrailColor(Color color){
		transform.GetChild (1).GetComponent<SpriteRenderer> ().color = color;
	}
}
