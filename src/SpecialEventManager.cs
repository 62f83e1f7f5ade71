/*
 * Starts terrain special events at random, with odds growing with the height "char" has climbed
 * since the last EndEvent, and broadcasts each one to the terrain spawner.
 */
using UnityEngine;

public class SpecialEventManager : MonoBehaviour {

	private int lastSpawn=0;
	private int travelled;
	private float spawnchance;

	public float chanceFactor;
	private float baseChanceFactor;
	public int eventMinDuration;
	public int eventMaxDuration;

	GameObject terrainSpawner;
	private GameObject blob;

	private bool ongoing;

	// Use this for initialization
	void Start () {
		terrainSpawner = GameObject.Find ("Terrain Spawner");
		blob = GameObject.Find ("char");
		baseChanceFactor = chanceFactor;
	}

	void Update () {
	}

	void BeginSpecialEvent(){
		if (!ongoing) {
			// Zeroing the factor keeps the recomputed chance at zero until EndEvent restores it.
			chanceFactor = 0;
			int eventType = Random.Range(0,0);
			int eventDuration = Random.Range(eventMinDuration ,eventMaxDuration);
			int[] parameters = new int[]{ eventType, eventDuration };
			terrainSpawner.BroadcastMessage ("BeginSpecial", parameters);
			ongoing = true;
		}
	}

	public void TrySpecialEventStart(){
		travelled = (int)blob.transform.position.y;
		// Uses the chance stored by the previous call, then recomputes it: climbing from 100 to
		// 300 with chanceFactor 2 gives 400, roughly a 40% chance on the next call.
		if (spawnchance > Random.Range (0, 1000)) {
			BeginSpecialEvent();
		} 
		spawnchance = (travelled - lastSpawn) * chanceFactor;
	}

	public void EndEvent(){
		lastSpawn = travelled;
		spawnchance = 0;
		chanceFactor = baseChanceFactor;
		ongoing = false;
	}
}
