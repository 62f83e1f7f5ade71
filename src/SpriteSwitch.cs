using UnityEngine;

/// <summary>
/// Makes the SpriteRenderer on this object show spriteTexture, the sheet of the equipped skin or hat.
/// </summary>
public class SpriteSwitch : MonoBehaviour {
	public Texture2D spriteTexture;

	void Update () {
		GetComponent<SpriteRenderer> ().material.mainTexture = spriteTexture;
	}
}
