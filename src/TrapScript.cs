using UnityEngine;

/// <summary>
/// Disable and Enable do nothing here; subclasses can read the protected flag.
/// </summary>
public class TrapScript : MonoBehaviour {

	protected bool disabled;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Disable(){
	}

	public void Enable(){
	}
}
