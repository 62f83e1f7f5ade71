/*
 * Lets an animation event mark the GUI intro as finished through the Animator bool GuiAnimDone.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour {
	private Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}
	
	public void SetIdleDone()
	{
		anim.SetBool ("GuiAnimDone",true);
	}
}
