/*
 * Runs a boss loop that begins at startBoss. Update eases the yaw to a new 90-degree facing over
 * 2.5 seconds, then starts doAttack. doAttack swings a sword or throws bones depending on
 * distance, and ends by calling chooseTurn. chooseTurn picks the next turn from flags that
 * Update's raycasts keep refreshing. beatBoss clears canControl, which stops Update and makes
 * pending attack coroutines skip their hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class skeletonBehaviour : MonoBehaviour {

	/// <summary>
	/// Facing index 0 to 3; Start and setNewPos turn it into a yaw of 90 degrees per step.
	/// </summary>
	public int dir;
	public Animator bossAnimator;
	public GameObject projectile;
	public GameObject spawnParticle;
	public Transform spawnPos;
	public Collider swordCollider;
	public AudioClip swordSound;
	public AudioClip boneSound;

	private float goTime;
	private bool canMove;
	private bool canControl;
	private float oldPos = 0;
	private float newPos = 0;
	private bool attacking = false;
	private bool firstTime = true;

	private GameObject target;

	private bool lastLeft = false;
	private bool lastRight = false;
	private bool lastForward = true;

	private int lastDir;

	void Start() {
		target = GameObject.Find ("Player");
		if (dir == 0) {
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, 0, transform.eulerAngles.z);
		}
		if (dir == 1) {
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, 90, transform.eulerAngles.z);
		}
		if (dir == 2) {
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, 180, transform.eulerAngles.z);
		}
		if (dir == 3) {
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, 270, transform.eulerAngles.z);
		}
		lastDir = dir;
	}

	void Update () {
		if (canControl == true) {
			if (canMove == false && attacking == false) {
				// goTime reaches 1 after 2.5 seconds, so every turn takes that long before the
				// attack starts, even the zero-degree one from attackOnly.
				goTime += (Time.deltaTime / 2.5f);
				float newRot = Mathf.LerpAngle (oldPos, newPos, goTime);
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x,newRot,transform.eulerAngles.z); 
				if (goTime > 1) {
					// Setting canMove stops this block from restarting the attack each frame;
					// chooseTurn clears it again.
					canMove = true;
					StartCoroutine (doAttack ());
				}
			}
		

			RaycastHit hit;
			// Each ray starts one unit below the pivot and sees only the first collider it hits.
			// The checks run in order, and the last one that sees the player wins. With no hit the
			// flags keep their old values.
			if (Physics.Raycast (transform.position - new Vector3(0,1,0), -transform.forward, out hit)) {
				if (hit.transform.tag == "Player") {
					lastLeft = true;
					lastRight = false;
					lastForward = false;
				}
			}

			RaycastHit hit2;
			if (Physics.Raycast (transform.position - new Vector3(0,1,0), transform.forward, out hit2)) {
				if (hit2.transform.tag == "Player") {
					lastLeft = false;
					lastRight = true;
					lastForward = false;
				}
			}

			RaycastHit hit3;
			if (Physics.Raycast (transform.position - new Vector3(0,1,0), -transform.right, out hit3)) {
				if (hit3.transform.tag == "Player") {
					lastLeft = false;
					lastRight = false;
					lastForward = true;
				}
			}
		}
	}

	public virtual void chooseTurn() {
		if (lastLeft == true) {
			turnLeft ();
			return;
		}
		if (lastRight == true) {
			turnRight ();
			return;
		}
		if (lastForward == true) {
			attackOnly ();
		}
	}

	public virtual void turnRight() {
		canMove = false;
		// Stepping past 3 wraps to 0: dir 3 becomes 0, newPos is 0, and LerpAngle turns from 270
		// on to 360 rather than back through 180.
		dir += 1;
		if (dir > 3) {
			dir = dir - 4;
		}
		lastDir = dir;
		setNewPos ();
	}

	public virtual void turnLeft() {
		canMove = false;
		dir -= 1;
		if (dir < 0) {
			dir = dir + 4;
		}
		setNewPos ();
	}

	public virtual void attackOnly() {
		// Keeps the yaw unchanged, so Update just waits out the 2.5-second turn before attacking
		// again.
		canMove = false;
		oldPos = transform.eulerAngles.y;
		newPos = transform.eulerAngles.y;
		goTime = 0;
	}

	public virtual void setNewPos() {
		oldPos = transform.eulerAngles.y;
		newPos = 90f * dir;
		goTime = 0;
	}

	public virtual void startBoss() {
		// The first turn's lerp starts and ends at the facing the boss has now, which dir set in Start.
		oldPos = newPos = transform.eulerAngles.y;
		// canMove and attacking start false, so Update begins its first turn on the next frame.
		canControl = true;
	}

	public virtual IEnumerator doAttack() {
		if (canControl == true) {
			float distance = Vector3.Distance (transform.position, target.transform.position);
			Debug.Log ("Distance: " + distance);
			attacking = true;
			// Under 3 units the sword is used and the attack lasts 3 seconds; farther away, the
			// bone volley lasts 2.75 seconds.
			if (distance < 3) {
				StartCoroutine (enableSwordCollider ());
				bossAnimator.SetBool ("swordAttack", true);
				yield return new WaitForSeconds (0.25f);
				bossAnimator.SetBool ("swordAttack", false);
				yield return new WaitForSeconds (2.75f);
			} else {
				StartCoroutine (spawnProjectiles ());
				bossAnimator.SetBool ("boneAttack", true);
				yield return new WaitForSeconds (0.25f);
				bossAnimator.SetBool ("boneAttack", false);
				yield return new WaitForSeconds (2.50f);
			}
			attacking = false;
			chooseTurn ();
		}
	}

	public virtual IEnumerator enableSwordCollider() {
		yield return new WaitForSeconds (0.25f);
		GetComponent<AudioSource> ().PlayOneShot (swordSound);
		yield return new WaitForSeconds (0.25f);
		// The hit window opens 0.5 seconds in and lasts 0.125 seconds, unless beatBoss ran during
		// the wait.
		if (canControl == true) {
			swordCollider.enabled = true;
			yield return new WaitForSeconds (0.125f);
			swordCollider.enabled = false;
		}
	}

	public virtual IEnumerator spawnProjectiles() {
		yield return new WaitForSeconds (0.75f);
		if (canControl == true) {
			Instantiate (spawnParticle, spawnPos.position, Quaternion.Euler (-90, 0, 0));
			GetComponent<AudioSource> ().PlayOneShot (boneSound);
			target.BroadcastMessage ("doCameraShake", 1f, SendMessageOptions.DontRequireReceiver);
			GameObject proj1 = Instantiate (projectile, spawnPos.position, Quaternion.Euler (0, 0, 0));
			// Three bones leave spawnPos: one along -transform.right and two at 45 degrees either
			// side of it. Normalizing keeps each diagonal force at 400, like the straight one.
			proj1.GetComponent<Rigidbody> ().AddForce (-transform.right * 400);

			GameObject proj2 = Instantiate (projectile, spawnPos.position, Quaternion.Euler (0, 0, 0));
			Vector3 leftDiagonal = (-transform.right + transform.forward).normalized * 400;
			proj2.GetComponent<Rigidbody> ().AddForce (leftDiagonal);

			GameObject proj3 = Instantiate (projectile, spawnPos.position, Quaternion.Euler (0, 0, 0));
			Vector3 rightDiagonal = (-transform.right - transform.forward).normalized * 400;
			proj3.GetComponent<Rigidbody> ().AddForce (rightDiagonal);
		}
	}

	public virtual void beatBoss() {
		canControl = false;
	}
}
