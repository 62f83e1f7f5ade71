/*
 * Manages a child named "coin": forwards the bling effect to it, activates it on Spawn, and on
 * Despawn plays its ending animation for special coins only.
 */
using UnityEngine;

public class CoinSpawnScript : MonoBehaviour {
	GameObject coin;
	bool special;
	void Start () {
		
	}

	void Update () {
		
	}

	// called by spawner
	public void AddBlingEffectToCoin(GameObject effect)
	{
		transform.Find("coin").gameObject.BroadcastMessage ("SetBlingEffect", effect);
	}

    // called by terrain spawner
    public void Spawn(bool special)
    {
        this.special = special;
        transform.Find("coin").gameObject.SetActive(true);
    }

    public void Despawn()
    {
        // Non-special coins are left untouched by Despawn.
        if (special)
        {
            transform.Find("coin").gameObject.GetComponent<Animator>().SetTrigger("ending");
        }
    }
}
