/*
 * Handles coin pickup. On first contact with the player, it plays the collect animation, spawns
 * the bling effect supplied by the spawner, sends its multiplier to the game manager, plays a
 * sound and disables its collider. The death animation later calls CollectCoin.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CoinCollect : MonoBehaviour {
    GameObject gameManager;
	GameObject blingEffect;
    Animator anim;
    bool collected;
	int multiplier = 1;

	void Awake()
	{
		anim = this.GetComponent<Animator>();
        gameManager = GameObject.FindGameObjectWithTag ("Gamemanager");
    }

	// called by spawner
	public void SetBlingEffect(GameObject effect)
	{
		blingEffect = effect;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
		// The collected flag blocks a second credit from triggers that fire before the collider is
		// off.
		if (other.tag == "Player" && !collected) {
			collected = true;
			anim.SetTrigger ("collect");
			Instantiate(blingEffect,new Vector3(transform.position.x,transform.position.y,-1.2f),Quaternion.Euler(0,0,0));
			// Sends 1, or 2 after SetDoubled.
			gameManager.BroadcastMessage ("AddCoin", multiplier);
			MasterAudio.PlaySound3DAtTransform("soundpick");
			GetComponent<CircleCollider2D>().enabled = false;
		}
    }

    // called by death animation
    public void CollectCoin()
    {
        // Destroys the parent holder together with the coin.
        Destroy(transform.parent.gameObject);
    }

	public void SetDoubled()
	{
		multiplier = 2;
	}

	public void ResetMultiplier()
	{
		multiplier = 1;
	}
}
