/*
 * Runs a boss that turns in quarter steps toward the side where it last saw the player and attacks
 * after each turn. Once startBoss sets canControl, Update lerps the yaw over about three seconds
 * and, when goTime passes 1, starts doAttack. doAttack waits three seconds in total, with
 * spawnParticle firing the projectile at half a second, and then calls chooseTurn. Each frame,
 * three raycasts record where the player was last seen, and chooseTurn turns left, turns right or
 * holds still from those flags. Each choice resets goTime, so the cycle repeats until beatBoss.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class stoneStatueBehaviour : MonoBehaviour
{
	public int dir;

	public Animator bossAnimator;

	public GameObject[] pressurePlates;

	public GameObject projectile;

	public Transform spawnPos;

	private float goTime;

	private bool canMove;

	private bool canControl;

	private float oldPos;

	private float newPos;

	private bool attacking;

	private bool firstTime = true;

	private GameObject target;

	private bool lastLeft;

	private bool lastRight;

	private bool lastForward = true;

	private int lastDir;

	public virtual void Start()
	{
		target = GameObject.Find("Player");
		int i;
		for (i = 0; i < pressurePlates.Length; i++)
		{
			// Detaching the plates keeps them from turning with the boss.
			pressurePlates[i].transform.parent = null;
		}
		if (dir == 0)
		{
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = 0f;
			transform.eulerAngles = eulerAngles;
		}
		if (dir == 1)
		{
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = 90f;
			transform.eulerAngles = eulerAngles;
		}
		if (dir == 2)
		{
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = 180f;
			transform.eulerAngles = eulerAngles;
		}
		if (dir == 3)
		{
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = 270f;
			transform.eulerAngles = eulerAngles;
		}
		lastDir = dir;
	}

	public virtual void Update()
	{
		if (!canControl)
		{
			return;
		}
		if (!canMove && !attacking)
		{
			// Dividing by 3 spreads the lerp over three seconds, so even attackOnly's zero-degree
			// turn costs three seconds before the next attack.
			goTime += Time.deltaTime / 3f;
			float angle = Mathf.LerpAngle(oldPos, newPos, goTime);
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = angle;
			transform.eulerAngles = eulerAngles;
			// canMove stays true until chooseTurn clears it, so each turn starts only one
			// doAttack.
			if (!(goTime <= 1f))
			{
				canMove = true;
				StartCoroutine_Auto(doAttack());
			}
		}
		RaycastHit leftHit = default(RaycastHit);
		// The rays along -forward, forward and -right count as left, right and straight ahead;
		// each hit sets exactly one flag, and later rays win within a frame.
		if (Physics.Raycast(transform.position - new Vector3(0f, 1f, 0f), -transform.forward, out leftHit) && leftHit.transform.tag == "Player")
		{
			lastLeft = true;
			lastRight = false;
			lastForward = false;
		}
		RaycastHit rightHit = default(RaycastHit);
		if (Physics.Raycast(transform.position - new Vector3(0f, 1f, 0f), transform.forward, out rightHit) && rightHit.transform.tag == "Player")
		{
			lastLeft = false;
			lastRight = true;
			lastForward = false;
		}
		RaycastHit forwardHit = default(RaycastHit);
		if (Physics.Raycast(transform.position - new Vector3(0f, 1f, 0f), -transform.right, out forwardHit) && forwardHit.transform.tag == "Player")
		{
			lastLeft = false;
			lastRight = false;
			lastForward = true;
		}
	}

	public virtual void chooseTurn()
	{
		if (lastLeft)
		{
			turnLeft();
		}
		else if (lastRight)
		{
			turnRight();
		}
		else if (lastForward)
		{
			attackOnly();
		}
	}

	public virtual void turnRight()
	{
		canMove = false;
		dir++;
		if (dir > 3)
		{
			dir -= 4;
		}
		lastDir = dir;
		setNewPos();
	}

	public virtual void turnLeft()
	{
		canMove = false;
		dir--;
		if (dir < 0)
		{
			dir += 4;
		}
		setNewPos();
	}

	/// <summary>
	/// Lerps from the current yaw to itself, so the boss stands still and attacks again after the
	/// usual wait.
	/// </summary>
	public virtual void attackOnly()
	{
		canMove = false;
		oldPos = transform.eulerAngles.y;
		newPos = transform.eulerAngles.y;
		goTime = 0f;
	}

	public virtual void setNewPos()
	{
		oldPos = transform.eulerAngles.y;
		newPos = 90 * dir;
		goTime = 0f;
	}

	public virtual void startBoss()
	{
		// The first turn's lerp starts and ends at the facing the boss has now, which dir set in Start.
		oldPos = newPos = transform.eulerAngles.y;
		canControl = true;
	}

	public virtual IEnumerator doAttack()
	{
		StartCoroutine_Auto(spawnParticle());
		attacking = true;
		bossAnimator.SetBool("attacking", true);
		yield return new WaitForSeconds(0.25f);
		bossAnimator.SetBool("attacking", false);
		yield return new WaitForSeconds(2.75f);
		attacking = false;
		chooseTurn();
	}

	public virtual IEnumerator spawnParticle()
	{
		yield return new WaitForSeconds(0.5f);
		// The target was looked up by the name Player in Start.
		target.BroadcastMessage("doCameraShake", 1f, SendMessageOptions.DontRequireReceiver);
		// The projectile spawns under spawnPos at a fixed height of -0.875, pitched -90 degrees,
		// and is pushed along -right like the aiming ray.
		GameObject getParticle = UnityEngine.Object.Instantiate(this.projectile, new Vector3(spawnPos.position.x, -0.875f, spawnPos.position.z), Quaternion.Euler(-90f, 0f, 0f));
		getParticle.GetComponent<Rigidbody>().AddForce(-transform.right * 400f);
	}

	public virtual void beatBoss()
	{
		canControl = false;
		int i;
		// Each plate and its children get stopSpikes, and receivers are optional.
		for (i = 0; i < pressurePlates.Length; i++)
		{
			pressurePlates[i].BroadcastMessage("stopSpikes", SendMessageOptions.DontRequireReceiver);
		}
	}
}
