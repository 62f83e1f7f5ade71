using UnityEngine;
using UnityEngine.SceneManagement;

public class OverlayScript : MonoBehaviour {

	/// <summary>
	/// Called by the black bars' close clip: reloads Main, whose menu then starts the run that Retrying asks for.
	/// </summary>
	public void ReloadScene(){
		SceneManager.LoadScene ("Main");
	}
}
