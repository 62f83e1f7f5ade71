using UnityEngine;

public class ventcontrols : MonoBehaviour {
	private Collider2D otherCollider;
	private Rigidbody2D blobbody;
	private bool entered;
	public float flightSpeed;
	private float enterHeight;

	void Awake()
	{
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		blobbody=(Rigidbody2D) player.GetComponent(typeof(Rigidbody2D));
	}

	// Update is called once per frame
	void Update () {
		BoxCollider2D boxcollider = GetComponent<BoxCollider2D> ();

		if (otherCollider != null && boxcollider.IsTouching (otherCollider) && entered) {
			blobbody.velocity = new Vector2 (0, 100);

		} else if (  blobbody.transform.position.y >= enterHeight+9 ) {
		}
	}

	/// <summary>
	/// One-shot: stores the player's collider and the entry height and snaps the player to x 0, half a unit up.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && !entered) {
			otherCollider = other;
			enterHeight  = blobbody.transform.position.y;	
			blobbody.transform.position = new Vector3 (0, blobbody.transform.position.y+.5f, blobbody.transform.position.z);
			entered = true;

		}
	}
}
