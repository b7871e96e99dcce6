/*
 * Drives a first-person player that moves through a grid maze one cell at a time. It turns in
 * 90-degree steps and walks forward on its own whenever the cell ahead is open. Each frame, Update
 * casts rays to measure the walls around the player and turns keyboard, mouse and swipe input into
 * pending turn, jump, back or tap requests. A shared progress value, goTime, then runs from 0 to 1
 * and drives the position lerp, the turn lerp and the head and weapon bob together. Health,
 * upgrades and run statistics live in PlayerPrefs, and other objects are driven through
 * SendMessage and BroadcastMessage. Input only takes effect after canControl is set and a first
 * tap calls startPlayer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class playerControls : MonoBehaviour
{ 
	/// <summary>
	/// Multiplies the rate at which goTime rises, so a value of 4 completes one cell step or turn
	/// in about 0.25 seconds.
	/// </summary>
	public float speed = 4.0f;
	public AudioClip footStep;
	public GameObject weaponsPos;
	public AudioSource playerSound;
	public AudioClip startSound;
	public AudioClip hurtSound;
	public AudioClip deathSound;
	public AudioClip reverseDeathSound;
	public AudioClip exitSound;
	public AudioClip jumpSound;
	
	public GameObject mapIcon;
	public GameObject cam;
	public GameObject cornerCheck;
	public bool canStart;
	/// <summary>
	/// Heading as 1 to 4: 1 faces +x (90 degrees), 2 faces -z (180), 3 faces -x (270) and 4 faces
	/// +z (360); left turns count down and right turns count up, wrapping between 1 and 4.
	/// </summary>
	public int dir = 4;
	
	public GameObject frozenSprite;
	public GameObject crackSprite;
	public Text frozenText;
	
	public AudioClip freezeTap;
	public AudioClip freezeBreak;
	
	/// <summary>
	/// Current hit points, kept in step with the "currentHealth" PlayerPrefs key; origHealth holds
	/// the maximum worked out in Start.
	/// </summary>
	private int health = 3;
	private int origHealth;
	
	
	private Vector3 start;
	private Vector3 end;
	/// <summary>
	/// Vector3.zero marks that no interrupted step is saved; moveBackward stores the target it
	/// abandoned here so moveForward can resume from it.
	/// </summary>
	private Vector3 oldEnd = Vector3.zero;
	private Vector3 startAngle;
	private Vector3 endAngle;
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	private RaycastHit hit;
	private RaycastHit hit2;
	private RaycastHit hitLeft;
	private RaycastHit hitRight;
	private float backDist;
	/// <summary>
	/// Distances to the nearest blocking collider ahead and behind, set to 2 when the hit object
	/// has a non-blocking tag, and left unchanged on frames where the ray hits nothing.
	/// </summary>
	private float frontDist;
	private float leftDist;
	private float rightDist;
	/// <summary>
	/// True while idle; every step and turn clears it, and it is set again only when goTime reaches
	/// 1 in Update or in moveToPosition.
	/// </summary>
	private bool canMove = true;
	private bool isTurning;
	private bool calledLeft;
	private bool calledRight;
	private bool canControl;
	private bool firstTap;
	
	private bool invincible;
	
	/// <summary>
	/// Shared 0-to-1 progress of the current step or turn; oldGoTime keeps the value at the moment
	/// a backward turn interrupted a step.
	/// </summary>
	private float goTime;
	private float oldGoTime;
	
	private float origWeaponPos;
	private weaponsManager weaponsScript;
	
	private bool canLeft;
	private bool canRight;
	private bool movingForward;
	private bool bombStop;
	private bool canHurt;
	private bool isTouching;
	/// <summary>
	/// Seconds the mouse has been held down; doTap only fires a weapon when this is under 0.2, so
	/// long presses do not attack.
	/// </summary>
	private float touchCount;
	/// <summary>
	/// Restarted at 0 by slowPlayer; Update raises it at 2 per second to ramp slowSpeed from 0.5
	/// back to 1 over half a second.
	/// </summary>
	private float slowGoTime = 1;
	private float slowSpeed;
	private bool canJump;
	private float jumpTime;
	private float lastJumpPos;
	
	private float hammerSpeed = 1;
	
	private bool frozen;
	private bool canBob = true;
	/// <summary>
	/// Taps counted while frozen; five of them break the ice early.
	/// </summary>
	private int freezeCount;
	private bool autoCall;
	private bool doingBackward;
	
	private bool usingPad;
	
	private bool canTap = true;
	
	private bool holding;
	
	
	
	
	
	// Use this for initialization
	public virtual void Start ()
	{
		// A scene can let the player take input at once through canStart; otherwise canControl
		// waits for startMoving or a finished revive or teleport.
		if(canStart)
			canControl = true;
			
			
		// 360 rather than 0 is used for heading 4, so that a left turn lerps 360 to 270 and a
		// right turn from heading 1 lerps 90 to 180; Vector3.Lerp works on the raw numbers, so
		// each turn sweeps exactly the angle added.
		if(dir == 1)
	        startAngle = new Vector3(0,90,0);
		if(dir == 2)
	        startAngle = new Vector3(0,180,0);
		if(dir == 3)
	        startAngle = new Vector3(0,270,0);
		if(dir == 4)
	        startAngle = new Vector3(0,360,0);
		 
		transform.eulerAngles = startAngle;
	        
		// Start and end begin equal, so nothing moves until the first moveForward sets a new
		// target.
		start = transform.position;
		end = transform.position;
		startAngle = transform.eulerAngles;
		endAngle = transform.eulerAngles;
		
		weaponsScript = GetComponent<weaponsManager>();
		
		origWeaponPos = weaponsPos.transform.localPosition.y;
		
		int savedHealth = PlayerPrefs.GetInt("currentHealth");
		
		
		// Maximum health is 3 with no endurance upgrades, 4 with endure1 and 5 with endure2;
		// endure2 wins when both are set because its check runs last.
		int endure1 = PlayerPrefs.GetInt("endure1");
		int endure2 = PlayerPrefs.GetInt("endure2");
		int totalHealth = 0;
		if(endure1 <= 0 && endure2 <= 0){
			totalHealth = 3;
			Debug.Log("SET TOTAL HEALTH TO 3");}
		else{
			if(endure1 > 0){
				totalHealth = 4;
				Debug.Log("SET TOTAL HEALTH TO 4");}
			if(endure2 > 0){
				totalHealth = 5;
				Debug.Log("SET TOTAL HEALTH TO 5");}
		}
		
		Debug.Log("CURRENT HEALTH: " + savedHealth);
		
		origHealth = totalHealth;
		
		
		// A saved value of zero or less means a fresh run and gives full health; otherwise the
		// saved value is clamped, so a saved 5 with only endure1 becomes 4.
		if(savedHealth <= 0){
			savedHealth = totalHealth;
			health = totalHealth;}
		else{
			health = savedHealth;
			health = Mathf.Clamp(health, 0, totalHealth);}
			
		PlayerPrefs.SetInt("currentHealth", health);
		GameObject uiManager = GameObject.Find("uiManager");
		if(uiManager){
			uiManager.SendMessage("healthTotal", totalHealth);
			uiManager.SendMessage("updateHealth", health);}
		
		// canHurt starts false, so the player cannot be damaged during the first half second.
		StartCoroutine(resetHurt());
		// Resets the per-run statistics that other objects count up during the dungeon.
		PlayerPrefs.SetInt("crystalsFound", 0);
		PlayerPrefs.SetInt("familySaved", 0);
		PlayerPrefs.SetInt("enemiesKilled", 0);
		PlayerPrefs.SetFloat("dungeonTime", 0);
		
		
		int headbobChoice = PlayerPrefs.GetInt("headbobOption");
		if(headbobChoice == 0)
			canBob = true;
		else
			canBob = false;
		
		
	}
	
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Always true, so the comparison further down only tests whether canMove is set.
		bool didCall = true;
		
		// Keyboard input is blocked once time is slowed below half speed, and only enableTap turns
		// it back on.
		if(Time.timeScale < .5f)
			canTap = false;
		
		if(isTouching){
			touchCount += Time.deltaTime;}
		
		// The whole movement loop runs only after control is granted and startPlayer has run, and
		// not while frozen; every other case falls to the start and ice-breaking branch below.
		if(canControl && firstTap && !frozen){
			if(Physics.Raycast(transform.position, transform.forward, out hit)){
				// Because && binds tighter than ||, the isTrigger test applies only to
				// Event-tagged colliders; Terrain, Door and InvisibleWall count as blocking
				// whether or not they are triggers.
				if(hit.collider.tag == "Terrain" || 
					hit.collider.tag == "Door" ||
					hit.collider.tag == "InvisibleWall" ||
					hit.collider.tag == "Event" && !hit.collider.isTrigger){
						
					if(hit.collider.transform.name == "exitManager")
					{
						if(hit.distance < 2)
							hit.transform.SendMessage("unlockMap");
					}
					
					frontDist = hit.distance;
				}
				else
					frontDist = 2;
					
					
				// A chest closer than one unit opens by itself, without a tap.
				if(hit.collider.tag == "Door" || hit.collider.tag == "Event"){
					if(hit.collider.name == "chest"){
						if(hit.distance < 1){
							autoCall = true;
							hit.transform.SendMessage("autoCallEvent", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				else
					autoCall = false;
			}
			
			if(Physics.Raycast(transform.position, transform.forward * -1, out hit2)){
				if(hit2.collider.tag == "Terrain" || 
					hit2.collider.tag == "Door" ||
					hit2.collider.tag == "InvisibleWall" ||
					hit2.collider.tag == "Event" && !hit2.collider.isTrigger)
					backDist = hit2.distance;
				else
					backDist = 2;
			}
			
			// A side counts as open when its wall is more than 1.5 units away or is a Door or
			// InvisibleWall; if the ray hits nothing, that side is treated as closed.
			if(Physics.Raycast(transform.position, -transform.right, out hitLeft)){
				leftDist = hitLeft.distance;
				if(hitLeft.distance > 1.5f || hitLeft.transform.tag == "Door" || hitLeft.collider.tag == "InvisibleWall")	
					canLeft = true;
				else
					canLeft = false;
			}
			else
				canLeft = false;
				
			if(Physics.Raycast(transform.position, transform.right, out hitRight)){
				rightDist = hitRight.distance;
				if(hitRight.distance > 1.5f || hitRight.transform.tag == "Door" || hitRight.collider.tag == "InvisibleWall")	
					canRight = true;
				else
					canRight = false;
			}
			else
				canRight = false;
							
			
			// Space release during a bomb stop only clears the stop and does not tap, matching the
			// touch path in endTouch.
			if(canTap){
				if(Input.GetKeyUp("s"))
					moveBackward();
				
				if(Input.GetKeyDown("a"))
					callLeft();
				
				if(Input.GetKeyDown("d"))
					callRight();
				
				if(Input.GetKeyDown("w"))
					callJump();
				
				if(Input.GetKeyDown(KeyCode.Space)){
					if(!bombStop)
						doTap();
					else{
						bombStop = false;
						isTouching = false;
						touchCount = 0;}
				}
			}
		
			if(Time.timeScale > 0){
				if(Input.GetMouseButtonDown(0)){
					startTouch();}
				
				if(Input.GetMouseButton(0)){
					endTouchPos = Input.mousePosition;}
				
				if(Input.GetMouseButtonUp(0)){
					endTouch();}
				
			}
			
			
			// A pending turn is checked only while canMove is true, so a swipe made mid-step waits
			// up to resetCall's 1.25-second window and is applied on arrival at the next cell.
			// This runs before the automatic forward step, so a pending turn takes priority over
			// walking on.
			if(calledLeft){
				if(canMove){
					if(!doingBackward){
						bool didCheck = cornerCheck.GetComponent<cornerCheck>().checkLeft();
						
						// The cornerCheck result is ignored when a wall is near ahead. If the
						// corner check passes and the front is open, the player steps forward and
						// turns in one motion. If both sides are shut, the player turns around
						// instead.
						if(frontDist < 1.5f || didCheck || canLeft){
							if(frontDist < 1.5f)
								didCheck = false;
						
							if(didCheck && frontDist > 1.5f){ 
								moveForward(); 
								moveLeft();}
							else if(!canLeft && !canRight){
								moveBackward();}
							else{
								moveLeft();}
						}
					}
					else{
						doingBackward = false;
						moveForward();
					}
				}
			}
			
			if(calledRight){
				if(canMove){
					if(!doingBackward){
						bool didCheck = cornerCheck.GetComponent<cornerCheck>().checkRight();
						
						if(frontDist < 1.5f || didCheck || canRight){
							if(frontDist < 1.5f)
								didCheck = false;
								
						
							if(didCheck && frontDist > 1.5f){ 
								moveForward(); 
								moveRight();}
							else if(!canLeft && !canRight){
								moveBackward();}
							else{
								moveRight();}
								}
					}
					else{
						doingBackward = false;
						moveForward();
					}
				}
			}
			
			// When idle and the wall ahead is more than 1.15 units away, the player walks forward
			// on its own.
			if(canMove == didCall){
				if(frontDist > 1.15){
					moveForward();
				}
			}
				
		
			slowGoTime += Time.deltaTime * 2;
			slowSpeed = Mathf.Lerp(.5f,1, slowGoTime);
			
			
			
			// Bomb stops and holds freeze progress in place; the step resumes from the same goTime
			// once they clear.
			if(!canMove && !bombStop && !holding)
			{
				goTime += Time.deltaTime * speed * slowSpeed * hammerSpeed;

				
				if(!canJump){
					if(canBob){
						// The head bob writes y directly, peaking at 1/12 unit when goTime is 0.5.
						// It is skipped during a jump, so the jump arc alone owns y.
						float bob = (Mathf.Sin((goTime * Mathf.PI))/12);
						Vector3 bobPos = transform.position;
						bobPos.y = bob;
						transform.position = bobPos;
					}
					
					// The weapon bob uses the opposite sign and half the size, so the weapon dips
					// while the head rises.
					float pos = origWeaponPos + (Mathf.Sin((-goTime * Mathf.PI))/24);
					Vector3 weaponPos = weaponsPos.transform.localPosition;
					weaponPos.y = pos;
					weaponsPos.transform.localPosition = weaponPos;
				}
				else{
					float pos = origWeaponPos + (Mathf.Sin((-jumpTime * Mathf.PI))/24);
					Vector3 weaponPos = weaponsPos.transform.localPosition;
					weaponPos.y = pos;
					weaponsPos.transform.localPosition = weaponPos;
				}	
			
				
				// Only x and z are lerped, leaving y to the bob or the jump. With goTime at 0.5,
				// the player stands halfway between the start and end cells.
				if(movingForward){
					float posX = Mathf.Lerp(start.x, end.x, goTime);
					Vector3 pos = transform.position;
					pos.x = posX;
					transform.position = pos;		
				
					float posZ = Mathf.Lerp(start.z, end.z, goTime);
					Vector3 posA = transform.position;
					posA.z = posZ;
					transform.position = posA;
				}
				
				if(isTurning)
					transform.eulerAngles = Vector3.Lerp(startAngle, endAngle, goTime);
        	
				// Completing a step or turn frees the player for the next request and tells the
				// floor underneath that this cell was entered.
				if(goTime >= 1){
					movingForward = false;
					isTurning = false;
					canMove = true;
					checkDown();
				}
			}
			
			if(canJump){
				// With speed 4, jumpTime rises at 2 per second, so a jump lasts half a second and
				// rises 0.5 units above the take-off height at its middle.
				jumpTime += Time.deltaTime * speed/2;
				
				float jumpHeight = lastJumpPos + (Mathf.Sin((jumpTime * Mathf.PI))/2);
				Vector3 pos = transform.position;
				pos.y = jumpHeight;
				transform.position = pos;
				
				if(jumpTime >= 1){
					// Lands back on the take-off height, which the last frame's arc can overshoot.
					pos.y = lastJumpPos;
					transform.position = pos;
					jumpTime = 0;
					canJump = false;}
				
			}
    	}
    	else
    	{
    		// Before the first tap, a mouse or space release starts the run through startPlayer.
    		if(canControl && !frozen)
				if(Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
					startPlayer();
			
			
			if(frozen)
			{
				// Each tap while frozen adds a crack, shakes the camera and plays a tap sound; the
				// fifth tap ends the freeze.
				if(Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space)){
					freezeCount++;
					crackSprite.SendMessage("addCrack", SendMessageOptions.DontRequireReceiver);
					BroadcastMessage("doCameraShake", .15f, SendMessageOptions.DontRequireReceiver);
					GetComponent<AudioSource>().PlayOneShot(freezeTap);
					if(freezeCount >= 5)
						stopFrozen();
				}
			}
    	}
	}
	
		
	
	//called when entering a new cell
	public virtual void checkDown ()
	{
		
		// Casts straight down, and if the cell floor is tagged Ground, sends activateMap to every
		// child of that floor's parent.
		RaycastHit underHit = new RaycastHit();
		
		if(Physics.Raycast(transform.position, -transform.up, out underHit)){
			if(underHit.transform.tag == "Ground")
				underHit.transform.parent.transform.BroadcastMessage("activateMap", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	public virtual void slowPlayer ()
	{
		
		slowGoTime = 0;
	}
	
	
	/// <summary>
	/// Called once control is granted, and again after a revive because revivePlayer clears
	/// firstTap. It replays the start sound and music and tells the maze and UI that play has
	/// started.
	/// </summary>
	public virtual void startPlayer ()
	{
		firstTap = true;
		GetComponent<AudioSource>().PlayOneShot(startSound);
		
		GameObject musicObj = GameObject.Find("musicManager");
		
		if(musicObj)
			musicObj.SendMessage("startNewGameSong");
		
		mapIcon.SetActive(true);
		checkDown();
		
		
		GameObject mazeObj = GameObject.Find("mazeManager");
		if(mazeObj)
			mazeObj.BroadcastMessage("startControl", SendMessageOptions.DontRequireReceiver);
		
		GameObject uiManager = GameObject.Find("uiManager");
		if(uiManager)
			uiManager.SendMessage("checkTotalCrystals");
		
		
	}
	
	/// <summary>
	/// Puts keyboard input back 0.1 seconds after it is called, undoing the block Update applies
	/// when time is slowed.
	/// </summary>
	public virtual IEnumerator enableTap ()
	{
		
		
		yield return new WaitForSeconds(.1f);
		
		Debug.Log("tap enabled");
		
		canTap = true;
	}
	
	
	
	public virtual void startTouch ()
	{
	
		
		if(!frozen){
			startTouchPos = Input.mousePosition;
			isTouching = true;}
	}
	
	public virtual void endTouch ()
	{
		
	// Always false here, so only the screen-position test decides whether the gesture counts.
	bool didSwitch = false;
		
	// Pixel length a drag must exceed to count as a swipe; drags between 20 and 50 pixels do
	// nothing.
	float touchRange = 50;
		
		if(!frozen){
			
			
			
			// Screen y grows upward, so a negative disY is an upward swipe and a positive disX is
			// a swipe to the left.
			float disX = startTouchPos.x - endTouchPos.x;
			float disY = startTouchPos.y - endTouchPos.y;
			
			float posDisX;
			float posDisY;
			
			if(disX >= 0)
				posDisX = disX;
			else
				posDisX = disX * -1;
				
			if(disY >= 0)
				posDisY = disY;
			else
				posDisY = disY * -1;
			
			float dist = Vector2.Distance(startTouchPos, endTouchPos);
			
			// Gestures that start or end in the top tenth of the screen are ignored. With a height
			// of 1080, integer division gives 108 * 9 = 972 as the limit.
			if((endTouchPos.y < Screen.height/10 * 9 && startTouchPos.y < Screen.height/10 * 9) || didSwitch)
			{ //global touch controls
				
				
				if(dist > touchRange){
					
					bool willMove = true;
										
					//call jump
					if(disY < 0 && posDisY > posDisX/3 * 2){
						callJump();
						willMove = false;
					}
					//call left
					if(disX > 0 && posDisX > posDisY){
						if(willMove){
							callLeft();
							willMove = false;
						}
					}
					//call right
					if(disX < 0 && posDisX > posDisY){
						if(willMove){
							callRight();
							willMove = false;
						}
					}
					//back narrow
					if(disY > 0 && posDisY > posDisX)
						if(willMove) moveBackward();
				}
				else{
					//tap control
					if(dist < 20){
						// Short taps in the bottom tenth of the screen are ignored, as is a tap
						// that only ends a bomb stop.
						if(endTouchPos.y > Screen.height/10){
							if(!bombStop && !didSwitch) 
								doTap();}
					}
				}
				
				// Any gesture in the valid area ends a bomb stop and clears the hold timer.
				bombStop = false;
				isTouching = false;
				touchCount = 0;
			}//end global touch controls
			
		}
	}
	
	
	public virtual void doTap ()
	{
		if(Time.timeScale <= 0)
			return;
		
		RaycastHit tapHit = new RaycastHit();
		
		 
		// Nearby events and doors within 2.5 units get callEvent. Anything else, or a door or
		// event that is further away, triggers the weapon, but only for a press shorter than 0.2
		// seconds.
		if(Physics.Raycast(transform.position, transform.forward, out tapHit)){
			Debug.Log("Tap hit: " + tapHit.transform.name);
			Debug.Log("Tap tag: " + tapHit.transform.tag);
			
			if(tapHit.transform.tag == "Event" || tapHit.transform.tag == "Door"){
				if(tapHit.distance < 2.5f)
					tapHit.transform.SendMessage("callEvent", SendMessageOptions.DontRequireReceiver);
				else if(touchCount < .2f)
					weaponsScript.callEvent();
			}
			else if(touchCount < .2f)
				weaponsScript.callEvent();
		}
		
	}
	
	public virtual void callLeft ()
	{
		// Requests made during a turn are dropped; a new request replaces the opposite one, and
		// only one side stays pending.
		if(isTurning)
			return;
		
		BroadcastMessage("scrapeLeft", SendMessageOptions.DontRequireReceiver);
		calledLeft = true;
		calledRight = false;
		StartCoroutine(resetCall());
	}
	
	public virtual void callRight ()
	{
		if(isTurning)
			return;
		
		BroadcastMessage("scrapeRight", SendMessageOptions.DontRequireReceiver);
		calledRight = true;
		calledLeft = false;
		StartCoroutine(resetCall());
	}
	
	/// <summary>
	/// Keeps the pending turn for at most 1.25 seconds, or until a move clears both flags, then
	/// stops the scrape effect and clears the request.
	/// </summary>
	public virtual IEnumerator resetCall ()
	{
		bool doReset = true;
		float resetCounter = 0;
		
		while(doReset){
			resetCounter += Time.deltaTime;
		
			if(resetCounter > 1.25f || (!calledLeft && !calledRight))
				doReset = false;
		
			yield return null;
		}
		
		BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);
		calledLeft = false;
		calledRight = false;
	}
	
	public virtual void moveForward ()
	{
		if(canMove){
			doingBackward = false;
			
			movingForward = true;
			
		
			// Resumes a step cut short by a backward turn. The player sits oldGoTime of the way
			// from the old start to the old end, which is 1 - oldGoTime of the way back. With
			// oldGoTime at 0.3, goTime starts at 0.7, and end gains one cell in the new heading,
			// landing on the old start cell.
			if(oldEnd != Vector3.zero){
				start = end;
				end = oldEnd;
				oldEnd = Vector3.zero;
				if(oldGoTime < 1)
					goTime = 1 - oldGoTime;
				else
					goTime = 0;
			}
			else{
				start = transform.position;
				end = transform.position;
				goTime = 0;
			}
			
			if(!canJump)
				StartCoroutine(playStep());
			
			// The y added to end below is never read, because Update lerps only x and z.
			canMove = false;

	        if(dir == 1)
	        	end = end + new Vector3(1,  transform.position.y, 0);
	        if(dir == 2)
	        	end = end + new Vector3(0,  transform.position.y, -1);
	        if(dir == 3)
	        	end = end + new Vector3(-1,  transform.position.y, 0);
	        if(dir == 4)
	        	end = end + new Vector3(0,  transform.position.y, 1);
    	}
	}
	
	public virtual void moveBackward ()
	{
		// Turns around in place only when the wall behind is more than one unit away. The saved
		// target and progress let the next moveForward walk back smoothly.
		if(backDist > 1 && !isTurning){
			
			BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);
			movingForward = false;
        	canMove = false;
        	isTurning = true;
			
			doingBackward = true;
			
			oldEnd = end;
			oldGoTime = goTime;
			goTime = 0;
			
			if(dir == 1)
		        startAngle = new Vector3(0,90,0);
			if(dir == 2)
		        startAngle = new Vector3(0,180,0);
			if(dir == 3)
		        startAngle = new Vector3(0,270,0);
			if(dir == 4)
		        startAngle = new Vector3(0,360,0);
		        
 			endAngle = startAngle;
 			
 			// A pending right request turns clockwise by 180 degrees, and otherwise the turn runs
 			// counterclockwise.
 			if(calledRight)
 				endAngle -= new Vector3(0, -180, 0);
 			else
 				endAngle += new Vector3(0, -180, 0);
			
			calledLeft = false;
			calledRight = false;
			// Reverses the heading: 1 becomes -1 and wraps to 3, and 2 becomes 0 and wraps to 4.
			dir -=2;
			if(dir <= 0)
				dir += 4;
		}
	}
	
	public virtual void callJump ()
	{
		// A new jump cannot start until the current one lands.
		if(!canJump){
			GetComponent<AudioSource>().PlayOneShot(jumpSound);
			canJump = true;
			jumpTime = 0;
			
			lastJumpPos = transform.position.y;
		}
	}
	
	public virtual void moveLeft ()
	{
		BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);
		calledLeft = false;
		calledRight = false;
		isTurning = true;
		goTime = 0;
		
		canMove = false;
		
		if(dir == 1)
	        startAngle = new Vector3(0,90,0);
		if(dir == 2)
	        startAngle = new Vector3(0,180,0);
		if(dir == 3)
	        startAngle = new Vector3(0,270,0);
		if(dir == 4)
	        startAngle = new Vector3(0,360,0);
		        
 		endAngle = startAngle;
 		
 		// Subtracting 90 turns left; dir counts down with it, so 1 wraps to 4.
 		endAngle += new Vector3(0, -90, 0);
		
		dir--;
		if(dir == 0)
			dir = 4;
		
	}
	
	public virtual void moveRight ()
	{
		BroadcastMessage("cancelScrape", SendMessageOptions.DontRequireReceiver);
		calledLeft = false;
		calledRight = false;
		isTurning = true;
		goTime = 0;

		canMove = false;


		if(dir == 1)
	        startAngle = new Vector3(0,90,0);
		if(dir == 2)
	        startAngle = new Vector3(0,180,0);
		if(dir == 3)
	        startAngle = new Vector3(0,270,0);
		if(dir == 4)
	        startAngle = new Vector3(0,360,0);
		        
 		endAngle = startAngle;
 		
 		// Adding 90 turns right; dir counts up with it, so 4 wraps to 1.
 		endAngle += new Vector3(0, 90, 0);
		
		dir++;
		if(dir == 5)
			dir = 1;

	}
	
	public virtual IEnumerator playStep ()
	{
			
			// The footstep sound lands a quarter second into the step, at a random pitch between
			// 0.7 and 0.85.
			yield return new WaitForSeconds(.25f);
			playerSound.pitch = Random.Range(.7f, .85f);
			if(footStep)
				playerSound.PlayOneShot(footStep);
	}
	
	public virtual void startMoving ()
	{
		canControl = true;
	}
	
	public virtual void trapHit ()
	{
		// Traps do nothing before control starts or during a jump. With trapper1, hits land only
		// when the roll of 0 to 99 is above 25, which avoids 26 percent of traps. With trapper2,
		// the limit is 50, which avoids 51 percent.
		if(canControl && !canJump){
		
			int trap1 = PlayerPrefs.GetInt("trapper1");
			int trap2 = PlayerPrefs.GetInt("trapper2");
		 
			if(trap1 > 0 || trap2 > 0){
		 	
			 	int chance = 0;
			 	
			 	if(trap1 > 0)
			 		chance = 25;
			 	if(trap2 > 0)
			 		chance = 50;
			 	
		 		int ran = Random.Range(0, 100);
		 		
		 		if(ran > chance)
					gotHit();
			}
			else
				gotHit();
		}
	}
	
	public virtual void OnTriggerEnter (UnityEngine.Collider other)
	{
		
		if(other.tag == "Enemy"){
			other.transform.SendMessage("noXpGotHit", 10);
		}
	}
	
	
	public virtual void gotHit ()
	{
		
		// With thickskin1, one hit in ten is ignored, and it still starts the half-second immunity
		// window.
		if(PlayerPrefs.GetInt("thickskin1") > 0){
			int ran = Random.Range(0, 10);
			
			if(ran == 0){
				canHurt = false;
				StartCoroutine(resetHurt());
				return;
			}
		}
		
		// canHurt gives half a second of immunity after each hit, and invincible blocks damage for
		// as long as it is set.
		if(canHurt && !invincible){
			canHurt = false;
			BroadcastMessage("doCameraShake", .25f);
			StartCoroutine(resetHurt());
			
			health--;
			
			// The tutorial scene never lets health fall below 1.
			if(Application.loadedLevelName == "tutorial"){
				if(health <= 0)
					health = 1;
			}
				
			GameObject.Find("uiManager").SendMessage("updateHealth", health);
			PlayerPrefs.SetInt("currentHealth", health);
			GetComponent<AudioSource>().PlayOneShot(hurtSound);
			
			if(health <= 0)
				StartCoroutine(doDeath());
			else
				GameObject.Find("Canvas").BroadcastMessage("hurtAnimation", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void explosiveHit (){}
	
	
	public virtual void addHealth (int amount)
	{
		
		// Raises health by one, capped at the maximum set in Start, then updates the UI and the
		// saved value.
		health++;
		
		if(health > origHealth)
			health = origHealth;
		
		GameObject.Find("uiManager").SendMessage("updateHealth", health);
		PlayerPrefs.SetInt("currentHealth", health);
		

	}
	
	public virtual IEnumerator resetHurt ()
	{
		
		yield return new WaitForSeconds(.5f);
		canHurt = true;
	}
	
	public virtual void startInvincible ()
	{
		
		// While invincible, steps run faster: 1.5 times with sprint1, and 2 times with sprint2,
		// which wins when both are owned.
		invincible = true;
		
		int sprint1 = PlayerPrefs.GetInt("sprint1");
		int sprint2 = PlayerPrefs.GetInt("sprint2");
		
		if(sprint1 > 0)
			hammerSpeed = 1.5f;
		if(sprint2 > 0)
			hammerSpeed = 2;
	}
	
	public virtual void endInvincible ()
	{
		
		invincible = false;
		hammerSpeed = 1;
		
	}
	
	public virtual void doExit ()
	{
		invincible = true;
		
		GetComponent<AudioSource>().PlayOneShot(exitSound);
	}
	
	public virtual IEnumerator doDeath ()
	{
		// Only acts while control is on, and turns it off at once, so repeated calls during the
		// same death do nothing.
		if(canControl){
			GameObject getBoard = GameObject.Find("AndroidLeaderboard");
			if(getBoard){
				if(Application.loadedLevelName == "boss")
					getBoard.SendMessage("submitEvent", "dieBoss", SendMessageOptions.DontRequireReceiver);
				else
					getBoard.SendMessage("submitEvent", "dieLevel", SendMessageOptions.DontRequireReceiver);
			}
			
			GetComponent<AudioSource>().PlayOneShot(deathSound);
		
			canControl = false;
			
			GameObject.Find("Canvas").BroadcastMessage("doDeathFade", SendMessageOptions.DontRequireReceiver);
			
			GameObject getUI = GameObject.Find("uiManager");
			if(getUI)
				getUI.SendMessage("saveContent", SendMessageOptions.DontRequireReceiver);
			
			// After the one-second fade, the revive menu opens; reviving or quitting is handled
			// from there.
			yield return new WaitForSeconds(1);
			
			GameObject getRevive = GameObject.Find("reviveManager");
			if(getRevive)
				getRevive.SendMessage("openReviveMenu", SendMessageOptions.DontRequireReceiver);
			
			
		}
	}
	
	
	public virtual IEnumerator freezeHit ()
	{
	
		freezeCount = 0;
		
		frozenText.enabled = true;
		frozenSprite.SetActive(true);
		crackSprite.SetActive(true);
		
		frozen = true;
		
		// If not broken within four seconds, the ice shakes for one second and then breaks by
		// itself.
		yield return new WaitForSeconds(4);
		
		if(frozen){
			BroadcastMessage("doCameraShake", 1f, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(1);
			stopFrozen();
		}
	}
	
	
	
	public virtual void stopFrozen ()
	{
		
		GetComponent<AudioSource>().PlayOneShot(freezeBreak);
		frozenSprite.SetActive(false);
		crackSprite.SetActive(false);
		frozenText.enabled = false;
		
		frozen = false;
	}
	
	
	public virtual void stopForBomb ()
	{
		
		// Cleared by the next space press or touch release, which does nothing else.
		bombStop = true;
	}
	
	
	public virtual void stopPlayer ()
	{
		holding = true;
	}
	
	public virtual void resumePlayer ()
	{
		holding = false;
	}
	
	public virtual IEnumerator gameOver ()
	{
		
		// Wipes carried items and progress before fading out and loading the "experience" scene
		// after one second.
		BroadcastMessage("deleteItems");
		PlayerPrefs.SetInt("arrowQuantity", 0);
		PlayerPrefs.SetInt("bombQuantity", 0);
		PlayerPrefs.SetInt("currentLevel", 0);
		PlayerPrefs.SetInt("keys", 0);
		
		GameObject.Find("Canvas").BroadcastMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1);
		
		PlayerPrefs.SetInt("isGameOver", 1);
		PlayerPrefs.SetInt("lastSeed", 0);
		
		Application.LoadLevel("experience");
	}
	
	public virtual IEnumerator revivePlayer ()
	{
		
		Debug.Log("Revive player happened");
		
		// Restores full health. Clearing firstTap sends the player back through startPlayer on the
		// next tap.
		health = origHealth;
		GameObject getUI = GameObject.Find("uiManager");
		getUI.SendMessage("updateHealth", health);
		
		GameObject.Find("Canvas").BroadcastMessage("reverseDeathFade", SendMessageOptions.DontRequireReceiver);
		
		GetComponent<AudioSource>().PlayOneShot(reverseDeathSound);
		
		yield return new WaitForSeconds(1);
		
		canControl = true;
		firstTap = false;
	}



		
	/// <summary>
	/// pos packs three values: x is the world x, y is the world z, and z is the new heading. For
	/// example, (3, 7, 2) places the player at x 3, z 7, facing heading 2.
	/// </summary>
	public virtual IEnumerator moveToPosition (Vector3 pos)
	{
		
		canControl = false;
		
		GameObject.Find("Canvas").BroadcastMessage("fadeInAndOut", SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds(1);
		
		// goTime at 1 and canMove true leave no step in progress, so movement starts fresh from
		// the new cell.
		canMove = true;
		goTime = 1;
		transform.position = new Vector3(pos.x, transform.position.y, pos.y);
		dir = Mathf.FloorToInt(pos.z);
		
		if(dir == 1)
	        startAngle = new Vector3(0,90,0);
		if(dir == 2)
	        startAngle = new Vector3(0,180,0);
		if(dir == 3)
	        startAngle = new Vector3(0,270,0);
		if(dir == 4)
	        startAngle = new Vector3(0,360,0);
	        
		mazeManager getMaze = GameObject.Find("mazeManager").GetComponent<mazeManager>();
		
		string type = getMaze.getPortalType();
		
		if(type == "toad")
			GameObject.Find("toadRoom").BroadcastMessage("getPlayerDir", dir, SendMessageOptions.DontRequireReceiver);
			
		if(type == "survival")
			GameObject.Find("survivalRoom").BroadcastMessage("getPlayerDir", dir, SendMessageOptions.DontRequireReceiver);
	        
	        
		transform.eulerAngles = startAngle;
		endAngle = startAngle;
		
		// Start and end are reset to the new spot, so no earlier lerp target pulls the player
		// back.
		start = transform.position;
		end = start;
		
		yield return new WaitForSeconds(1);
		
		canControl = true;
	}
}
