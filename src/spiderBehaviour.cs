/*
 * Runs a boss that turns in quarter steps, fires projectiles at a Player-tagged object ahead of it
 * and rises into the air when hurt. Once startBoss sets canControl, Update lerps the yaw from
 * oldPos to newPos and then calls checkAttack. checkAttack either starts doAttack or has
 * chooseTurn start a random turn coroutine, which after one second changes dir and calls setNewPos
 * to begin the next lerp. doAttack ends by leaving goTime at 1 and canMove false, so the next
 * Update passes the threshold at once and runs checkAttack again. Height easing runs every frame,
 * even after beatBoss clears canControl.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class spiderBehaviour : MonoBehaviour
{
	/// <summary>
	/// Quarter-turn index from 0 to 3; the target yaw is 90 times dir.
	/// </summary>
	public int dir;

	public Animator bossAnimator;

	public GameObject projectile;

	public Transform spawnPos;

	public AudioClip upSound;

	public AudioClip attackSound;

	public AudioClip hurtSound;

	private float goTime;

	private bool canMove;

	private bool canControl;

	private float oldPos;

	private float newPos;

	private bool attacking;

	private bool firstTime = true;

	private bool goingUp;

	private float upTime;

	public virtual void Start()
	{
		// A dir outside 0 to 3 leaves the starting yaw as it is.
		if (dir == 0)
		{
			int angle = 0;
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = angle;
			transform.eulerAngles = eulerAngles;
		}
		if (dir == 1)
		{
			int angle = 90;
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = angle;
			transform.eulerAngles = eulerAngles;
		}
		if (dir == 2)
		{
			int angle = 180;
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = angle;
			transform.eulerAngles = eulerAngles;
		}
		if (dir == 3)
		{
			int angle = 270;
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = angle;
			transform.eulerAngles = eulerAngles;
		}
	}

	public virtual void Update()
	{
		if (canControl)
		{
			if (!canMove)
			{
				if (!attacking)
				{
					// The factor of 3 makes a turn take about a third of a second, and LerpAngle
					// takes the shortest way, so 270 to 0 turns on through 360.
					goTime += Time.deltaTime * 3f;
					float angle = Mathf.LerpAngle(oldPos, newPos, goTime);
					Vector3 eulerAngles = transform.eulerAngles;
					eulerAngles.y = angle;
					transform.eulerAngles = eulerAngles;
					if (!(goTime <= 1f))
					{
						canMove = true;
						checkAttack();
					}
				}
			}
			else if (!attacking)
			{
				RaycastHit hitInfo = default(RaycastHit);
				// The ray starts one unit below the pivot and runs along -right, the same axis the
				// projectile is pushed along.
				if (Physics.Raycast(transform.position - new Vector3(0f, 1f, 0f), -transform.right, out hitInfo) && hitInfo.transform.tag == "Player")
				{
					StartCoroutine_Auto(doAttack());
				}
			}
		}

		// With a growing t and the current height as the start, each frame covers a share of the
		// remaining distance, giving an ease-out that lands on the target once upTime reaches 1,
		// four seconds at this rate.
		if (goingUp)
		{
			upTime += Time.deltaTime / 4f;
			float upHeight = Mathf.Lerp(transform.position.y, 8f, upTime);
			Vector3 upPosition = transform.position;
			upPosition.y = upHeight;
			transform.position = upPosition;
			return;
		}
		upTime += Time.deltaTime / 4f;
		float downHeight = Mathf.Lerp(transform.position.y, 1f, upTime);
		Vector3 downPosition = transform.position;
		downPosition.y = downHeight;
		transform.position = downPosition;
	}

	public virtual IEnumerator turnRight()
	{
		yield return new WaitForSeconds(1f);
		// The turn is dropped if an attack began during the one-second wait.
		if (!attacking)
		{
			canMove = false;
			// Wraps the index, so for example 3 + 1 = 4 becomes 0.
			dir++;
			if (dir > 3)
			{
				dir -= 4;
			}
			setNewPos();
		}
	}

	public virtual IEnumerator turnLeft()
	{
		yield return new WaitForSeconds(1f);
		if (!attacking)
		{
			canMove = false;
			dir--;
			if (dir < 0)
			{
				dir += 4;
			}
			setNewPos();
		}
	}

	public virtual void chooseTurn()
	{
		if (!attacking)
		{
			// Range with integer bounds excludes the maximum, so randTurn is 0 or 1 with equal chance.
			int randTurn = UnityEngine.Random.Range(0, 2);
			if (randTurn == 0)
			{
				StartCoroutine_Auto(turnRight());
			}
			else
			{
				StartCoroutine_Auto(turnLeft());
			}
		}
	}

	public virtual void checkAttack()
	{
		RaycastHit hitInfo = default(RaycastHit);
		if (!Physics.Raycast(transform.position - new Vector3(0f, 1f, 0f), -transform.right, out hitInfo))
		{
			return;
		}
		if (hitInfo.transform.tag == "Player")
		{
			Debug.Log("found player");
			StartCoroutine_Auto(doAttack());
		}
		else
		{
			chooseTurn();
		}
	}

	public virtual IEnumerator doAttack()
	{
		attacking = true;
		yield return new WaitForSeconds(1f);
		// If beatBoss ran during the wind-up, no shot is fired and the flags are only reset.
		if (canControl)
		{
			StartCoroutine_Auto(spawnProjectile());
			bossAnimator.SetBool("attacking", true);
			yield return new WaitForSeconds(0.25f);
			bossAnimator.SetBool("attacking", false);
			yield return new WaitForSeconds(0.75f);
		}
		attacking = false;
		canMove = false;
		// Putting goTime past the lerp end lets Update skip straight to checkAttack on its next
		// frame.
		goTime = 1f;
	}

	public virtual void setNewPos()
	{
		oldPos = transform.eulerAngles.y;
		// For example, dir 3 gives a target of 270 degrees.
		newPos = 90 * dir;
		goTime = 0f;
	}

	public virtual void startBoss()
	{
		// The first turn's lerp starts and ends at the facing the boss has now, which dir set in Start.
		oldPos = newPos = transform.eulerAngles.y;
		canControl = true;
	}

	public virtual IEnumerator spawnProjectile()
	{
		yield return new WaitForSeconds(0.5f);
		// The attack sound plays even when control was lost during the delay.
		GetComponent<AudioSource>().PlayOneShot(attackSound);
		if (canControl)
		{
			GameObject getProjectile = UnityEngine.Object.Instantiate(this.projectile, spawnPos.position, Quaternion.Euler(0f, 0f, 0f));
			getProjectile.GetComponent<Rigidbody>().AddForce(-transform.right * 400f);
		}
	}

	public virtual void beatBoss()
	{
		canControl = false;
	}

	public virtual IEnumerator updateHealth(int amount)
	{
		// Amounts of zero or less do nothing.
		if (amount > 0)
		{
			GetComponent<AudioSource>().PlayOneShot(hurtSound);
			GetComponent<AudioSource>().PlayOneShot(upSound);
			goingUp = true;
			upTime = 0f;
			yield return new WaitForSeconds(4f);
			goingUp = false;
			upTime = 0f;
			// Clears any attack that was in progress and resumes turning once the boss has come
			// back down.
			attacking = false;
			chooseTurn();
		}
	}
}
