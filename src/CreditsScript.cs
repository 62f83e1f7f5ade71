/*
 * Fires the Animator's Reset trigger, then hides the credits object.
 */
using UnityEngine;

public class CreditsScript : MonoBehaviour {

	public void CloseUp()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Reset");
        gameObject.SetActive(false);
    }
}
