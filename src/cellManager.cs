/*
 * A maze cell component that turns its neighbour connections into walls, colliders, minimap
 * markers and contents. addWalls receives a Vector4 whose x, y, z and w are 1 where the left,
 * right, up or down side is open and 0 where it is walled. It picks random wall variants, records
 * open sides for the map, classifies the cell shape and may roll a coin. Later calls decide what
 * the cell holds, such as a corner item, gold chest, exit, portal, enemies or a jump pad. They
 * read private flags that addWalls sets (canFill, canSpecial, mapLeft and so on), so addWalls must
 * run first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class questItem {
	public string id;
	public GameObject @object;
}

 [System.SerializableAttribute()]
public class cellManager : MonoBehaviour {
	public GameObject[] leftWalls;
	public GameObject[] rightWalls;
	public GameObject[] upWalls;
	public GameObject[] downWalls;
	
	public Collider leftCollider;
	public Collider rightCollider;
	public Collider upCollider;
	public Collider downCollider;
	
	public GameObject[] enemies;
	public GameObject[] enemies2;
	public GameObject[] enemies3;
	public GameObject[] trapEnemies;
	public GameObject exit;
	public GameObject floor;
	public GameObject trap;
	
	public GameObject crystal;
	public GameObject chest;
	
	public GameObject[] mapWalls;
	/// <summary>
	/// Widens the random roll in addWalls; any roll past the last wall index falls back to index 0.
	/// With 3 walls and the default 4, rolls run 0–11 and index 0 wins for 0 and 3–11, 10 times in
	/// 12.
	/// </summary>
	public int wallVariation = 4;
	public GameObject mapCrystal;
	public GameObject jailCell;
	
	public checkConnection checkConn;
	
	public bool debugMap;
	public bool isForMenu;
	private bool corner;
	private bool hallway;
	private bool threeWay;
	private bool fourWay;
	private bool elbow;
	
	public GameObject savePeople;
	private bool isStartingCell;
	private bool isExit;
	
	private int cornerAngle;
	private bool mapLeft;
	private bool mapRight;
	private bool mapUp;
	private bool mapDown;
	
	private bool isCrystal;
	
	/// <summary>
	/// Set by addWalls only for dead ends that are neither the starting cell nor already the exit;
	/// addCornerItem does nothing without it.
	/// </summary>
	private bool canFill;
	private GameObject blockingObj;
	
	private bool found;
	
	/// <summary>
	/// Starts true and is cleared when the cell is not a dead end or once an item is placed; it
	/// gates activateSavePeople and activateGoldChest.
	/// </summary>
	private bool canSpecial = true;
	
	public GameObject[] brokenWalls;
	
	public GameObject coinPrefab;
	
	private bool blockedCell;
	private bool spawnedCoin;
	
	public questItem[] questItems;
	
	public GameObject grillChest;
	private GameObject grillObj;
	
	public bool debugChests;
	
	//corridor option
	public bool tutorial;
	public bool tutorialExit;
	public bool corridor;
	
	// applies debug options after a second
	public IEnumerator  Start (){
	if(tutorialExit) isExit = true;
	yield return new WaitForSeconds(1);
	
		if(debugMap) activateMap();
		if(debugChests) chest.SetActive(true);
	}
	
	// assigns walls to the cell
	public void addWalls (Vector4 check, bool startCell){
		if(startCell) isStartingCell = true;
		int findWall;
		
		// assigns left wall 
		if(check.x == 0){
			// With an empty array the roll is Random.Range(0,0), which gives 0; the length check
			// below then skips activation, but the collider is still enabled.
			findWall = Random.Range(0, leftWalls.Length*wallVariation);
			if(findWall > leftWalls.Length-1) findWall = 0;
			if(leftWalls.Length > 0)leftWalls[findWall].SetActive(true);
			leftCollider.enabled = true;
		} else{
			mapLeft = true;
		}
				
		// assigns right wall 
		if(check.y == 0){
			findWall = Random.Range(0, rightWalls.Length*wallVariation);
			if(findWall > rightWalls.Length-1) findWall = 0;
			if(rightWalls.Length > 0)rightWalls[findWall].SetActive(true);
			rightCollider.enabled = true;
		} else{
			mapRight = true;
		}
		
		// assigns upper wall 
		if(check.z == 0){
			findWall = Random.Range(0, upWalls.Length*wallVariation);
			if(findWall > upWalls.Length-1) findWall = 0;
			if(upWalls.Length > 0)upWalls[findWall].SetActive(true);
			upCollider.enabled = true;
		} else{
			mapUp = true;
		}
		
		// assigns lower wall 
		if(check.w == 0){
			findWall = Random.Range(0, downWalls.Length*wallVariation);
			if(findWall > downWalls.Length-1) findWall = 0;
			if(downWalls.Length > 0)downWalls[findWall].SetActive(true);
			downCollider.enabled = true;
		} else{
			mapDown = true;
		}
		
		// checks if the cell is a dead end
		float controlCheck = check.x + check.y + check.z + check.w;
		if(controlCheck == 1){
			corner = true;
			// The starting cell and an exit cell never receive a corner item.
			if(!isStartingCell && !isExit)canFill = true;
			cornerOrientation(check);
		} else {
			// Only dead ends may hold a special item, so every other cell loses that option here.
			canSpecial = false;
		}
		
		// checks if the cell is a 3 way path
		if(controlCheck == 3){
			// Junctions and elbows roll a coin unless this is the starting cell.
			if(!startCell)spawnCoin();
			threeWay = true;
		}
		
		// checks if the cell is a 4 way path
		if(controlCheck == 4){
			fourWay = true;
			if(!startCell)spawnCoin();
		}
		
		// checks if the cell is an elbow
		if(check.x == 0 && check.y == 1 && check.z == 0 && check.w == 1 ||
		   check.x == 0 && check.y == 1 && check.z == 1 && check.w == 0 ||
		   check.x == 1 && check.y == 0 && check.z == 1 && check.w == 0 ||
		   check.x == 1 && check.y == 0 && check.z == 0 && check.w == 1
		){
			elbow = true;
			if(!startCell)spawnCoin();
		}
		
		// checks if the cell is a hallway
		if(check.x == 0 && check.y == 0 && controlCheck == 2 ||
		   check.z == 0 && check.w == 0 && controlCheck == 2){
			hallway = true;
			spawnCoin();
		}
		
		// Corridor cells always get a coin; the spawnedCoin flag still limits the cell to one.
		if(corridor) forceSpawnCoin();
	}
	
	/// <summary>
	/// Makes spawnEnemy and spawnTrapEnemy refuse this cell, removes the trap and shows the floor
	/// again, undoing what setTrap hides.
	/// </summary>
	public void setBlockedCell () {
		blockedCell = true;
		Destroy(trap); 
		floor.GetComponent<Renderer>().enabled = true;
	}
	
	//corner item spawner
	public void addCornerItem (bool blocked) {
		if(canFill && !blocked){
			Destroy(savePeople);
			// Rolls 0–4: 0 or 1 (2 in 5) gives a chest; 2–4 (3 in 5) gives a crystal, and the cell
			// also loses its map walls.
			var itemInd = Random.Range(0, 5);
			if(itemInd < 2){
				chest.SetActive(true); 
				canSpecial = false;
				crystal.SetActive(false);
			} else {
				crystal.SetActive(true); 
				canSpecial = false; 
				chest.SetActive(false);
				removeMapWalls();
				isCrystal = true;
			}
		}
	}
	
	/// <summary>
	/// pos 0–3 stands for left, right, up and down. The jail is rotated for that side and moved 0.8
	/// units toward it; any other pos leaves its transform as it is. The cell that is the parent of
	/// orig then records the jail as its blocking object, so setAsExit there destroys it.
	/// </summary>
	public void activateJailCell (int pos, GameObject orig) {
		if(jailCell != null){
			jailCell.SetActive(true);
			if(pos == 0) {
				setEulerY(jailCell.transform, -90);
				setLocalX(jailCell.transform, -0.8f);
			}
			if(pos == 1) {
				setEulerY(jailCell.transform, 90);
				setLocalX(jailCell.transform, 0.8f);
			}
			if(pos == 2) {
				setEulerY(jailCell.transform, 0);
				setLocalZ(jailCell.transform, 0.8f);
			}
			if(pos == 3) {
				setEulerY(jailCell.transform, 180);
				setLocalZ(jailCell.transform, -0.8f);
			}
			cellManager cellComp = orig.transform.parent.transform.GetComponent<cellManager>();
			cellComp.getBlockingDoor(jailCell);
		}
	}
	
	/// <summary>
	/// As with the jail, the wall for side pos is shown and recorded on the parent cell of orig as
	/// its blocking object.
	/// </summary>
	public void activateBreakableWall (int pos, GameObject orig) {
		if(brokenWalls[pos] != null){
			brokenWalls[pos].SetActive(true);
			cellManager cellComp = orig.transform.parent.transform.GetComponent<cellManager>();
			cellComp.getBlockingDoor(brokenWalls[pos]);
		}
	}
	
	/// <summary>
	/// cornerAngle codes the one open side: 0 left, 2 right, 1 up, 3 down. Exit and chest get a
	/// fixed yaw for that side, and savePeople is turned 180 degrees from them.
	/// </summary>
	public void cornerOrientation (Vector4 check) {
		if(check.x == 1){
			 cornerAngle = 0;
			 setEulerY(exit.transform, 90);
			 setEulerY(chest.transform, 90);
			 if(savePeople){
			 	setEulerY(savePeople.transform, -90);
			 } 
		}
		
		if(check.y == 1){
			 cornerAngle = 2;
			 setEulerY(exit.transform, -90);
			 setEulerY(chest.transform, -90);
			 if(savePeople){
			 	setEulerY(savePeople.transform, 90);
			 }
		}
		
		if(check.z == 1){
			 cornerAngle = 1;
			 setEulerY(exit.transform, 180);
			 setEulerY(chest.transform, 180);
			 if(savePeople){
			 	setEulerY(savePeople.transform, 0);
			 }
		}
		
		if(check.w == 1){
			 cornerAngle = 3;
			 setEulerY(exit.transform, 0);
			 setEulerY(chest.transform, 0);
			 if(savePeople){
			 	setEulerY(savePeople.transform, 180);
			 }
		}
	}
	
	// set cell as exit cell.
	 public void setAsExit () {
		// Destroys any blocking jail or wall recorded through getBlockingDoor, and any grill
		// chest, before hiding the floor and showing the exit.
		if(blockingObj)Destroy(blockingObj);
		isExit = true;
		if(grillObj)Destroy(grillObj);
		crystal.SetActive(false);
		chest.SetActive(false);
		exit.SetActive(true);
		floor.SetActive(false);
		if(savePeople)savePeople.SetActive(false);
		// If compass1 is above 0, the exit flashes green on the map right away.
		if(PlayerPrefs.GetInt("compass1") > 0)showExit();
	}
	
	//activate savePeople
	public void activateSavePeople () {
		if(canSpecial)savePeople.SetActive(true);
		else Debug.LogWarning("Save people was attempted to be activated when it shouldn't! " + transform.name); 
	}
	
	/// activate goldChest
	public void activateGoldChest () {
		if(canSpecial){
			// A roll of 0 (1 in 5) places a grill chest copy at the chest's position, unless the
			// cell is the exit. Other rolls show the chest and tell it to become gold.
			var findGrill = Random.Range(0, 5);
			if(findGrill == 0){
				Debug.Log("GRILL SHOULD HAVE BEEN SPAWNED");
				if(!isExit){
					grillObj = Instantiate(grillChest, chest.transform.position, chest.transform.rotation);
					grillObj.transform.parent = transform;
				}
			} else chest.SetActive(true);
			savePeople.SetActive(false);
			crystal.SetActive(false);
			if(findGrill != 0)chest.BroadcastMessage("setGoldChest");
		} else Debug.LogWarning("Chest was attempted to be set as gold when it shouldn't! " + transform.name); 
		
	}
	
	// checks for blocking object
	public void getBlockingDoor (GameObject other) {
		blockingObj = other;
	}
	
	// removes walls for the map when a shrine is activated
	public void removeMapWalls () {
		// Clearing these flags means a later activateMap draws no walls for this cell.
		mapLeft = false;
		mapRight = false;
		mapUp = false;
		mapDown = false;
		for(var i = 0; i < mapWalls.Length; i++) mapWalls[i].SetActive(false);  
	}
	
	// activates map
	 public void activateMap () {
		// Normally a map wall is shown for each open side recorded by addWalls. In tutorial mode
		// it instead checks whether each collider reference is unassigned.
		if(!tutorial){
			if(mapLeft) mapWalls[0].SetActive(true);
			if(mapRight) mapWalls[1].SetActive(true); 
			if(mapUp) mapWalls[2].SetActive(true); 
			if(mapDown) mapWalls[3].SetActive(true);
		} else {
			if(!leftCollider) mapWalls[0].SetActive(true);
			if(!rightCollider) mapWalls[1].SetActive(true); 
			if(!upCollider) mapWalls[2].SetActive(true); 
			if(!downCollider) mapWalls[3].SetActive(true);
		} 
	}
	
	// deactivates map
	public void deactivateMap (){
		// Only the renderers are turned off; the map wall objects stay active.
		mapWalls[0].GetComponent<Renderer>().enabled = false;
		mapWalls[1].GetComponent<Renderer>().enabled = false;
		mapWalls[2].GetComponent<Renderer>().enabled = false;
		mapWalls[3].GetComponent<Renderer>().enabled = false;
	}
	
	// squarecolor and flicker
	public IEnumerator activateMapSquare (Color setColor){
		// Menu cells light up only if they are dead ends. The found flag makes each cell light
		// only once.
		if(isForMenu && !corner)yield break;
		if (found == false){	
			found =  true;
			mapCrystal.GetComponent<Renderer>().material.color = setColor;
			mapCrystal.SetActive(true); 
			deactivateMap();
			if(!isForMenu){
				// In game the square blinks off and on three times in 0.15 s steps, 0.9 s in all,
				// and ends visible.
				yield return new WaitForSeconds(.15f);
				mapCrystal.SetActive(false);
				yield return new WaitForSeconds(.15f);
				mapCrystal.SetActive(true); 
				yield return new WaitForSeconds(.15f);
				mapCrystal.SetActive(false);
				yield return new WaitForSeconds(.15f);
				mapCrystal.SetActive(true); 
				yield return new WaitForSeconds(.15f);
				mapCrystal.SetActive(false);
				yield return new WaitForSeconds(.15f);
				mapCrystal.SetActive(true); 
			}
		}
	}
	
	// spawnes quest item
	public void spawnQuestItem () {
		// Spawns the first questItems entry whose id equals the manager's current id, at ground
		// level in the cell. Nothing spawns if no object named questManager exists or no id
		// matches.
		var manager = GameObject.Find("questManager");
		if(manager){ 
			questManager script = manager.GetComponent<questManager>();
			var currentId = script.getQuestId();
			for(var i = 0; i < questItems.Length; i++){
				if(currentId == questItems[i].id){
					var questInst = Instantiate(questItems[i].@object, new Vector3(transform.position.x,0,transform.position.z), Quaternion.Euler(0,0,0)); 
					questInst.transform.parent = transform;
					questInst.BroadcastMessage("startControl",SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
	}
	
	//spawns coin
	public void spawnCoin () {
		if(!spawnedCoin && !isForMenu){
			// There is a 1 in 6 chance per call, and once a coin spawns spawnedCoin stops further
			// rolls.
			var coinInt = Random.Range(0, 6);
			if(coinInt == 0) {
			 	spawnedCoin = true;
				
				GameObject coinInst = Instantiate(coinPrefab, transform.position, Quaternion.Euler(270,0,0)); 
				coinInst.transform.parent = transform;
				coinInst.transform.localPosition = new Vector3(0,0.2f,0);
			}
		} 
	}
	
	public void forceSpawnCoin(){
		if(!spawnedCoin){
			// The flag is set even in menu cells, so they never spawn a coin later either.
			spawnedCoin = true;
			if(!isForMenu){
			GameObject coinInst = Instantiate(coinPrefab, transform.position, Quaternion.Euler(270,0,0)); 
			coinInst.transform.parent = transform;
			coinInst.transform.localPosition = new Vector3(0,0.2f,0);
			}
		}
	}
	
	//flashes the exit on the map
	 public void showExit (){
		if(isExit)StartCoroutine_Auto(activateMapSquare(Color.green));
	 }

	// checkcorner function
	public bool checkCorner () { return corner;}
	
	// check hallway
	public bool checkHallway () { return hallway;}
	
	// if three way
	 public bool checkThreeWay () { return threeWay;}
	
	// if four way
	public bool checkFourWay () { return fourWay;}
	
	// if elbow
	public bool checkElbow () { return elbow;}
	
	// activate(spawn) enemy on single exit cell
	 public bool spawnEnemy () {
		// Levels 1–5 use only enemies, 6–11 add enemies2, and 12 and up add enemies3. The list is
		// drawn evenly, e.g. at level 8, 0 or 1 comes up half the time each.
		var currentLvl = PlayerPrefs.GetInt("currentLevel");
		var biomeArrayMax = 1;
		if(currentLvl > 5) biomeArrayMax = 2;
		if(currentLvl > 11) biomeArrayMax = 3;
		
		int whichBiome = Random.Range(0,biomeArrayMax);
		var success = false; 
		
		if(!blockedCell){
		int whichEnemy;
		GameObject enemyInst;
		if(whichBiome == 0){ 
		
		
		if(enemies.Length > 0){
			whichEnemy = Random.Range(0,enemies.Length); 
			enemyInst = Instantiate(enemies[whichEnemy], new Vector3(transform.position.x,0,transform.position.z), Quaternion.Euler(0,0,0)); 
			enemyInst.transform.parent = transform;
			success = true;
			Debug.Log("Spawned enemy1");
		} else {
			Debug.LogWarning("No enemies available for this biome.");
		}
		
		}
		
		if(whichBiome == 1){
		if(enemies2.Length > 0){
			whichEnemy = Random.Range(0,enemies2.Length); 
			enemyInst = Instantiate(enemies2[whichEnemy], new Vector3(transform.position.x,0,transform.position.z), Quaternion.Euler(0,0,0)); 
			enemyInst.transform.parent = transform;
			success = true;
			Debug.Log("Spawned enemy2");
		} else {
			Debug.LogWarning("No enemies2 available for this biome.");
		}
		}
		
		if(whichBiome == 2){
		if(enemies3.Length > 0){
			whichEnemy = Random.Range(0,enemies3.Length); 
			enemyInst = Instantiate(enemies3[whichEnemy], new Vector3(transform.position.x,0,transform.position.z), Quaternion.Euler(0,0,0)); 
			enemyInst.transform.parent = transform;
			success = true;
			Debug.Log("Spawned enemy3");
		} else {
			Debug.LogWarning("No enemies3 available for this biome.");
		}
		} 
		} else {
			Debug.Log("Stopped enemy from spawning in a blocked path");
		}
		// True only if an enemy was instantiated; a blocked cell or an empty list for the drawn
		// biome gives false.
		return success;
	}
	
	// sets jump pad on location (every second cell)
	public bool setTrap () {
		bool success = false;
		// Halves the world position, rounds it and takes the remainder by 2. For example, x=4 and
		// z=6 give 0 and 1, so a trap is placed there.
		var posX = Mathf.Round(transform.position.x / 2) % 2;
		var posZ = Mathf.Round(transform.position.z / 2) % 2;
		if(!isStartingCell && !isForMenu && trap){ 
			if(posX == 0 && posZ == 1){ 
				success = true;
				trap.SetActive(true);
				// When neither left nor right is open, the pad is turned 90 degrees.
				if(!mapLeft && !mapRight) setEulerY(trap.transform, 90);
				floor.GetComponent<Renderer>().enabled = false;
			}
		}
		return success;
	}
	
	// spawns trap enemy if wanted as spawned
	public bool spawnTrapEnemy() {
		var success = false;
		// Returns true only when a trap enemy was instantiated in a cell that is neither a menu
		// cell nor blocked.
		if(!isForMenu && !blockedCell){
		if(trapEnemies.Length > 0){
		int whichEnemy = Random.Range(0,trapEnemies.Length); 
		GameObject enemyInst = Instantiate(trapEnemies[whichEnemy], new Vector3(transform.position.x,0,transform.position.z), Quaternion.Euler(0,0,0)); 
		enemyInst.transform.parent = transform;
		success = true;
		} else {
			Debug.LogWarning("No trap enemies are available to spawn in this biome. Add some if you want them to be available in this biome.");
		}
		}
		return success;
	}
	
	// forces the chest to have a weapon
	public void forceWeapon () {
		// Works like the chest branch of addCornerItem but ignores canFill, also clears the map
		// walls, and sends a message that needs no receiver.
		chest.SetActive(true); 
		canSpecial = false;
		crystal.SetActive(false);
		removeMapWalls();
		isCrystal = false;
		chest.BroadcastMessage("forceWeaponSpawn",SendMessageOptions.DontRequireReceiver);
	}
	
	// forces the chest to have a quest item
	public void forceQuest () {
		chest.SetActive(true); 
		canSpecial = false;
		crystal.SetActive(false);
		removeMapWalls();
		isCrystal = false;
		chest.BroadcastMessage("forceQuestSpawn",SendMessageOptions.DontRequireReceiver);

	}
	
	// clears the cell's items for a portal
	public void forcePortal () {
		// Destroys the cell's items outright rather than hiding them.
		canSpecial = false;
		removeMapWalls();
		isCrystal = false;
		Destroy(savePeople);
		Destroy(chest);
		Destroy(crystal);
	}
	
	/// <summary>
	/// Transform.eulerAngles returns a copy, so the whole vector is read, changed and assigned
	/// back.
	/// </summary>
	private static void setEulerY (Transform target, float y) {
		Vector3 angles = target.eulerAngles;
		angles.y = y;
		target.eulerAngles = angles;
	}
	
	private static void setLocalX (Transform target, float x) {
		Vector3 position = target.localPosition;
		position.x = x;
		target.localPosition = position;
	}
	
	private static void setLocalZ (Transform target, float z) {
		Vector3 position = target.localPosition;
		position.z = z;
		target.localPosition = position;
	}
}
