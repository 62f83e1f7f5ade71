using UnityEngine;
using UnityEngine.UI;

public class CapsuleMachineButton : MonoBehaviour {

	/// <summary>
	/// Called by the camera on arrival at the machine: the button can be used again.
	/// </summary>
	public void Enable(){
		GetComponent<Button> ().enabled = true;
	}
}
