/*
 * Builds a random grid maze from biome cell prefabs and fills it. Start sizes the grid from the
 * saved level, picks a biome and instantiates cells named by their grid indices. The checkWalls
 * coroutine then works out each cell's open sides from those names and broadcasts checkNeighbors
 * from the entrance cell, and replies arrive through newConnectedCell. checkFinishedMaze either
 * rebuilds the maze or trims unreachable cells, and findCorners places the exit and extras before
 * it spawns enemies, traps and trap enemies and starts the player.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class mazeManager : MonoBehaviour {

	/// <summary>
	/// Cell prefabs, one per biome. biomeType indexes this array and showLevel maps the same index
	/// to a name, so their order must match.
	/// </summary>
	public GameObject[] cellTypes;

	public IntVector2 mazeSize;

	/// <summary>
	/// Odds of keeping a connector cell: a draw in [0, xLikeliness) at or below 1 removes it, so a
	/// value of 3 drops about one in three.
	/// </summary>
	public float xLikeliness = 3f;
	public float zLikeliness = 3f;

	public bool isForMenu;

	public bool tutorial;
	public bool boss;

	public spawnFrequency enemyRange;
	public spawnFrequency trapRange;
	public spawnFrequency enemyTrapRange;

	public GameObject portalPipe;
	public GameObject survivalPipe;

	public GameObject toadRoom;
	public GameObject survivalRoom;

	public bool debugCorridor;

	private Array allCells;
	/// <summary>
	/// Names of cells reported through newConnectedCell, kept without duplicates.
	/// </summary>
	private Array newCells;
	private Array allCorners;
	/// <summary>
	/// Straight-corridor cells found by checkWalls; every random spawner draws from this list.
	/// </summary>
	private Array allHalls;

	/// <summary>
	/// Y coordinate of the cells. It is also the value that every regeneration call in this file
	/// passes to generateNew.
	/// </summary>
	private int floorHeight = -1;
	private int biomeType;

	/// <summary>
	/// Counts exit picks rejected as too close to the player; once it passes 10, the maze is
	/// rebuilt.
	/// </summary>
	private int exitCounter;

	/// <summary>
	/// Saved level plus one, so a run with no saved level is level 1.
	/// </summary>
	private int currentLevel;

	private string portalType;

	private int chestCount;
	private int crystalCount;
	private int enemyCount;
	private int soldierCount;

	public void Start () {
		if(boss){
			return;
		}
		// The grid side grows by one every three saved levels, starting at 11 and capped at 15. A
		// saved level of 7 gives floor(7/3)+11 = 13.
		int mazeSizeTemp = Mathf.FloorToInt(PlayerPrefs.GetInt("currentLevel") / 3f) + 11;
		mazeSizeTemp = Mathf.Clamp(mazeSizeTemp, 11, 15);

		if(isForMenu){
			mazeSizeTemp = 13;
		}

		mazeSize.x = mazeSizeTemp;
		mazeSize.z = mazeSizeTemp;

		currentLevel = PlayerPrefs.GetInt("currentLevel") + 1;

		// The menu's backdrop maze leaves the saved run's keys alone.
		if(!isForMenu){
			PlayerPrefs.SetInt("defeatedBoss", 0);

			if(currentLevel == 10){
				GameObject lead = GameObject.Find("AndroidLeaderboard");
				if(lead){
					lead.SendMessage("submitAchievement", "stage10");
				}
			}

			// Sets bossNext on levels 4, 10, 16 and so on, where currentLevel + 2 is a multiple of
			// 6.
			if((currentLevel + 2) % 6 == 0){
				PlayerPrefs.SetInt("bossNext", 1);
			}else{
				PlayerPrefs.SetInt("bossNext", 0);
			}
		}

		if(!tutorial){
			// A side of 14 becomes 15, so the last row and column fall on even indices, like the
			// first.
			if(mazeSize.x % 2 == 0){
				mazeSize.x = mazeSize.x + 1;
			}
			if(mazeSize.z % 2 == 0){
				mazeSize.z = mazeSize.z + 1;
			}

			allCells = new Array();
			newCells = new Array();

			// By default the last cell type is left out of the biome draw. When the saved scifi1
			// value is above zero, it is included half the time.
			int arrayLimit = 1;
			if(PlayerPrefs.GetInt("scifi1") > 0){
				int chance = Random.Range(0, 2);
				if(chance == 0){
					arrayLimit = 0;
				}
			}

			biomeType = Random.Range(0, cellTypes.Length - arrayLimit);

			if(!isForMenu){
				PlayerPrefs.SetString("lastBiomeType", cellTypes[biomeType].name);
			}
			generateAllCells(cellTypes[biomeType]);
		}else{
			// The tutorial builds no cells here; only the width is set, for the map camera below.
			mazeSize.x = 13;
		}

		GameObject camera = GameObject.Find("mapCamera");
		if(camera){
			camera.BroadcastMessage("updateSize", mazeSize.x);
		}
	}
	
	/// <summary>
	/// Places cells two units apart. Cells with both indices even are always placed and cells with
	/// both indices odd never are. A cell with one odd index links two neighbours and is dropped at
	/// random, using xLikeliness when x is odd and zLikeliness when z is odd. x0z0 and x0z1 are
	/// always kept, so the entrance always has a neighbour. A null prefab does nothing.
	/// </summary>
	public void generateAllCells(GameObject obj){
		if(!obj){
			return;
		}

		for(int i = 0; i < mazeSize.x; ++i){
			for(int j = 0; j < mazeSize.z; ++j){
				int intType;
				var isValid = true;

				float val;

				intType = i % 2;
				if(intType == 1){
					intType = j % 2;
					if(intType == 1){
						isValid = false;
					}
					val = Random.Range(0f, xLikeliness);
					if(val <= 1){
						isValid = false;
					}
				}else if((j > 1 && i == 0) || i > 0){
					intType = j % 2;
					if(intType == 1){
						val = Random.Range(0f, zLikeliness);
						if(val <= 1){
							isValid = false;
						}
					}
				}

				if(isValid){
					GameObject cell = Instantiate(obj, new Vector3(i * 2, floorHeight, j * 2), Quaternion.Euler(0, 0, 0));
					cell.transform.parent = transform;
					// checkWalls, removeExcess and the portal checks all rely on this xNzM name
					// format.
					cell.transform.name = "x" + i + "z" + j;
					allCells.Add(cell);
				}
			}
		}

		StartCoroutine(checkWalls());
	}

	/// <summary>
	/// After one frame, finds each cell's four neighbours by name, scanning all cells for each
	/// cell. A cell open at both ends of one axis and closed on the other is a straight hall. A
	/// cell with no neighbours is deactivated and removed, with i stepped back so that the next
	/// cell is not skipped. The sides reach addWalls as (left, right, up, down), with x0z0 flagged.
	/// </summary>
	public IEnumerator checkWalls(){
		//First round was to stop weird things
		yield return null;

		allHalls = new Array();

		for(int i = 0; i < allCells.length; ++i){
			var currCell = allCells[i] as GameObject;
			var cellID = currCell.transform.name;
			var yIndex = cellID.IndexOf("z");
			int xVal = int.Parse(cellID.Substring(1, yIndex - 1));
			int zVal = int.Parse(cellID.Substring(yIndex + 1, cellID.Length - yIndex - 1));

			var leftName = "x" + (xVal - 1) + "z" + zVal;
			var rightName = "x" + (xVal + 1) + "z" + zVal;

			var upName = "x" + xVal + "z" + (zVal + 1);
			var downName = "x" + xVal + "z" + (zVal - 1);

			var isLeft = 0;
			var isRight = 0;

			var isUp = 0;
			var isDown = 0;

			for(var j = 0; j < allCells.length; ++j){
				var nextCell = allCells[j] as GameObject;
				var ncName = nextCell.transform.name;

				if(ncName == leftName){
					isLeft = 1;
				}
				if(ncName == rightName){
					isRight = 1;
				}
				if(ncName == upName){
					isUp = 1;
				}
				if(ncName == downName){
					isDown = 1;
				}

			}

			if(((isDown == 1 && isUp == 1) && (isLeft == 0 && isRight == 0)) || ((isLeft == 1 && isRight == 1) && (isUp == 0 && isDown == 0))){
				allHalls.Add(currCell);
			}

			var paths = new Vector4(isLeft, isRight, isUp, isDown);

			if(paths.x == 0 && paths.y == 0 && paths.z == 0 && paths.w == 0){
				currCell.SetActive(false);
				allCells.RemoveAt(i);
				i--;
			}

			if(currCell){
				cellManager cellManage = currCell.GetComponent<cellManager>();
				var isBossCell = false;
				if(currCell.name == "x0z0"){
					isBossCell = true;
				}
				cellManage.addWalls(paths, isBossCell);
			}
		}

		// Index 0 is x0z0: it is created first and never removed as isolated, because x0z1 always
		// exists. The checkNeighbors broadcast therefore starts from the entrance.
		var cell = allCells[0] as GameObject;
		yield return null;
		cell.BroadcastMessage("checkNeighbors");
		yield return null;
		StartCoroutine(checkFinishedMaze());
	}

	public void newConnectedCell(string cellName){
		for(var i = 0; i < newCells.length; ++i){
			string val = newCells[i] as string;
			if(cellName == val){
				return;
			}
		}

		newCells.Add(cellName);
	}

	/// <summary>
	/// Destroys every cell, empties both lists and, when height is below 6, builds a new maze in
	/// the same biome. Start does not run again, so the size and level stay the same.
	/// </summary>
	public void generateNew(int height){
		for(var i = 0; i < allCells.length; ++i){
			var removeCell = allCells[i] as GameObject;
			Destroy(removeCell);
		}
		allCells.Clear();
		allCells = new Array();

		newCells.Clear();
		newCells = new Array();

		if(height < 6){
			generateAllCells(cellTypes[biomeType]);
		}
	}
	
	//Remove all the extra cells that are not reachable from the entrance point
	public IEnumerator checkFinishedMaze(){	
		yield return null;

		if(isForMenu){
			yield return new WaitForSeconds(5f);
		}

		Debug.Log("Walkable Size: " + newCells.length);
		Debug.Log("Total Size: " + allCells.length);

		// At least three quarters of the cells must be reachable: with 100 cells, that is 75. A
		// menu maze that falls short is left as built, with no trimming and no exit.
		float minSize = (allCells.length / 4f) * 3;
		if(newCells.length >= minSize){
			removeExcess();
		}else{
			if(!isForMenu){
				Debug.LogWarning("Maze is not large enough to use, resetting.");
				generateNew(floorHeight);
			}
		}
	}

	/// <summary>
	/// Deactivates and removes every cell whose name is not in newCells, stepping i back after each
	/// removal, then goes on to place the exit.
	/// </summary>
	public void removeExcess(){
		for(var i = 0; i < allCells.length; ++i){
			var isValid = false;

			var currCell = (allCells[i] as GameObject);
			var currName = currCell.name;

			for(var j = 0; j < newCells.length; ++j){
				string val = newCells[j] as string;
				if(val == currName){
					isValid = true;
				}
			}

			if(!isValid){
				currCell.SetActive(false);
				allCells.RemoveAt(i);
				i--;
			}
		}

		findCorners();
	}

	/// <summary>
	/// Collects corners through checkCorner and picks one at random as the exit. The maze is
	/// rebuilt when fewer than 5 corners exist or after more than 10 picks within 10 units of the
	/// player; each such pick retries by calling this method again. The menu maze has no player and
	/// uses a fixed distance of 11, so its first pick passes.
	/// </summary>
	public void findCorners(){
		if(exitCounter > 10){
			Debug.LogWarning("Search for exit occurred too many times. Resetting Maze.");
			
			exitCounter = 0;
			generateNew(floorHeight);
			return;
		}

		allCorners = new Array();

		var numCorners = 0;

		for(var i = 0; i < allCells.length; ++i){
			GameObject currCell = allCells[i] as GameObject;

			cellManager currManager = currCell.GetComponent<cellManager>();
			bool isValid = currManager.checkCorner();
			if(isValid){
				allCorners.Add(currCell);
				numCorners++;
			}
		}

		if(numCorners < 5){
			Debug.LogWarning(numCorners + " corners available was start. Resetting.");
			exitCounter = 0;
			generateNew(floorHeight);
			return;
		}

		Debug.Log(numCorners + " corners found.");

		var mostDistanceCorner = Random.Range(0, allCorners.length);
		var currDistantCell = allCorners[mostDistanceCorner] as GameObject;

		var player = GameObject.Find("Player");
		float distance;
		if (player)
		{
			distance = Vector3.Distance(player.transform.position, currDistantCell.transform.position);
		}else if (isForMenu){
			distance = 11;
		}else{
			Debug.LogError("Maze Manager could not find the player! Stopping generator.");
			return;
		}
		
		if(distance > 10){
			currDistantCell.SendMessage("setAsExit");
		}else{
			Debug.LogWarning("Exit is too close to player. Finding new corner.");
			exitCounter++;
			allCorners.Clear();
			findCorners();
			return;
		}

		// Level 1 always gets a weapon corner and a quest corner, each distinct from the exit and
		// from each other; with at least 5 corners these loops end.
		if(currentLevel == 1){
			Debug.Log("LEVEL 1");
			var secondCorner = Random.Range(0, allCorners.length);
			var thirdCorner = Random.Range(0, allCorners.length);

			while(secondCorner == mostDistanceCorner){
				secondCorner = Random.Range(0, allCorners.length);
			}
			while(thirdCorner == mostDistanceCorner || thirdCorner == secondCorner){
				thirdCorner = Random.Range(0, allCorners.length);
			}

			var secondDistantCell = allCorners[secondCorner] as GameObject;
			var thirdDistantCell = allCorners[thirdCorner] as GameObject;

			Debug.Log("Exit: " + mostDistanceCorner + " | Weapon: " + secondCorner + " | Quest: " + thirdCorner);

			secondDistantCell.BroadcastMessage("forceWeapon", SendMessageOptions.DontRequireReceiver);
			thirdDistantCell.BroadcastMessage("forceQuest", SendMessageOptions.DontRequireReceiver);
		}else{
			// Otherwise one of the two pipes is considered, each half the time, and it then spawns
			// with odds of 1 in 10, so each portal appears on about 1 in 20 levels. Its corner is
			// never the exit or x0z0.
			var chance = Random.Range(0, 2);
			if(chance == 0 && portalPipe){
				var chance2 = Random.Range(0, 10);
				if(chance2 == 0){
					var secondCorner = Random.Range(0, allCorners.length);
					var secondDistantCell = allCorners[secondCorner] as GameObject;

					while(secondCorner == mostDistanceCorner || secondDistantCell.transform.name == "x0z0"){
						secondCorner = Random.Range(0, allCorners.length);
						secondDistantCell = allCorners[secondCorner] as GameObject;
					}

					GameObject cell = allCorners[secondCorner] as GameObject;
					if(cell.transform.position.x == 0 && cell.transform.position.z == 0){
						Debug.LogWarning("Portal tried to spawn in entrance. Portal spawn canceled: " + cell.transform.position);
					}else{
						toadRoom.SetActive(true);
						GameObject pipe = Instantiate(portalPipe, cell.transform.position, Quaternion.Euler(0, 0, 0));
						pipe.transform.parent = cell.transform;

						cell.BroadcastMessage("forcePortal", SendMessageOptions.DontRequireReceiver);
						portalType = "toad";

						Debug.Log("Portal spawned");
					}
				}else{
					Debug.Log("Portal did not spawn based on chance: " + chance2);
				}
			}

			if(chance == 1 && survivalPipe){
				var chance3 = Random.Range(0, 10);
				if(chance3 == 0){
					var secondCorner2 = Random.Range(0, allCorners.length);
					var secondDistantCell2 = allCorners[secondCorner2] as GameObject;

					while(secondCorner2 == mostDistanceCorner || secondDistantCell2.transform.name == "x0z0"){
						secondCorner2 = Random.Range(0, allCorners.length);
						secondDistantCell2 = allCorners[secondCorner2] as GameObject;
					}

					GameObject cell2 = allCorners[secondCorner2] as GameObject;
					if(cell2.transform.position.x == 0 && cell2.transform.position.z == 0){
						Debug.LogWarning("Portal tried to spawn in entrance. Portal spawn canceled: " + cell2.transform.position);
					}else{
						survivalRoom.SetActive(true);
						GameObject pipe = Instantiate(survivalPipe, cell2.transform.position, Quaternion.Euler(0, 0, 0));
						pipe.transform.parent = cell2.transform;

						cell2.BroadcastMessage("forcePortal", SendMessageOptions.DontRequireReceiver);
						portalType = "survival";

						Debug.Log("Portal spawned");
					}
				}else{
					Debug.Log("Portal did not spawn based on chance: " + chance3);
				}
			}
		}

		setRandomEnemies();
		setRandomTraps();
		setRandomTrapEnemies();

		activatePlayer();
		showLevel();
	}

	/// <summary>
	/// Returns "toad" or "survival" once a portal has spawned, otherwise null.
	/// </summary>
	public string getPortalType(){
		return portalType;
	}

	/// <summary>
	/// Maps biomeType 0 to 9 to a display name for uiManager; any other index sends null.
	/// </summary>
	public void showLevel(){
		string level = null;

		if(biomeType == 0){
			level = "Dungeon";
		}
		if(biomeType == 1){
			level = "Cellar";
		}
		if(biomeType == 2){
			level = "Hedge Maze";
		}
		if(biomeType == 3){
			level = "Temple";
		}
		if(biomeType == 4){
			level = "Catacombs";
		}
		if(biomeType == 5){
			level = "Caves";
		}
		if(biomeType == 6){
			level = "Ruins";
		}
		if(biomeType == 7){
			level = "Tundra";
		}
		if(biomeType == 8){
			level = "Jungle";
		}
		if(biomeType == 9){
			level = "Corridor Z";
		}

		var manager = GameObject.Find("uiManager");
		if(manager){
			manager.SendMessage("showLevel", level);
		}
	}

	/// <summary>
	/// Starts the player and passes biomeType on for its lighting. The canvas fade-in is skipped
	/// for the menu maze.
	/// </summary>
	public void activatePlayer(){
		//Put player into maze
		var playerWait = GameObject.Find("Player");
		if(playerWait){
			playerWait.SendMessage("startMoving");
			playerWait.BroadcastMessage("updateLight", biomeType);
		}

		//Start up ui
		if(!isForMenu){
			var canvas = GameObject.Find("Canvas");
			if(canvas){
				canvas.BroadcastMessage("doFadeIn", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Draws random halls until one is active and more than 10 units from the player, then
	/// broadcasts spawnQuestItem there. It gives up after 101 draws, including when no player
	/// exists.
	/// </summary>
	public void setRandomQuestCell(){
		var result = false;
		var itemCheck = 0;
		while(!result){
			var rand = Random.Range(0, allHalls.length);
			GameObject spawnCell = allHalls[rand] as GameObject;

			var player = GameObject.Find("Player");
			if(player){
				var distance = Vector3.Distance(player.transform.position, spawnCell.transform.position);
				if(distance > 10){
					if(spawnCell.activeInHierarchy){
						Debug.Log(spawnCell.name);
						spawnCell.BroadcastMessage("spawnQuestItem");
						result = true;
						break;
					}
				}
			}

			itemCheck++;
			if(itemCheck > 100){
				result = true;
				Debug.LogWarning("No appropriate cell was found for spawning a quest item. Stopping search.");
				break;
			}
		}
	}

	/// <summary>
	/// The count is min at the start level and rises by one per level, plus a random 0 or 1. Above
	/// 10, only half the excess counts, and then it is clamped to min..max. With startLevel 1, min
	/// 2, level 15 and a bonus of 1: 15-1+2+1 = 17, and the excess of 7 halves to 3, giving 13.
	/// </summary>
	public void setRandomEnemies(){
		var enemyCounter = 0;
		var enemiesCheck = 0;
		var enemyTries = 0;

		if(currentLevel >= enemyRange.startLevel){
			var randPlus = Random.Range(0, 2);
			var numEnemies = currentLevel - enemyRange.startLevel + enemyRange.min + randPlus;

			if(numEnemies > 10){
				var toPlus = numEnemies - 10;
				float doPlus = toPlus * (1f / 2f);
				var finalPlus = Mathf.FloorToInt(doPlus);
				numEnemies = 10 + finalPlus;
			}

			numEnemies = Mathf.Clamp(numEnemies, enemyRange.min, enemyRange.max);

			// Only refusals from spawnEnemy count toward the limit of 20 failures. With no player, or
			// no active hall far enough, no draw spawns, so the loop also ends after 100 draws.
			while(enemyCounter < numEnemies && enemyTries++ < 100){
				var rand = Random.Range(0, allHalls.length);
				GameObject spawnCell = allHalls[rand] as GameObject;

				var player = GameObject.Find("Player");
				if(player){
					var distance = Vector3.Distance(player.transform.position, spawnCell.transform.position);
					if(distance > 8){
						if(spawnCell.activeInHierarchy){
							cellManager cellManage = spawnCell.GetComponent<cellManager>();
							if(cellManage.spawnEnemy()){
								enemyCounter++;
							}else{
								enemiesCheck++;
								if(enemiesCheck > 20){
									Debug.LogWarning("Had trouble spawning the required amount of enemies.");
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same loop and limits as setRandomEnemies, but the count has no random bonus and no
	/// halving above 10.
	/// </summary>
	public void setRandomTraps(){
		var trapCounter = 0;
		var trapCheck = 0;
		var trapTries = 0;

		if(currentLevel >= trapRange.startLevel){
			var numTraps = currentLevel - trapRange.startLevel + trapRange.min;
			numTraps = Mathf.Clamp(numTraps, trapRange.min, trapRange.max);

			while(trapCounter < numTraps && trapTries++ < 100){
				var rand = Random.Range(0, allHalls.length);
				GameObject spawnCell = allHalls[rand] as GameObject;

				var player = GameObject.Find("Player");
				if(player){
					var distance = Vector3.Distance(player.transform.position, spawnCell.transform.position);
					if(distance > 8){
						if(spawnCell.activeInHierarchy){
							cellManager cellManage = spawnCell.GetComponent<cellManager>();
							if(cellManage.setTrap()){
								trapCounter++;
							}else{
								trapCheck++;
								if(trapCheck > 20){
									Debug.LogWarning("Had trouble spawning the required amount of traps.");
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Like setRandomTraps, except that halls only need to be more than 2 units from the player.
	/// </summary>
	public void setRandomTrapEnemies(){
		var trapEnemyCounter = 0;
		var trapEnemyCheck = 0;
		var trapEnemyTries = 0;

		if(currentLevel >= enemyTrapRange.startLevel){
			var numTrapEnemies = currentLevel - enemyTrapRange.startLevel + enemyTrapRange.min;
			numTrapEnemies = Mathf.Clamp(numTrapEnemies, enemyTrapRange.min, enemyTrapRange.max);

			while(trapEnemyCounter < numTrapEnemies && trapEnemyTries++ < 100){
				var rand = Random.Range(0, allHalls.length);
				GameObject spawnCell = allHalls[rand] as GameObject;

				var player = GameObject.Find("Player");
				if(player){
					var distance = Vector3.Distance(player.transform.position, spawnCell.transform.position);
					if(distance > 2){
						if(spawnCell.activeInHierarchy){
							cellManager cellManage = spawnCell.GetComponent<cellManager>();
							if(cellManage.spawnTrapEnemy()){
								trapEnemyCounter++;
							}else{
								trapEnemyCheck++;
								if(trapEnemyCheck > 20){
									Debug.LogWarning("Had trouble spawning the required amount of trap enemies.");
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each ID getter returns 1 on its first call and one more on each later call; the counters are
	/// never reset, even when the maze is rebuilt.
	/// </summary>
	public int getChestId(){
		chestCount++;
		return chestCount;
	}

	public int getCrystalId(){
		crystalCount++;
		return crystalCount;
	}

	public int getEnemyId(){
		enemyCount++;
		return enemyCount;
	}

	public int getSoldierId(){
		soldierCount++;
		return soldierCount;
	}
}
