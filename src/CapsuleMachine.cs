using UnityEngine;

public class CapsuleMachine : MonoBehaviour {
	public GameObject capsule; //Prefab of the capsule the machine holds

	/// <summary>
	/// Called by the camera on its way to the machine: a capsule appears in it.
	/// </summary>
	public void ForceSpawnCapsule(){
		GameObject spawned = Instantiate (capsule, transform.position, Quaternion.Euler (0, 0, 0));
		spawned.transform.parent = transform;
	}
}
