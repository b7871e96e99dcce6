/*
 * Moves a first-person player one grid cell at a time. Start sets the facing and health from saved
 * prefs. Each frame Update raycasts for free space ahead, behind and to the sides, reads touches
 * as taps or jumps, and animates any pending step or turn. The move methods only set start and end
 * positions and angles and clear canMove; Update then drives goTime from 0 to 1, interpolates
 * between those values and sets canMove again. Other objects call in by SendMessage to deal hits,
 * freeze, revive or teleport the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class dpadControls : MonoBehaviour
{
	public float speed = 4f;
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
	/// Facing index: 1 is +x at yaw 90, 2 is -z at 180, 3 is -x at 270, and 4 is +z at 360,
	/// matching the step offsets in moveForward.
	/// </summary>
	public int dir = 4;
	public GameObject frozenSprite;
	public GameObject crackSprite;
	public Text frozenText;
	public AudioClip freezeTap;
	public AudioClip freezeBreak;
	int health = 3;
	/// <summary>
	/// Maximum health, used as the cap in addHealth and as the value restored by revivePlayer.
	/// </summary>
	int origHealth;
	Vector3 start;
	Vector3 end;
	/// <summary>
	/// The destination saved by moveBackward, so that the next moveForward can retrace the
	/// interrupted step; Vector3.zero means nothing is saved.
	/// </summary>
	Vector3 oldEnd = Vector3.zero;
	Vector3 startAngle;
	Vector3 endAngle;
	Vector2 startTouchPos;
	Vector2 endTouchPos;
	RaycastHit hit;
	RaycastHit hit2;
	RaycastHit hitLeft;
	RaycastHit hitRight;
	/// <summary>
	/// Distances from the latest Update raycasts. frontDist and backDist become 2 when the ray hits
	/// a non-blocking tag, and keep their old value when the ray hits nothing.
	/// </summary>
	float backDist;
	float frontDist;
	float leftDist;
	float rightDist;
	/// <summary>
	/// True while no step or turn is animating. Each move method clears it, and Update sets it
	/// again once goTime reaches 1.
	/// </summary>
	bool canMove = true;
	bool isTurning;
	/// <summary>
	/// Turn requests from callLeft and callRight. They wait, for up to 1.25 s, until the player is
	/// idle on a whole grid cell.
	/// </summary>
	bool calledLeft;
	bool calledRight;
	bool canControl;
	bool firstTap;
	bool invincible;
	/// <summary>
	/// Progress of the current step or turn, from 0 to 1.
	/// </summary>
	float goTime;
	float oldGoTime;
	float origWeaponPos;
	weaponsManager weaponsScript;
	bool canLeft;
	bool canRight;
	bool movingForward;
	bool bombStop;
	bool canHurt = true;
	bool isTouching;
	float touchCount;
	/// <summary>
	/// slowGoTime rises at 2 per second, and slowSpeed lerps from 0.5 to 1 across it. After
	/// slowPlayer the player moves at half speed and is back to full speed in 0.5 s.
	/// </summary>
	float slowGoTime = 1f;
	float slowSpeed;
	bool canJump;
	float jumpTime;
	float lastJumpPos;
	float hammerSpeed = 1f;
	bool frozen;
	bool canBob = true;
	int freezeCount;
	bool canTap = true;
	public virtual void  Start()
	{
		Input.multiTouchEnabled = true;
		if (canStart)
		{
			canControl = true;
		}
		if (dir == 1)
		{
			startAngle = new Vector3(0, 90, 0);
		}
		if (dir == 2)
		{
			startAngle = new Vector3(0, 180, 0);
		}
		if (dir == 3)
		{
			startAngle = new Vector3(0, 270, 0);
		}
		if (dir == 4)
		{
			startAngle = new Vector3(0, 360, 0);
		}
		this.transform.eulerAngles = startAngle;
		start = this.transform.position;
		end = this.transform.position;
		startAngle = this.transform.eulerAngles;
		endAngle = this.transform.eulerAngles;
		weaponsScript = this.GetComponent<weaponsManager>();
		origWeaponPos = weaponsPos.transform.localPosition.y;
		int currHealth = PlayerPrefs.GetInt("currentHealth");
		int endure1 = PlayerPrefs.GetInt("endure1");
		int endure2 = PlayerPrefs.GetInt("endure2");
		int totalHealth = 0;
		// Maximum health is 3, or 4 with endure1, or 5 with endure2; endure2 wins when both are
		// set.
		if (endure1 <= 0 && endure2 <= 0)
		{
			totalHealth = 3;
		}
		else
		{
			if (endure1 > 0)
			{
				totalHealth = 4;
			}
			if (endure2 > 0)
			{
				totalHealth = 5;
			}
		}
		origHealth = totalHealth;
		// A saved currentHealth of 0 or less, including a missing key, which reads 0, means full
		// health. Otherwise it is clamped: saved 5 with a maximum of 4 gives 4.
		if (currHealth <= 0)
		{
			currHealth = totalHealth;
			health = totalHealth;
		}
		else
		{
			health = currHealth;
			health = Mathf.Clamp(health, 0, totalHealth);
		}
		PlayerPrefs.SetInt("currentHealth", health);
		GameObject uiManager = GameObject.Find("uiManager");
		if (uiManager)
		{
            uiManager.SendMessage ("healthTotal", totalHealth);
            uiManager.SendMessage ("updateHealth", health);
		}
		StartCoroutine(resetHurt());
		// Per-run counters are zeroed each time this component starts.
		PlayerPrefs.SetInt("crystalsFound", 0);
		PlayerPrefs.SetInt("familySaved", 0);
		PlayerPrefs.SetInt("enemiesKilled", 0);
		PlayerPrefs.SetFloat("dungeonTime", 0);
		// options
		int headBobOption = PlayerPrefs.GetInt("headbobOption");
		if (headBobOption == 0)
		{
			canBob = true;
		}
		else
		{
			canBob = false;
		}
	}
	public virtual void  Update()
	{
		// Taps are blocked while time runs below half speed, and only enableTap turns them back
		// on.
		if (!(Time.timeScale >= 0.5f))
		{
			canTap = false;
		}
		if (isTouching)
		{
			touchCount += Time.deltaTime;
		}
		// Movement runs only after startPlayer has set firstTap, with control on and the player
		// not frozen. Otherwise the else branch waits for the start tap or counts thaw taps.
		if (canControl && firstTap && !frozen)
		{
			if (Physics.Raycast(this.transform.position, this.transform.forward, out hit))
			{
				// && binds tighter than ||, so the isTrigger test applies only to Event. An
				// exitManager closer than 2 units is sent unlockMap.
				if (hit.collider.tag == "Terrain" || hit.collider.tag == "Door" || hit.collider.tag == "InvisibleWall" || hit.collider.tag == "Event" && !hit.collider.isTrigger)
				{
					if (hit.collider.transform.name == "exitManager" && !(hit.distance >= 2f))
					{
						hit.transform.SendMessage("unlockMap");
					}
					frontDist = hit.distance;
				}
				else
				{
					frontDist = 2;
				}
			}
			if (Physics.Raycast(this.transform.position, this.transform.forward * (-1), out hit2))
			{
				if (hit2.collider.tag == "Terrain" || hit2.collider.tag == "Door" || hit2.collider.tag == "InvisibleWall" || hit2.collider.tag == "Event" && !hit2.collider.isTrigger)
				{
					backDist = hit2.distance;
				}
				else
				{
					backDist = 2;
				}
			}
			if (Physics.Raycast(this.transform.position, -this.transform.right, out hitLeft))
			{
				leftDist = hitLeft.distance;
				if (hitLeft.distance > 1.5f || hitLeft.transform.tag == "Door" || hitLeft.collider.tag == "InvisibleWall")
				{
					canLeft = true;
				}
				else
				{
					canLeft = false;
				}
			}
			else
			{
				canLeft = false;
			}
			if (Physics.Raycast(this.transform.position, this.transform.right, out hitRight))
			{
				rightDist = hitRight.distance;
				if (hitRight.distance > 1.5f || hitRight.transform.tag == "Door" || hitRight.collider.tag == "InvisibleWall")
				{
					canRight = true;
				}
				else
				{
					canRight = false;
				}
			}
			else
			{
				canRight = false;
			}
			// On 1920x1080, touches at x > 1440 and y < 216 jump every frame they are held.
			// Touches at x <= 960 and y <= about 308.6 are skipped. All other touches time a
			// press, and a release under 0.15 s becomes a tap.
			if (Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					if (!(touch.position.x <= ((Screen.width / 4) * 3)))
					{
						if (!(touch.position.y >= (Screen.height / 5)))
						{
							callJump();
							continue;
						}
					}
					if (!(touch.position.x > (Screen.width / 2)))
					{
						if (touch.position.y <= (Screen.height / 3.5f))
						{
							continue;
						}
					}
					if (touch.phase == TouchPhase.Began)
					{
						isTouching = true;
					}
					// One timer serves every finger: it runs from any Began to any Ended, and it
					// is zeroed on release.
					if (touch.phase == TouchPhase.Ended)
					{
						isTouching = false;
						if (!(touchCount >= 0.15f))
						{
							doTap();
						}
						touchCount = 0;
					}
				}
			}
			// A queued left turn fires only when the player is idle on a whole x and z. Lerp
			// clamps at goTime 1, so a finished step lands exactly on end. The turn proceeds if
			// the left is open, the front is blocked, or the corner check sees an opening.
			if (calledLeft)
			{
				if (canMove)
				{
					bool moveAll = this.cornerCheck.GetComponent<cornerCheck>().checkLeft();
					if (leftDist > 1.5f || frontDist < 1.5f || moveAll)
					{
						if (!(frontDist >= 1.5f))
						{
							moveAll = false;
						}
						if (this.transform.position.x % 1 == 0)
						{
							if (this.transform.position.z % 1 == 0)
							{
								// moveForward clears canMove, so the moveLeft right after it
								// returns at once. calledLeft stays set, and the turn is tried
								// again when the step ends, unless resetCall has already cleared
								// it.
								if (moveAll)
								{
									moveForward();
									moveLeft();
								}
								else
								{
									moveLeft();
								}
							}
						}
					}
				}
			}
			if (calledRight)
			{
				if (canMove)
				{
					bool moveAll = this.cornerCheck.GetComponent<cornerCheck>().checkRight();
					if (rightDist > 1.5f || frontDist < 1.5f || moveAll)
					{
						if (!(frontDist >= 1.5f))
						{
							moveAll = false;
						}
						if (this.transform.position.x % 1 == 0)
						{
							if (this.transform.position.z % 1 == 0)
							{
								if (moveAll)
								{
									moveForward();
									moveRight();
								}
								else
								{
									moveRight();
								}
							}
						}
					}
				}
			}
			slowGoTime += Time.deltaTime * 2f;
			slowSpeed = Mathf.Lerp(0.5f, 1f, slowGoTime);
			if (!canMove)
			{
				if (!bombStop)
				{
					// With speed 4, a step or turn takes 0.25 s. It takes 0.5 s at slowSpeed 0.5,
					// and 0.125 s with hammerSpeed 2.
					goTime += Time.deltaTime * speed * slowSpeed * hammerSpeed;
					if (!canJump)
					{
						if (canBob)
						{
							// This sets an absolute height of sin(goTime·π)/12, which peaks at
							// 1/12 mid-step and returns to 0. The weapon bobs the opposite way at
							// half that size.
							float y = Mathf.Sin(goTime * Mathf.PI) / 12;
							Vector3 tempPos = this.transform.position;
							tempPos.y = y;
							this.transform.position = tempPos;
						}
						float weaponY = origWeaponPos + (Mathf.Sin(-goTime * Mathf.PI) / 24);
						Vector3 tempWeaponPos = weaponsPos.transform.localPosition;
						tempWeaponPos.y = weaponY;
						weaponsPos.transform.localPosition = tempWeaponPos;
					}
					else
					{
						float weaponY = origWeaponPos + (Mathf.Sin(-jumpTime * Mathf.PI) / 24);
						Vector3 tempWeaponPos = weaponsPos.transform.localPosition;
						tempWeaponPos.y = weaponY;
						weaponsPos.transform.localPosition = tempWeaponPos;
					}
					if (movingForward)
					{
						// Only x and z are interpolated, so the y that moveForward adds to end has
						// no effect on position.
						float x = Mathf.Lerp(start.x, end.x, goTime);
						Vector3 tempPos = this.transform.position;
						tempPos.x = x;
						this.transform.position = tempPos;
						float z = Mathf.Lerp(start.z, end.z, goTime);
						Vector3 tempPos2 = this.transform.position;
						tempPos2.z = z;
						this.transform.position = tempPos2;
					}
					if (isTurning)
					{
						this.transform.eulerAngles = Vector3.Lerp(startAngle, endAngle, goTime);
					}
					// goTime may end above 1 and stays there until the next move method resets it.
					// checkDown then runs after every finished step or turn.
					if (!(goTime < 1))
					{
						movingForward = false;
						isTurning = false;
						canMove = true;
						checkDown();
					}
				}
			}
			if (canJump)
			{
				// With speed 4, a jump lasts 0.5 s and peaks 0.5 units above the take-off height.
				// It runs apart from canMove, so it can overlap a step.
				jumpTime += Time.deltaTime * speed / 2;
				float y = lastJumpPos + (Mathf.Sin(jumpTime * Mathf.PI) / 2);
				Vector3 tempPos = this.transform.position;
				tempPos.y = y;
				this.transform.position = tempPos;
				if (!(jumpTime < 1f))
				{
					// Lands back on the take-off height, which the last frame's arc can overshoot.
					tempPos.y = lastJumpPos;
					this.transform.position = tempPos;
					jumpTime = 0;
					canJump = false;
				}
			}
			
		}
		else
		{
			if (canControl)
			{
				if (!frozen)
				{
					if (Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space))
					{
						startPlayer();
					}
				}
			}
			// Five taps break the ice, and each tap adds a crack, a camera shake and a sound.
			if (frozen)
			{
				if (Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space))
				{
					freezeCount ++;
					crackSprite.SendMessage("addCrack", SendMessageOptions.DontRequireReceiver);
					this.BroadcastMessage("doCameraShake", 0.15f, SendMessageOptions.DontRequireReceiver);
					this.GetComponent<AudioSource>().PlayOneShot(freezeTap);
					if (freezeCount >= 5)
					{
						stopFrozen();
					}
				}
			}
		}
	}
	/// <summary>
	/// Looks straight down. On a Ground-tagged hit, it asks everything under that ground's parent
	/// to activateMap.
	/// </summary>
	public virtual void  checkDown()
	{
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(this.transform.position, -this.transform.up, out hit))
		{
			if (hit.transform.tag == "Ground")
			{
				hit.transform.transform.parent.transform.BroadcastMessage("activateMap", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	public virtual void  slowPlayer()
	{
		slowGoTime = 0;
	}
	/// <summary>
	/// The first tap unlocks movement: firstTap is set, music starts, the map icon is shown, and
	/// the maze and UI managers are told that play has begun.
	/// </summary>
	public virtual void  startPlayer()
	{
		firstTap = true;
		this.GetComponent<AudioSource>().PlayOneShot(startSound);
		GameObject musicManager = GameObject.Find("musicManager");
		if (musicManager)
		{
		    musicManager.SendMessage("startNewGameSong");
		}
		mapIcon.SetActive(true);
		checkDown();
		GameObject mazeManager = GameObject.Find("mazeManager");
		if (mazeManager)
		{
            mazeManager.BroadcastMessage ("startControl", SendMessageOptions.DontRequireReceiver);
		}
		GameObject uiManager = GameObject.Find("uiManager");
		if (uiManager)
		{
            uiManager.SendMessage ("checkTotalCrystals");
		}
	}
	public virtual IEnumerator  enableTap()
	{
		yield return new WaitForSeconds(0.1f);
		Debug.Log("tap enabled");
		canTap = true;
	}
	/// <summary>
	/// Taps do nothing while time is stopped or canTap is off. An Event or Door within 2.5 units
	/// ahead receives callEvent. Any other hit uses the weapon, and a ray that hits nothing does
	/// nothing.
	/// </summary>
	public virtual void  doTap()
	{
		if (!(Time.timeScale <= 0))
		{
			if (canTap)
			{
				RaycastHit hit = default(RaycastHit);
				if (Physics.Raycast(this.transform.position, this.transform.forward, out hit))
				{
					if (hit.transform.tag == "Event" || hit.transform.tag == "Door")
					{
						if (!(hit.distance >= 2.5f))
						{
							hit.transform.SendMessage("callEvent", SendMessageOptions.DontRequireReceiver);
						}
						else
						{
							// When doTap is reached from Update, touchCount is already under 0.15,
							// so this test passes.
							if (!(touchCount >= 0.2f))
							{
								weaponsScript.callEvent();
							}
						}
					}
					else
					{
						if (!(touchCount >= 0.2f))
						{
							weaponsScript.callEvent();
						}
					}
				}
				
			}
		}
	}
	/// <summary>
	/// Setting one side clears the other. Each call starts its own 1.25 s reset, so after callLeft
	/// at 0 s and callRight at 1 s, the right request is cleared at 1.25 s.
	/// </summary>
	public virtual void  callLeft()
	{
		calledLeft = true;
		calledRight = false;
		StartCoroutine(resetCall());
	}
	public virtual void  callRight()
	{
		calledRight = true;
		calledLeft = false;
		StartCoroutine(resetCall());
	}
	public virtual IEnumerator  resetCall()
	{
		yield return new WaitForSeconds(1.25f);
		calledLeft = false;
		calledRight = false;
	}
	public virtual void  moveForward()
	{
		// The step needs 1.5 units free ahead. When moveBackward has saved a step, moving from z 0
		// to 1 and stopped at oldGoTime 0.3, this runs start 1 to end 0 from goTime 0.7. The
		// player resumes at z 0.3 and walks back.
		if (canMove)
		{
			if (!(frontDist < 1.5f))
			{
				movingForward = true;
				if (oldEnd != Vector3.zero)
				{
					start = end;
					end = oldEnd;
					oldEnd = Vector3.zero;
					if (!(oldGoTime >= 1))
					{
						goTime = 1 - oldGoTime;
					}
					else
					{
						goTime = 0;
					}
				}
				else
				{
					start = this.transform.position;
					end = this.transform.position;
					goTime = 0;
				}
				if (!canJump)
				{
					StartCoroutine(playStep());
				}
				canMove = false;
				startAngle = endAngle;
				if (dir == 1)
				{
					end += new Vector3(1, this.transform.position.y, 0);
				}
				if (dir == 2)
				{
					end += new Vector3(0, this.transform.position.y, -1);
				}
				if (dir == 3)
				{
					end += new Vector3(-1, this.transform.position.y, 0);
				}
				if (dir == 4)
				{
					end += new Vector3(0, this.transform.position.y, 1);
				}
				
			}
		}
	}
	public virtual void  moveBackward()
	{
		// Needs more than 1 unit behind and ignores canMove, so it can stop a step midway. It
		// saves end and goTime, freezes the position and turns 180°. dir drops by 2 with wrap, so
		// 1 becomes 3 and 4 becomes 2.
		if (!(backDist <= 1))
		{
			if (!isTurning)
			{
				movingForward = false;
				canMove = false;
				isTurning = true;
				oldEnd = end;
				oldGoTime = goTime;
				goTime = 0;
				if (dir == 1)
				{
					startAngle = new Vector3(0, 90, 0);
				}
				if (dir == 2)
				{
					startAngle = new Vector3(0, 180, 0);
				}
				if (dir == 3)
				{
					startAngle = new Vector3(0, 270, 0);
				}
				if (dir == 4)
				{
					startAngle = new Vector3(0, 360, 0);
				}
				endAngle = startAngle;
				endAngle += new Vector3(0, -180, 0);
				dir -= 2;
				if (dir <= 0)
				{
					dir += 4;
				}
				
			}
		}
	}
	public virtual void  callJump()
	{
		// A repeat call during a jump is ignored. The take-off height is recorded so the arc lands
		// back on it.
		if (!canJump)
		{
			this.GetComponent<AudioSource>().PlayOneShot(jumpSound);
			canJump = true;
			jumpTime = 0;
			lastJumpPos = this.transform.position.y;
		}
	}
	/// <summary>
	/// Turns 90° left from the base yaw of dir. Dir 1 goes from 90 to 0 and becomes 4, whose base
	/// of 360 faces the same way, so every turn lerps through 90°.
	/// </summary>
	public virtual void  moveLeft()
	{
		if (canMove)
		{
			calledLeft = false;
			calledRight = false;
			isTurning = true;
			goTime = 0;
			canMove = false;
			if (dir == 1)
			{
				startAngle = new Vector3(0, 90, 0);
			}
			if (dir == 2)
			{
				startAngle = new Vector3(0, 180, 0);
			}
			if (dir == 3)
			{
				startAngle = new Vector3(0, 270, 0);
			}
			if (dir == 4)
			{
				startAngle = new Vector3(0, 360, 0);
			}
			endAngle = startAngle;
			endAngle += new Vector3(0, -90, 0);
			dir -= 1;
			if (dir == 0)
			{
				dir = 4;
			}
			
		}
	}
	public virtual void  moveRight()
	{
		// Turns 90° right. Dir 4 goes from 360 to 450 and becomes 1, whose base is 90.
		if (canMove)
		{
			calledLeft = false;
			calledRight = false;
			isTurning = true;
			goTime = 0;
			canMove = false;
			if (dir == 1)
			{
				startAngle = new Vector3(0, 90, 0);
			}
			if (dir == 2)
			{
				startAngle = new Vector3(0, 180, 0);
			}
			if (dir == 3)
			{
				startAngle = new Vector3(0, 270, 0);
			}
			if (dir == 4)
			{
				startAngle = new Vector3(0, 360, 0);
			}
			endAngle = startAngle;
			endAngle += new Vector3(0, 90, 0);
			dir += 1;
			if (dir == 5)
			{
				dir = 1;
			}
			
		}
	}
	public virtual IEnumerator  playStep()
	{
		// The footstep sounds 0.25 s into the step, at a random pitch between 0.7 and 0.85.
		yield return new WaitForSeconds(0.25f);
		playerSound.pitch = UnityEngine.Random.Range(0.7f, 0.85f);
		if (footStep)
		{
			playerSound.PlayOneShot(footStep);
		}
	}
	public virtual void  startMoving()
	{
		canControl = true;
	}
	public virtual void  trapHit()
	{
		// Traps miss a jumping player. Random.Range(0, 100) gives 0 to 99, and damage lands only
		// when r > chance. With trapper1 (chance 25), rolls 0 to 25 dodge, which is 26 in 100.
		// trapper2 raises the chance to 50.
		if (canControl)
		{
			if (!canJump)
			{
				int trap1 = PlayerPrefs.GetInt("trapper1");
				int trap2 = PlayerPrefs.GetInt("trapper2");
				if (trap1 > 0 || trap2 > 0)
				{
					int chance = 0;
					if (trap1 > 0)
					{
						chance = 25;
					}
					if (trap2 > 0)
					{
						chance = 50;
					}
					int r = UnityEngine.Random.Range(0, 100);
					if (r > chance)
					{
						gotHit();
					}
				}
				else
				{
					gotHit();
				}
				
			}
		}
	}
	public virtual void  OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
		{
            other.transform.SendMessage ("noXpGotHit", 10);
		}
	}
	public virtual void  gotHit()
	{
		// With thickskin1, one roll in 10 blocks the hit and also opens a 0.5 s window of no
		// damage.
		if (PlayerPrefs.GetInt("thickskin1") > 0)
		{
			int r = UnityEngine.Random.Range(0, 10);
			if (r == 0)
			{
				canHurt = false;
				StartCoroutine(resetHurt());
				return ;
			}
		}
		// After a hit, canHurt gives 0.5 s of immunity. At 0 health doDeath starts; otherwise the
		// canvas plays the hurt animation.
		if (canHurt)
		{
			if (!invincible)
			{
				canHurt = false;
				this.BroadcastMessage("doCameraShake", 0.25f);
				StartCoroutine(resetHurt());
				health --;
				GameObject.Find("uiManager").SendMessage("updateHealth", health);
				PlayerPrefs.SetInt("currentHealth", health);
				this.GetComponent<AudioSource>().PlayOneShot(hurtSound);
				if (health <= 0)
				{
					StartCoroutine(doDeath());
				}
				else
				{
					GameObject.Find("Canvas").BroadcastMessage("hurtAnimation", SendMessageOptions.DontRequireReceiver);
				}
				
			}
		}
	}
	public virtual void  explosiveHit()
	{
	}
	/// <summary>
	/// Adds exactly one point whatever amount is passed, caps it at origHealth, and saves the
	/// result.
	/// </summary>
	public virtual void  addHealth(int amount)
	{
		health ++;
		if (health > origHealth)
		{
			health = origHealth;
		}
		GameObject.Find("uiManager").SendMessage("updateHealth", health);
		PlayerPrefs.SetInt("currentHealth", health);
	}
	public virtual IEnumerator  resetHurt()
	{
		yield return new WaitForSeconds(0.5f);
		canHurt = true;
	}
	/// <summary>
	/// Invincibility also speeds steps: hammerSpeed becomes 1.5 with sprint1, or 2 with sprint2.
	/// </summary>
	public virtual void  startInvincible()
	{
		invincible = true;
		int sprint1 = PlayerPrefs.GetInt("sprint1");
		int sprint2 = PlayerPrefs.GetInt("sprint2");
		if (sprint1 > 0)
		{
			hammerSpeed = 1.5f;
		}
		if (sprint2 > 0)
		{
			hammerSpeed = 2f;
		}
	}
	public virtual void  endInvincible()
	{
		invincible = false;
		hammerSpeed = 1f;
	}
	public virtual void  doExit()
	{
		invincible = true;
		this.GetComponent<AudioSource>().PlayOneShot(exitSound);
	}
	/// <summary>
	/// Clearing canControl first means later hits during the fade start no second death. The revive
	/// menu opens after 1 s.
	/// </summary>
	public virtual IEnumerator  doDeath()
	{
		if (canControl)
		{
			this.GetComponent<AudioSource>().PlayOneShot(deathSound);
			canControl = false;
			GameObject.Find("Canvas").BroadcastMessage("doDeathFade", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(1f);
			GameObject getRevive = GameObject.Find("reviveManager");
			if (getRevive)
			{
                getRevive.SendMessage ("openReviveMenu", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// Freezes the player for 4 s. If taps have not broken the ice by then, the camera shakes for 1
	/// s and the ice breaks anyway.
	/// </summary>
	public virtual IEnumerator  freezeHit()
	{
		freezeCount = 0;
		frozenText.enabled = true;
		frozenSprite.SetActive(true);
		crackSprite.SetActive(true);
		frozen = true;
		yield return new WaitForSeconds(4f);
		if (frozen)
		{
			this.BroadcastMessage("doCameraShake", 1f, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(1f);
			stopFrozen();
		}
	}
	public virtual void  stopFrozen()
	{
		this.GetComponent<AudioSource>().PlayOneShot(freezeBreak);
		frozenSprite.SetActive(false);
		crackSprite.SetActive(false);
		frozenText.enabled = false;
		frozen = false;
	}
	public virtual void  stopForBomb()
	{
	}
	/// <summary>
	/// Wipes saved progress and fades out. After 1 s it flags the game as over and loads the
	/// experience scene.
	/// </summary>
	public virtual IEnumerator  gameOver()
	{
		this.BroadcastMessage("deleteItems");
		PlayerPrefs.SetInt("arrowQuantity", 0);
		PlayerPrefs.SetInt("bombQuantity", 0);
		PlayerPrefs.SetInt("currentLevel", 0);
		PlayerPrefs.SetInt("keys", 0);
		PlayerPrefs.SetInt("experience", 0);
		GameObject.Find("Canvas").BroadcastMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1f);
		PlayerPrefs.SetInt("isGameOver", 1);
		PlayerPrefs.SetInt("lastSeed", 0);
		Application.LoadLevel("experience");
	}
	/// <summary>
	/// Restores full health and, after 1 s, control. firstTap is false again, so the next tap
	/// restarts play through startPlayer.
	/// </summary>
	public virtual IEnumerator  revivePlayer()
	{
		health = origHealth;
		GameObject getUI = GameObject.Find("uiManager");
		getUI.SendMessage("updateHealth", health);
		GameObject.Find("Canvas").BroadcastMessage("reverseDeathFade", SendMessageOptions.DontRequireReceiver);
		this.GetComponent<AudioSource>().PlayOneShot(reverseDeathSound);
		yield return new WaitForSeconds(1f);
		canControl = true;
		firstTap = false;
	}
	/// <summary>
	/// pos packs x in pos.x, z in pos.y and the floored dir in pos.z, so (3, 7, 2) places the
	/// player at x 3, z 7, facing 180. Setting goTime to 1 and canMove to true drops any step in
	/// progress. Control returns after two 1 s waits.
	/// </summary>
	public virtual IEnumerator  moveToPosition(Vector3 pos)
	{
		canControl = false;
		GameObject.Find("Canvas").BroadcastMessage("fadeInAndOut", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1);
		canMove = true;
		goTime = 1f;
		this.transform.position = new Vector3(pos.x, this.transform.position.y, pos.y);
		dir = Mathf.FloorToInt(pos.z);
		if (dir == 1)
		{
			startAngle = new Vector3(0, 90, 0);
		}
		if (dir == 2)
		{
			startAngle = new Vector3(0, 180, 0);
		}
		if (dir == 3)
		{
			startAngle = new Vector3(0, 270, 0);
		}
		if (dir == 4)
		{
			startAngle = new Vector3(0, 360, 0);
		}
		string type = GameObject.Find("mazeManager").GetComponent<mazeManager>().getPortalType();
		if (type == "toad")
			GameObject.Find("toadRoom").BroadcastMessage("getPlayerDir", dir, SendMessageOptions.DontRequireReceiver);
		if (type == "survival")
			GameObject.Find("survivalRoom").BroadcastMessage("getPlayerDir", dir, SendMessageOptions.DontRequireReceiver);
		this.transform.eulerAngles = startAngle;
		endAngle = startAngle;
		start = this.transform.position;
		end = start;
		yield return new WaitForSeconds(1);
		canControl = true;
	}
	public virtual void  Main()
	{
	}
}
