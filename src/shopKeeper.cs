/*
 * Animates a shopkeeper. Update plays a scratch animation after 8 idle seconds and flips the
 * keeper 180° every 4 seconds when useSpin is set. When followCam is set, it then copies the
 * player's yaw. doMad stops all of this by clearing canMove, and doHappy and doScratch pulse
 * animator bools for 0.1 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class shopKeeper : MonoBehaviour
{
	public Animator anim;

	public bool useSpin;

	public bool followCam;

	private float idleCounter;

	private float spinCounter;

	private float goTime;

	private bool spin;

	private bool canMove;

	private GameObject target;

	public shopKeeper()
	{
		this.useSpin = true;
		// Starting at 2 makes the first spin come 2 seconds in, then every 4 seconds.
		this.spinCounter = 2f;
		this.goTime = 1f;
		this.canMove = true;
	}

	public virtual void Start()
	{
		if (this.followCam)
		{
			this.target = GameObject.Find("Player");
		}
	}

	public virtual void Update()
	{
		if (this.canMove)
		{
			this.idleCounter += Time.deltaTime;
			// doScratch zeroes idleCounter before its first yield, so only one scratch starts per
			// 8 seconds.
			if (this.idleCounter > 8f)
			{
				base.StartCoroutine(this.doScratch());
			}
			if (this.useSpin)
			{
				this.spinCounter += Time.deltaTime;
				if (this.spinCounter > 4f)
				{
					this.doSpin();
					this.spinCounter = 0;
				}
				// goTime rises 4 per second, so each half turn takes 0.25 seconds; starting at 1
				// with spin false puts yaw at 0 from the first frame.
				this.goTime += Time.deltaTime * 4;
				if (this.spin)
				{
					float spinAngle = Mathf.LerpAngle(0f, 180f, this.goTime);
					Vector3 eulerAngles = this.transform.eulerAngles;
					eulerAngles.y = spinAngle;
					this.transform.eulerAngles = eulerAngles;
				}
				else
				{
					float spinAngle = Mathf.LerpAngle(180f, 0f, this.goTime);
					Vector3 eulerAngles = this.transform.eulerAngles;
					eulerAngles.y = spinAngle;
					this.transform.eulerAngles = eulerAngles;
				}
			}
			// Runs after the spin step, so following the player overrides any spin yaw in the same
			// frame.
			if (this.target)
			{
				float y = this.target.transform.eulerAngles.y;
				Vector3 eulerAngles = this.transform.eulerAngles;
				eulerAngles.y = y;
				this.transform.eulerAngles = eulerAngles;
			}
		}
	}

	public virtual void doSpin()
	{
		if (this.useSpin)
		{
			if (this.spin)
			{
				this.spin = false;
			}
			else
			{
				this.spin = true;
			}
			this.goTime = 0;
		}
	}

	/// <summary>
	/// Nothing here sets canMove back to true.
	/// </summary>
	public virtual void doMad()
	{
		this.canMove = false;
		this.idleCounter = 0;
		this.anim.SetBool("mad", true);
	}

	public virtual IEnumerator doHappy()
	{
		this.idleCounter = 0;
		this.anim.SetBool("happy", true);
		yield return new WaitForSeconds(0.1f);
		this.anim.SetBool("happy", false);
	}

	public virtual IEnumerator doScratch()
	{
		this.idleCounter = 0;
		this.anim.SetBool("scratch", true);
		yield return new WaitForSeconds(0.1f);
		this.anim.SetBool("scratch", false);
	}

	public virtual void Main()
	{
	}
}
