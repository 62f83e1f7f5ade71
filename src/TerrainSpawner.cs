/*
 * Builds an endless vertical track by stacking block prefabs 8 units apart as the camera climbs.
 * Start sorts every prefab under Resources/Blocks into easy, medium and hard buckets keyed by a
 * two-letter side code, and also builds the special-event groups and the vent start and end
 * pieces. Once the camera is within 16 units of the next spawn height, Update spawns either a
 * special-event block or a random block whose code fits the previous one. A FIFO queue of prefabs,
 * holding tutorial pieces and vent transitions, always spawns ahead of any random pick.
 * BeginSpawning, BeginTutorial and BeginSpecial feed this loop, and Reset rewinds it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class TerrainSpawner : MonoBehaviour {

	private GameObject cam;
	private GameObject gameManager;
	private int seed;
	private bool canSpawn;
	private int difficulty;
	private int specialAmount;
	private float difficultyF;
	public float difficultyIncreaseFactor;
	public float hardIncreseMultiplyer;
	private int mediumChance;
	private int hardChance;
	/// <summary>
	/// Spawns left in the current special event, counting the queued Start pieces as well as the
	/// group blocks.
	/// </summary>
	private int specialLeft;
	private int specialID;
	public int spawnXPos;
	private int spawnedBlockType;
	private GameObject[][] blocks = new GameObject[3][];
	/// <summary>
	/// Indexed [difficulty: 0 easy, 1 medium, 2 hard][side code 0..8 in the order BB, BR, BL, LL,
	/// LR, LB, RR, RL, RB][variant]; every non-event random block is picked from here.
	/// </summary>
	private GameObject[][][] blocksEntryAndExit = new GameObject[3][][];
	/// <summary>
	/// Only index 0 is used, as [0][event group][variant], after Start has taken out the End and
	/// Start groups and every End or Start piece.
	/// </summary>
	private GameObject[][][] specialBlocks = new GameObject[1][][];
	/// <summary>
	/// Index 0 holds the End group and index 1 the Start group; the first two prefabs of each are
	/// queued when an event ends or begins.
	/// </summary>
	private GameObject[][] ventTransitions = new GameObject[2][];
	/// <summary>
	/// Prefabs waiting to spawn, in order; while it is non-empty SpawnTerrain places its head
	/// instead of the chosen random block.
	/// </summary>
	private ArrayList blockQueue = new ArrayList ();
	//SET THIS START SPAWN POSITION TO SET START
	public float startSpawnPosition = 11.2F; 
	/// <summary>
	/// Y at which the next block is placed; it grows by 8 with each spawn.
	/// </summary>
	private float lastPosition;
	/// <summary>
	/// For each side code of the last block, the codes the next block may have. The next block's
	/// first letter must match the last block's second letter, and codes starting with B are always
	/// allowed. For example, after BR (1) the choices are 0, 1, 2, 6, 7, 8.
	/// </summary>
	private int[][] availableBlockTypesToSpawnNext = new int[9][];
	/// <summary>
	/// True from BeginSpecial until the last event spawn; a further BeginSpecial is ignored while
	/// it is set.
	/// </summary>
	private bool special;
	/// <summary>
	/// Set once a queued piece spawns during an event; it selects the special coin message.
	/// </summary>
	private bool spawningSpecialBlocks;
	/// <summary>
	/// Set by BeginSpawning: daily runs use the date seed, skip TrySpecialEventStart and use the
	/// daily coin message.
	/// </summary>
	private bool isDaily;

	System.Random random = new System.Random();

	private string spawnedBlocks = string.Empty;

	// Use this for initialization
	void Start () {
		availableBlockTypesToSpawnNext [0] = new int[]{
			0,1,2
		};
		availableBlockTypesToSpawnNext [1] = new int[]{
			0,1,2,6,7,8
		};
		availableBlockTypesToSpawnNext [2] = new int[]{
			0,1,2,3,4,5
		};
		availableBlockTypesToSpawnNext [3] = new int[]{
			0,1,2,3,4,5
		};
		availableBlockTypesToSpawnNext [4] = new int[]{
			0,1,2,6,7,8
		};
		availableBlockTypesToSpawnNext [5] = new int[]{
			0,1,2
		};
		availableBlockTypesToSpawnNext [6] = new int[]{
			0,1,2,6,7,8
		};
		availableBlockTypesToSpawnNext [7] = new int[]{
			0,1,2,3,4,5
		};
		availableBlockTypesToSpawnNext [8] = new int[]{
			0,1,2
		};

		lastPosition = startSpawnPosition;
		cam = GameObject.Find ("Main Camera");
		gameManager = GameObject.Find ("Gamemanager");

		GameObject[] blocksAll = Resources.LoadAll<GameObject> ("Blocks");

		ArrayList[] easyBlocks = {
			new ArrayList(),new ArrayList(),new ArrayList(),
			new ArrayList(),new ArrayList(),new ArrayList(),
			new ArrayList(),new ArrayList(),new ArrayList()
		};
		ArrayList[] mediumBlocks = {
			new ArrayList(),new ArrayList(),new ArrayList(),
			new ArrayList(),new ArrayList(),new ArrayList(),
			new ArrayList(),new ArrayList(),new ArrayList()
		};
		ArrayList[] hardBlocks = {
			new ArrayList(),new ArrayList(),new ArrayList(),
			new ArrayList(),new ArrayList(),new ArrayList(),
			new ArrayList(),new ArrayList(),new ArrayList()
		};

		ArrayList specialBlocksArray = new ArrayList ();

		// Names are tested with Contains in the order Easy, Medium, Hard, Special, so a name
		// holding two of these words goes to the first match, and a name holding none is ignored.
		for(int i = 0;i<blocksAll.Length;i++){
			String blockName = blocksAll[i].name;
			if(blockName.Contains("Easy")){
				// Reads the two characters after the word, assuming the name begins with Easy;
				// EasyLR2 goes to bucket 4, and an unrecognised code falls back to bucket 0.
				switch (blockName.Substring(4,2)) {
				case "BB":
					easyBlocks[0].Add(blocksAll[i]);
					break;
				case "BR":
					easyBlocks[1].Add(blocksAll[i]);
					break;
				case "BL":
					easyBlocks[2].Add(blocksAll[i]);
					break;
				case "LL":
					easyBlocks[3].Add(blocksAll[i]);
					break;
				case "LR":
					easyBlocks[4].Add(blocksAll[i]);
					break;
				case "LB":
					easyBlocks[5].Add(blocksAll[i]);
					break;
				case "RR":
					easyBlocks[6].Add(blocksAll[i]);
					break;
				case "RL":
					easyBlocks[7].Add(blocksAll[i]);
					break;
				case "RB":
					easyBlocks[8].Add(blocksAll[i]);
					break;
				default:
					easyBlocks[0].Add(blocksAll[i]);
					break;
				}
			}else if(blockName.Contains("Medium")){
				// Medium has six letters, so the code starts at offset 6.
				switch (blockName.Substring(6,2) ) {
				case "BB":
					mediumBlocks[0].Add(blocksAll[i]);
					break;
				case "BR":
					mediumBlocks[1].Add(blocksAll[i]);
					break;
				case "BL":
					mediumBlocks[2].Add(blocksAll[i]);
					break;
				case "LL":
					mediumBlocks[3].Add(blocksAll[i]);
					break;
				case "LR":
					mediumBlocks[4].Add(blocksAll[i]);
					break;
				case "LB":
					mediumBlocks[5].Add(blocksAll[i]);
					break;
				case "RR":
					mediumBlocks[6].Add(blocksAll[i]);
					break;
				case "RL":
					mediumBlocks[7].Add(blocksAll[i]);
					break;
				case "RB":
					mediumBlocks[8].Add(blocksAll[i]);
					break;
				default:
					mediumBlocks[0].Add(blocksAll[i]);
					break;
				}
			}else if(blockName.Contains("Hard")){
				switch (blockName.Substring(4,2)) {
				case "BB":
					hardBlocks[0].Add(blocksAll[i]);
					break;
				case "BR":
					hardBlocks[1].Add(blocksAll[i]);
					break;
				case "BL":
					hardBlocks[2].Add(blocksAll[i]);
					break;
				case "LL":
					hardBlocks[3].Add(blocksAll[i]);
					break;
				case "LR":
					hardBlocks[4].Add(blocksAll[i]);
					break;
				case "LB":
					hardBlocks[5].Add(blocksAll[i]);
					break;
				case "RR":
					hardBlocks[6].Add(blocksAll[i]);
					break;
				case "RL":
					hardBlocks[7].Add(blocksAll[i]);
					break;
				case "RB":
					hardBlocks[8].Add(blocksAll[i]);
					break;
				default:
					hardBlocks[0].Add(blocksAll[i]);
					break;
				}
			}else if(blockName.Contains("Special")){
				specialBlocksArray.Add(blocksAll[i]);
			}
		}

		// Copies each list into a typed array; an empty bucket becomes a zero-length array.
		blocksEntryAndExit [0] = new GameObject[9][];
		for (int y = 0; y < 9; y++) {
			blocksEntryAndExit[0][y] = new GameObject[easyBlocks[y].Count];
			object[] temp = easyBlocks[y].ToArray ();
			if (temp.Length > 0) {
				for (int k = 0; k < temp.Length; k++) {
					blocksEntryAndExit[0][y][k] = (GameObject)temp[k];
				}
			}
		}

		blocks [0] = new GameObject[easyBlocks [0].Count];
		for (int k = 0; k < easyBlocks[0].Count; k++) {
			blocks[0][k] = (GameObject)easyBlocks[0].ToArray()[k];
		}

		blocksEntryAndExit [1] = new GameObject[9][];
		for (int y = 0; y < 9; y++) {
			blocksEntryAndExit[1][y] = new GameObject[mediumBlocks[y].Count];
			object[] temp = mediumBlocks[y].ToArray ();
			if (temp.Length > 0) {
				for (int k = 0; k < temp.Length; k++) {
					blocksEntryAndExit[1][y][k] = (GameObject)temp[k];
				}
			}
		}

		blocks [1] = new GameObject[mediumBlocks [0].Count];
		for (int k = 0; k < mediumBlocks[0].Count; k++) {
			blocks[1][k] = (GameObject)mediumBlocks[0].ToArray()[k];
		}

		blocksEntryAndExit [2] = new GameObject[9][];
		for (int y = 0; y < 9; y++) {
			blocksEntryAndExit[2][y] = new GameObject[hardBlocks[y].Count];
			object[] temp = hardBlocks[y].ToArray ();
			if (temp.Length > 0) {
				for (int k = 0; k < temp.Length; k++) {
					blocksEntryAndExit[2][y][k] = (GameObject)temp[k];
				}
			}
		}

		blocks [2] = new GameObject[hardBlocks [0].Count];
		for (int k = 0; k < hardBlocks[0].Count; k++) {
			blocks[2][k] = (GameObject)hardBlocks[0].ToArray()[k];
		}

		// A group key is a special name with its first six characters cut off and every digit
		// removed, so variants that differ only by number share one key.
		List<string> specialNames = new List<string> ();
		foreach (var item in specialBlocksArray) {
			GameObject gItem = (GameObject)item;
			string temp = gItem.name.Substring (6);
			temp = Regex.Replace (temp, "[\\d]", string.Empty);
			if (!specialNames.Contains (temp)) {
				specialNames.Add (temp);
			}
		}

		specialBlocks [0] = new GameObject[specialNames.Count][];
		int w = 0;
		// A block joins every group whose key occurs anywhere in its name, so one prefab can sit
		// in more than one group.
		foreach (var item in specialNames) {
			ArrayList specialBlocksChunk = new ArrayList ();
			foreach (var block in specialBlocksArray) {
				GameObject goblock = (GameObject)block;
				if (goblock.name.Contains (item)) {
					specialBlocksChunk.Add (block);
				}
			}
			specialBlocks [0] [w] = new GameObject[specialBlocksChunk.Count];
			for (int y = 0; y < specialBlocksChunk.Count; y++) {
				specialBlocks [0] [w] [y] = (GameObject)specialBlocksChunk.ToArray () [y];
			}
			w++;
		}

		// The groups whose keys contain End and Start become the vent transitions and are then
		// dropped from the event groups, so eventids[0] in BeginSpecial indexes only the remaining
		// groups.
		ventTransitions [0] = specialBlocks [0] [specialNames.FindIndex (x => x.Contains ("End"))];
		ventTransitions [1] = specialBlocks [0] [specialNames.FindIndex (x => x.Contains ("Start"))];
		List<int> transitionIndices = new List<int> ();
		transitionIndices.Add (specialNames.FindIndex (x => x.Contains ("End")));
		transitionIndices.Add (specialNames.FindIndex (x => x.Contains ("Start")));
		foreach (int item in transitionIndices) {
			specialBlocks [0] [item] = null;
		}

		// Compacts the array by skipping the two nulled slots, and keeps the remaining groups in
		// their order.
		GameObject[][] blocksTemp = new GameObject[specialBlocks [0].Length - transitionIndices.Count][];
		int z = 0;
		for (int y = 0; y < specialBlocks[0].Length; y++) {
			if (specialBlocks [0] [y] != null) {
				blocksTemp [z] = specialBlocks [0] [y];
				z++;
			}
		
		}

		specialBlocks [0] = blocksTemp;

		specialAmount = specialBlocks [0].Length;

		// Removes from each event group every prefab whose own name contains End or Start, so
		// events draw only their middle pieces.
		for (int h = 0; h < specialBlocks[0].Length; h++) {
			ArrayList aL = new ArrayList();
			aL.AddRange (specialBlocks [0] [h]);
			ArrayList toRemove = new ArrayList ();
			foreach (var item in aL) {
				GameObject temp = (GameObject)item;
				if (temp.name.Contains ("End") || temp.name.Contains ("Start")) {
					toRemove.Add (item);
				}
			}

			foreach (var item in toRemove) {
				aL.Remove (item);
			}

			specialBlocks [0] [h] = new GameObject[aL.Count];
			for (int y = 0; y < aL.Count; y++) {
				specialBlocks [0] [h] [y] = (GameObject)aL.ToArray () [y];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Looks up the camera and the manager again whenever the stored reference is gone.
		if (cam == null) {
			cam = GameObject.Find ("Main Camera");
		}

		if (gameManager == null) {
			gameManager = GameObject.Find ("Gamemanager");
		}

		// canSpawn is cleared here and set again only by SpawnTerrain, so at most one block spawns
		// per frame even when the camera is far ahead.
		if (cam.transform.position.y >= lastPosition - 16 && canSpawn == true) {
			canSpawn = false;

			// Event path: every spawn lowers specialLeft, including spawns where the queue
			// supplies a Start piece. With eventids[1] = 5 the run is two Start pieces, then three
			// group blocks, and after the count reaches zero the two End pieces come through the
			// normal path.
			if (specialLeft > 0) {
				int spawnRandom = random.Next (0, specialBlocks[0][specialID].Length);
				specialLeft--;
				SpawnTerrain (0, specialID, spawnRandom, specialBlocks); 

				// Queues the End pieces so they follow the last event block ahead of any random
				// pick.
				if (specialLeft == 0) {
					blockQueue.Add (ventTransitions [0] [0]);
					blockQueue.Add (ventTransitions [0] [1]);
					special = false;
					spawningSpecialBlocks = false;
				}
			} else {
				// Hard is tested first, so hardChance takes the lowest rolls and medium gets only
				// the rolls between hardChance and mediumChance. With mediumChance 30 and
				// hardChance 15, rolls 0 to 14 are hard, 15 to 29 medium and 30 to 99 easy.
				int randomnum = random.Next (0, 100);

				if (hardChance > randomnum) {
					difficulty = 2;
				} else if (mediumChance > randomnum) {
					difficulty = 1;
				} else {
					difficulty = 0;
				}

				// Numbers are drawn here even when a queued block spawns instead; a queued block
				// counts as BB, so a block entering from the bottom follows it.
				int randomBlockType = availableBlockTypesToSpawnNext[spawnedBlockType][random.Next(0, availableBlockTypesToSpawnNext[spawnedBlockType].Length)];
				// Next(0, 0) returns 0 for an empty bucket, so every bucket the table can reach at
				// this difficulty needs at least one prefab for SpawnTerrain to index.
				int spawnRandom = random.Next (0, blocksEntryAndExit [difficulty][randomBlockType].Length);
				spawnedBlocks = spawnedBlocks + "," + spawnRandom;
				bool queued = blockQueue.Count > 0;
				SpawnTerrain (difficulty, randomBlockType, spawnRandom, blocksEntryAndExit); 
				spawnedBlockType = queued ? 0 : randomBlockType;
			}
		}
	}


	/// <summary>
	/// Places one block at the next spawn height: the queue head if there is one, otherwise
	/// blocks_[difficulty][blockType][rand], and the arguments go unused in the queued case. It
	/// then asks for coins 4.5 below that height, moves the height up 8, re-arms Update and raises
	/// both chances. Every spawn, queued ones included, adds difficultyIncreaseFactor; with factor
	/// 0.5 and multiplier 0.5, after 40 spawns mediumChance is 20 and hardChance is 10.
	/// </summary>
	void SpawnTerrain(int difficulty, int blockType, int rand, GameObject[][][] blocks_){
		if (blockQueue.Count > 0) {
			Instantiate ((GameObject)blockQueue.ToArray () [0], new Vector3 (spawnXPos, lastPosition, 0), Quaternion.Euler (0, 0, 0));
			blockQueue.RemoveAt (0);
			// A queued piece spawned during an event starts event spawning; queued pieces outside
			// an event leave the flag unchanged.
			if (special) {
				spawningSpecialBlocks = true;
			}
		} else {
			Instantiate (blocks_[difficulty][blockType][rand], new Vector3 (spawnXPos, lastPosition, 0), Quaternion.Euler (0, 0, 0));
			if (!isDaily) {
				gameManager.BroadcastMessage ("TrySpecialEventStart");
			}
		}
		// The event check comes before the daily check, so event blocks get the special coin
		// message even in a daily run.
		if (spawningSpecialBlocks) {
			gameManager.BroadcastMessage ("SpawnCoinsInNewSpecialBlock", lastPosition-4.5f);
		} else if (isDaily) {
			gameManager.BroadcastMessage ("SpawnCoinsInNewDailyBlock", lastPosition-4.5f);
		} else {
			gameManager.BroadcastMessage ("SpawnCoinsInNewBlock", lastPosition-4.5f);
		}
		lastPosition += 8F;
		canSpawn = true;
		//Difficulty increases as game progresses
		difficultyF += difficultyIncreaseFactor;
		mediumChance = Mathf.RoundToInt (difficultyF);
		hardChance = Mathf.RoundToInt (difficultyF * hardIncreseMultiplyer);
	}

	/// <summary>
	/// Queues every tutorial prefab and enables spawning, so the following spawns take these pieces
	/// in queue order before any random block.
	/// </summary>
	public void BeginTutorial(){
		GameObject[] blocks = Resources.LoadAll<GameObject>("Blocks/Tutorial");
		canSpawn = true;
		foreach (var item in blocks) {
			blockQueue.Add (item);
		}
	}

	/// <summary>
	/// Clears the queue, the difficulty and the event state. canSpawn stays false until
	/// BeginSpawning or BeginTutorial, and the random source and isDaily are kept until
	/// BeginSpawning replaces them.
	/// </summary>
	public void Reset(){
		lastPosition = startSpawnPosition;
		canSpawn = false;
		specialLeft = 0;
		difficulty = 0;
		difficultyF = 0;
		specialAmount = 0;
		mediumChance = 0;
		hardChance = 0;
		specialID = 0;
		spawnedBlockType = 0;
		special = false;
		spawningSpecialBlocks = false;
		blockQueue = new ArrayList ();
	}

		/// <summary>
		/// eventids[0] picks the event group, and eventids[1] is the total spawn count including
		/// the two Start pieces queued here.
		/// </summary>
		public void BeginSpecial(int[] eventids){
		if (!special) {
			specialLeft = eventids[1];
			specialID = eventids [0];
			blockQueue.Add (ventTransitions [1] [0]);
			blockQueue.Add (ventTransitions [1] [1]);
			special = true;
		}
	}

	/// <summary>
	/// Seeded runs derive the seed from the network date: month * 32 + day differs for each day of
	/// a year, and the year divided by it, times 1000 and truncated, becomes the seed, so seeded
	/// runs on the same date share one random sequence. For month 3 and day 10 the divisor is 106.
	/// </summary>
	public void BeginSpawning(bool seeded){
		if (seeded) {
			DateTime time = DateChecker.GetNetworkTime ();
			float ratio = time.Year / (time.Day + (time.Month * 32f));
			seed = (int)(ratio * 1000);
			random = new System.Random (seed);
		}
		isDaily = seeded;
		canSpawn = true;
	}

}
