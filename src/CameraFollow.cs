/*
 * Drives the main camera in two modes. While enabled, it tracks the target vertically at x = 0 and
 * never goes below lowerBound. While not enabled, it glides between menu screens toward a position
 * set by the GoTo methods. During a glide, Update smooth-damps toward camPos, activates the
 * destination's UI once x is within 0.8, and ends the glide within 0.01 on both axes. ShakeCamera
 * adds a random offset for shakeTimer seconds in either mode, and ToggleVentCamera swaps smooth
 * following for snapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFollow : MonoBehaviour {

	// so we can control camera disabling from the buttons
	public GameObject shopUI;
	public GameObject menu;
	public GameObject settingsUI;
    public GameObject currencyUI;
	public GameObject professor;
	public GameObject capsuleMachineButton;
	public GameObject capsuleMachine;
	GameObject blob;
	public float yAxisOffset;

	public float dampTime = 0.15f;
	public Transform target;
	public float lowerBound;
	/// <summary>
	/// Shared by both SmoothDamp calls, so damping velocity carries over between play following and
	/// menu gliding.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	public float shakeTimer;
	public float shakeAmount;
	/// <summary>
	/// This public field hides the inherited Behaviour.enabled, so writing it switches follow mode
	/// without disabling the component.
	/// </summary>
	public bool enabled;
	bool traversing;
	bool traverseTriggered;
	Vector3 camPos;
	float origPosX;
	float origPosY;
	bool inVent;
	/// <summary>
	/// Destination codes used here: 0 menu, 1 settings, 2 shop, 3 capsule machine.
	/// </summary>
	int traverseDestination;

	void Start () {
		blob = GameObject.Find ("char");
	}
	// Update is called once per frame
	void Update () {
		// camera enabled, fly side by side during play
		if (enabled) {
			// camera shake
			if (shakeTimer >= 0) {
				Vector2 xy = Random.insideUnitCircle * shakeAmount;
				// While shaking in play, x jitters around 0 and y follows the target plus
				// yAxisOffset. Below lowerBound, y is pinned to the bound.
				if (target.position.y > lowerBound) {
					transform.position = new Vector3 (0 + xy.x, target.position.y + xy.y + yAxisOffset, -10);
				} else {
					transform.position = new Vector3 (0 + xy.x, lowerBound, -10);
				}
				shakeTimer -= Time.deltaTime;
			}

			// Smooth following resumes only once the shake has run out.
			if (target && shakeTimer <= 0 && !inVent) {
				// Update x-Axis offset
				Vector3 point = GetComponent<Camera> ().WorldToViewportPoint (target.position);

				point.x = 0;
				// Only the y part of delta is used afterward, because x is forced to 0. It moves
				// the camera toward the target's height plus yAxisOffset.
				Vector3 delta = target.position - GetComponent<Camera> ().ViewportToWorldPoint (new Vector3 (0, 0.5f, point.z));
				Vector3 destination = transform.position + delta;
				destination.y += yAxisOffset;
				destination.x = 0;
				if (target.position.y > lowerBound) {
				} else {
					destination.y = lowerBound;
				}
				transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
			} else if (inVent) {
				
				// Inside a vent the camera snaps straight to the target's height with no damping.
				Vector3 destination = target.position;
				destination.x = 0;
				destination.z = -10;
				destination.y += yAxisOffset;
				transform.position = destination;
			}
		}
		// enabled lets us switch between game mode and menu mode
		// camera not enabled, traverse between menu controls
		else if (traversing) {
			transform.position = Vector3.SmoothDamp (transform.position, camPos, ref velocity, 0.5f);
			// Together these checks require arriving within 0.01 on both x and y before the glide
			// stops.
			if (transform.position.x > camPos.x - 0.01f) {
				if (transform.position.x < camPos.x + 0.01f) {
					if (transform.position.y > camPos.y - 0.01f) {
						if (transform.position.y < camPos.y + 0.01f) {
							switch (traverseDestination) {
							case 3:
								capsuleMachineButton.BroadcastMessage ("Enable");
								break;
							default:
								break;
							}
							traversing = false;
						}
					}
				}
			}
			// Only x is tested here. GoToSettings keeps x unchanged, so the settings UI appears on
			// the first frame. GoToShop (camPos.x = -5) opens the shop once x is between -5.8 and
			// -4.2.
			if (transform.position.x > camPos.x - 0.8f) {
				if (transform.position.x < camPos.x + 0.8f) {
					if (!traverseTriggered) {
						switch (traverseDestination) {
						case 0:
							menu.SetActive (true);
							professor.SetActive (true);
                            professor.transform.Find("GiftBubble").gameObject.SetActive(true);
                            professor.transform.Find("Proffamias").gameObject.GetComponent<Button>().enabled = true;
                            currencyUI.SetActive(true);

                            break;
						case 1:
							settingsUI.SetActive (true);
							break;
						case 2:
							shopUI.SetActive (true);
							break;
						case 3:
							professor.SetActive (true);
                            professor.transform.Find("GiftBubble").gameObject.SetActive(false);
                            professor.transform.Find("Proffamias").gameObject.GetComponent<Button>().enabled = false;
                            capsuleMachine.BroadcastMessage ("ForceSpawnCapsule");
							break;
						default:
							break;
						}
						// Makes sure each glide activates its destination UI only once.
						traverseTriggered = true;
					}
				}
			}
			// only shake when the game isnt running
		} else if (shakeTimer > 0) {
			Vector2 xy = Random.insideUnitCircle * shakeAmount;
			if (target.position.y > lowerBound) {
				transform.position = new Vector3 (origPosX + xy.x, origPosY + xy.y, -10);
			} else {
				transform.position = new Vector3 (origPosX + xy.x, lowerBound, -10);
			}
			shakeTimer -= Time.deltaTime;
		}

	}
	// toggles following the player
	public void Toggle()
	{
		enabled = !enabled;
		// Cancels any menu glide, so it won't resume after returning from play.
		traversing = false;
	}

	public void ShakeCamera(float shakePwr, float shakeDur)
	{
		if (enabled) {
			origPosX = transform.position.x;
			shakeAmount = shakePwr;
			shakeTimer = shakeDur;
		} else {
			// In menu mode, a new shake is ignored while one is running, so the origin is never
			// captured mid-shake.
			if (shakeTimer <= 0) {
				origPosX = transform.position.x;
				origPosY = transform.position.y;
				shakeAmount = shakePwr;
				shakeTimer = shakeDur;
			}
		}
	}

	public void GoToSettings()
	{
		traversing = true;
		traverseTriggered = false;
		camPos = transform.position;
		camPos.y = -7.9f;
		traverseDestination = 1; // settings
	}
	public void GoToShop()
	{
		traversing = true;
		traverseTriggered = false;
		camPos = transform.position;
		camPos.x = -5;
		Vector3 pos = blob.transform.position;
		pos.x = -6.5f;
		// Moves the blob aside to x = -6.5 for the shop. GoToMenu puts it back at -1.5.
		blob.transform.position = pos;
		traverseDestination = 2;
	}
	public void GoToCapsuleMashine()
	{
		traversing = true;
		traverseTriggered = false;
		camPos = transform.position;
		camPos.x = 5;
		camPos.y = 0;
		traverseDestination = 3;
	}
	// traverses back the menu
	public void GoToMenu()
	{
		traversing = true;
		traverseTriggered = false;
		camPos = transform.position;
		camPos.x = 0;
		camPos.y = 0;
		Vector3 pos = blob.transform.position;
		pos.x = -1.5f;
		blob.transform.position = pos;
		traverseDestination = 0;
	}

	// traverses back to the menu and opens the leaderboards
	public void GoToHighScores()
	{
		GoToMenu ();
		// The leaderboard opens at once rather than when the glide arrives.
		Social.ShowLeaderboardUI ();
	}

	public void ToggleVentCamera()
	{
		inVent = !inVent;
		// The Airflow child is shown only while vent mode is on.
		transform.Find("Airflow").gameObject.SetActive(inVent);
	}
}
