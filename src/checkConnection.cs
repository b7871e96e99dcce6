/*
 * Maze cell probe: checkNeighbors spreads outward through adjacent probes tagged CellCheck by
 * raycasting in four directions, counting open sides in wallCount and reporting each connected
 * cell to the maze manager two levels up. From the open sides it classifies the cell: straight
 * corridors and dead ends switch themselves off, while the remaining cells poll for the player
 * every 0.1 seconds and toggle their collider. Dead ends outside x0z0 and outside the menu get
 * either a corner item or a walk by checkForClosestCorner to the cell beside an intersection. That
 * cell then gets a jail cell or a breakable wall.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class checkConnection : MonoBehaviour {
    public bool isForMenu;

    /// <summary>
    /// Set on the first checkNeighbors call and never cleared, so each cell scans and messages its
    /// neighbors at most once; this stops the mutual calls between neighbors from repeating.
    /// </summary>
    bool @checked;

    bool left;
    bool right;
    bool up;
    bool down;

    Vector3 leftPos;
    Vector3 rightPos;
    Vector3 upPos;
    Vector3 downPos;

    RaycastHit hitLeft;
    RaycastHit hitRight;
    RaycastHit hitUp;
    RaycastHit hitDown;

	/// <summary>
	/// The player must be farther than 0.75 and nearer than 4 units along a ray for the collider to
	/// switch on; both bounds are exclusive.
	/// </summary>
	float minDist = 0.75f;
	float maxDist = 4f;
	
	float rayCounter;
	
	/// <summary>
	/// Starts true; checkNeighbors clears it for straight corridors and dead ends, and only cells
	/// still marked true go on to poll for the player.
	/// </summary>
	bool isCorner = true;
	
	bool canCheckPlayer;
	bool isEnd = true;
	
	bool checkedCorner;
	/// <summary>
	/// Starts at 4 closed sides and drops by one per neighbor found, so 3 means a dead end, 2 a
	/// corridor or bend, and 1 or 0 an intersection.
	/// </summary>
	int wallCount = 4;
	
	/// <summary>
	/// Side index handed to cellManager: 0 left (-right), 1 right, 2 forward, 3 back.
	/// </summary>
	int wallPos;
	
	bool isSavingPerson;
	
	void Update() {
		// canCheckPlayer is only set by setupCorner, 0.1 seconds after classification, and the
		// timer limits probing to about ten times a second.
		if(canCheckPlayer) {
			rayCounter += Time.deltaTime;
			if(rayCounter > 0.1f) {
				if(isCorner){ checkForPlayer(); }
				rayCounter = 0;
			}	
		}
	}

    /// <summary>
    /// Each ray stops at its first hit, so walls block sight. A hit on anything else disables the
    /// collider, while a hit on the player in range enables it and ends the check. Example: with a
    /// wall on the left and the player 2 units to the right, the left ray disables and the right
    /// ray enables and returns. A ray that hits nothing leaves the collider as it was.
    /// </summary>
    void checkForPlayer() {
		if(!isForMenu) {
	        if (Physics.Raycast(transform.position, -transform.right, out hitLeft))
	        {
	            if (hitLeft.transform.tag == "Player" && hitLeft.distance < maxDist && hitLeft.distance > minDist)
	            {
	                GetComponent<Collider>().enabled = true;
	                return;
	            }
	            else
	            {
	                GetComponent<Collider>().enabled = false;
	            }
	        }
	        if(Physics.Raycast(transform.position, transform.right, out hitRight))
	        {
	            if (hitRight.transform.tag == "Player" && hitRight.distance < maxDist && hitRight.distance > minDist)
	            {
	                GetComponent<Collider>().enabled = true;
	                return;
	            }
	            else
	            {
	                GetComponent<Collider>().enabled = false;
	            }
			
			}
	        if (Physics.Raycast(transform.position, transform.forward, out hitUp))
	        {
	            if (hitUp.transform.tag == "Player" && hitUp.distance < maxDist && hitUp.distance > minDist)
	            {
	                GetComponent<Collider>().enabled = true;
	                return;
	            }
	            else
	            {
	                GetComponent<Collider>().enabled = false;
	            }
	        }
	        if (Physics.Raycast(transform.position, -transform.forward, out hitDown))
	        {
	            if (hitDown.transform.tag == "Player" && hitDown.distance < maxDist && hitDown.distance > minDist)
	            {
	                GetComponent<Collider>().enabled = true;
	            }
	            else
	            {
	                GetComponent<Collider>().enabled = false;
	            }
	        }
		}
    }

    IEnumerator checkNeighbors() {
 		if(isForMenu) { yield return new WaitForSeconds(0.025f); }
		
		
		
        if(!@checked) {
            @checked = true;
            // Each open side triggers the neighbor's own scan, which carries the spread to every
            // reachable cell, and then records the side and its position.
            if(Physics.Raycast(transform.position, -transform.right, out hitLeft)) {
                if(hitLeft.transform.tag == "CellCheck") {
                    hitLeft.transform.SendMessage("checkNeighbors");
                    left = true;
					wallCount--;
               		leftPos = hitLeft.transform.position;
               }
            }
			
            if(Physics.Raycast(transform.position, transform.right, out hitRight)) {
                if(hitRight.transform.tag == "CellCheck") {
                    hitRight.transform.SendMessage("checkNeighbors");
                    right = true;
               		wallCount--;
               		rightPos = hitRight.transform.position;
               }
            }
			
            if(Physics.Raycast(transform.position, transform.forward, out hitUp)) {
                if(hitUp.transform.tag == "CellCheck") {
					hitUp.transform.SendMessage("checkNeighbors");
                    up = true;
               		wallCount--;
               		upPos = hitUp.transform.position;
               }
            }
			
            if(Physics.Raycast(transform.position, -transform.forward, out hitDown)) {
                if(hitDown.transform.tag == "CellCheck") {
                    hitDown.transform.SendMessage("checkNeighbors");
					wallCount--;
                    down = true;
               		downPos = hitDown.transform.position;	
               }
            }
			
            // The probe's parent is the cell, whose name identifies it, and the grandparent is
            // treated as the maze manager.
            GameObject mazeManager = transform.parent.transform.parent.gameObject;
			
            if (mazeManager)
            {
                mazeManager.SendMessage("newConnectedCell", transform.parent.name);
            }
            else
            {
                Debug.LogError("No maze manager found.");
            }
			
			// Two opposite openings with two walls left mean a straight corridor, which does not
			// count as a corner.
			if(left && right && wallCount == 2) { isCorner = false; }
			
			if(up && down && wallCount == 2) { isCorner = false; }
			
			
			
			// Exactly one opening makes a dead end; it waits a frame before choosing its content.
			if(wallCount == 3) {
				isCorner = false;
				isEnd = true;
				yield return null;
				if(!isForMenu && transform.parent.transform.name != "x0z0") {
					// 1 in 7 chance of a special dead end, split evenly between prisoner and gold
					// chest; level 0 never takes it, so its dead ends keep their chests and crystals.
					int getRand = Random.Range(0,7);
					/*for tutorial always ON*/
					if(PlayerPrefs.GetInt("currentLevel") == 0) getRand = 1;
					if(getRand == 0) {
						// Random.Range with int bounds excludes the upper bound, so this yields 0
						// or 1.
						getRand = Random.Range(0,2);
						if( getRand == 1) {
							isSavingPerson = true;
							// isSavingPerson must be set before the walk, because addWall reads it
							// back from this origin cell to choose jail or wall.
							checkForClosestCorner(gameObject);
							transform.parent.transform.GetComponent<cellManager>().activateSavePeople();
						}
						else {
							isSavingPerson = false;
							checkForClosestCorner(gameObject);
							transform.parent.transform.GetComponent<cellManager>().activateGoldChest();
						}

					}
					else transform.parent.transform.GetComponent<cellManager>().addCornerItem(false);
					
				}
				
			}
			
			// Non-corners disable their collider and script after 0.1 seconds; corners start
			// polling after the same delay.
			if(!isCorner) { StartCoroutine(turnOff()); }
			else { StartCoroutine(setupCorner()); }
				
        }
		/*If this is map maker - activate its map square and neighbor's*/
		if(isForMenu) {
			// Sits outside the @checked guard, so it runs on every call in menu mode, not only the
			// first.
			transform.parent.SendMessage("activateMap");//outer wall
			transform.parent.SendMessage("activateMapSquare", Color.white, SendMessageOptions.DontRequireReceiver);
	    }
    }
	
	/// <summary>
	/// Called on the origin dead end when no door can be placed, giving it a plain corner item
	/// instead.
	/// </summary>
	void cancelDoor() {
		transform.parent.transform.GetComponent<cellManager>().addCornerItem(false);
	}
	
	/// <summary>
	/// Walks from the dead end along its corridor, and each cell it reaches marks itself blocked.
	/// The first neighbor that is an intersection ends the walk: this cell's cellManager receives
	/// the side facing it, with orig passed along. Otherwise the walk continues into each
	/// non-intersection neighbor, and checkedCorner keeps it from re-entering cells already walked,
	/// including the one it came from.
	/// </summary>
	void checkForClosestCorner(GameObject orig) {
		if(!checkedCorner) {
			checkedCorner = true;
			transform.parent.transform.SendMessage("setBlockedCell");
			if(transform.parent.transform.name == "x0z0") {
				//cannot set a door in this cell
				orig.GetComponent<checkConnection>().cancelDoor();
			}
			else {
				if(Physics.Raycast(transform.position, -transform.right, out hitLeft)){
					if(hitLeft.transform.tag == "CellCheck") {
						if(hitLeft.transform.GetComponent<checkConnection>().checkIsIntersection()) {
							wallPos = 0;
							addWall(orig);
							return;
						}
						else {
							hitLeft.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}
				if(Physics.Raycast(transform.position, transform.right, out hitRight)){
					if(hitRight.transform.tag == "CellCheck") {
						if(hitRight.transform.GetComponent<checkConnection>().checkIsIntersection()) {
							wallPos = 1;
							addWall(orig);
							return;
						}
						else {
							hitRight.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}
				if(Physics.Raycast(transform.position, transform.forward, out hitUp)){
					if(hitUp.transform.tag == "CellCheck") {
						if(hitUp.transform.GetComponent<checkConnection>().checkIsIntersection()) {
							wallPos = 2;
							addWall(orig);
							return;
						}
						else {
							hitUp.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}
				if(Physics.Raycast(transform.position, -transform.forward, out hitDown)){
					if(hitDown.transform.tag == "CellCheck") {
						if(hitDown.transform.GetComponent<checkConnection>().checkIsIntersection()) {
							wallPos = 3;
							addWall(orig);
							return;
						}
						else {
							hitDown.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Example: wallCount 1 (three open sides) returns true, and wallCount 2 returns false.
	/// </summary>
	bool checkIsIntersection() {
		if(wallCount > 1) {
			return false;
		}
		else {
			return true;
		}
	}
	
	IEnumerator turnOff() {
		yield return new WaitForSeconds(0.1f);
		GetComponent<Collider>().enabled = false;
		// Disabling the script also stops Update, so this cell never polls for the player.
		enabled = false;
	}
	
	IEnumerator setupCorner() {
		yield return new WaitForSeconds(0.1f);
		canCheckPlayer = true;
	}
	
	bool checkIsSaving() {
		if(isSavingPerson) return true; else return false;
	}
	
	/// <summary>
	/// The origin dead end's isSavingPerson decides between a jail cell and a breakable wall, both
	/// placed through this cell's cellManager at wallPos.
	/// </summary>
	void addWall(GameObject orig) {
		if(orig.transform.GetComponent<checkConnection>().checkIsSaving()) {
			transform.parent.transform.GetComponent<cellManager>().activateJailCell(wallPos, orig);
		}
		else {
			transform.parent.transform.GetComponent<cellManager>().activateBreakableWall(wallPos, orig);
		}
	}
}
