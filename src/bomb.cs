/*
 * Runs a bomb that detonates after a fuse, or at once when it touches an enemy first. Update
 * counts the fuse and starts doExplosion, which opens a short damage window by enabling a sphere
 * collider at the blast radius. OnTriggerStay reads the shared exploded flag to decide between
 * area damage and the early contact detonation in doLocalExplosion. Both explosion paths shake the
 * camera through the "Player" object, spawn the particle prefab and destroy the bomb about 0.275
 * seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class bomb : MonoBehaviour
{
	public int damage;

	public float fuseTime;

	public float radius;

	public GameObject particle;

	public bool forArrow;

	/// <summary>
	/// Seconds since the bomb appeared, compared against fuseTime each frame.
	/// </summary>
	private float counter;

	/// <summary>
	/// Set by doExplosion before its first yield, so later frames in Update do not start the
	/// coroutine again; also gates area damage in OnTriggerStay.
	/// </summary>
	private bool exploded;

	/// <summary>
	/// Set by the contact path; it also blocks doExplosion, so a bomb that went off on contact
	/// never does the fuse explosion.
	/// </summary>
	private bool localExploded;

	public bomb()
	{
		this.damage = 3;
		this.fuseTime = 4f;
		this.radius = 2f;
	}

	public virtual void Start()
	{
		// The checks run in order, so boom2 wins when both are set: radius 2 becomes 3.5 with
		// boom1 only and 5 with boom2.
		if (PlayerPrefs.GetInt("boom1") > 0)
		{
			this.radius = 3.5f;
		}
		if (PlayerPrefs.GetInt("boom2") > 0)
		{
			this.radius = 5f;
		}
	}

	public virtual void Update()
	{
		if (!this.exploded)
		{
			this.counter += Time.deltaTime;
			// Fires once counter reaches fuseTime, e.g. at 4 seconds with the defaults.
			if (!(this.counter < this.fuseTime))
			{
				base.StartCoroutine(this.doExplosion());
			}
		}
	}

	public virtual IEnumerator doExplosion()
	{
		if (!this.exploded && !this.localExploded)
		{
			GameObject getTarget = GameObject.Find("Player");
			getTarget.BroadcastMessage("doCameraShake", 0.5f);
			// Raised before the collider is enabled so OnTriggerStay treats every contact in the
			// window as a blast hit.
			this.exploded = true;
			this.GetComponent<SphereCollider>().enabled = true;
			this.GetComponent<SphereCollider>().radius = this.radius;
			UnityEngine.Object.Instantiate(this.particle, this.transform.position, Quaternion.Euler(0f, 0f, 0f));
			// The collider stays enabled for 0.025 seconds; anything that overlaps it during that
			// window is damaged or broken.
			yield return new WaitForSeconds(0.025f);
			this.GetComponent<SphereCollider>().enabled = false;
			yield return new WaitForSeconds(0.25f);
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Contact detonation: it plays the same effects but leaves exploded false, so OnTriggerStay
	/// does no area damage to bosses, walls or doors.
	/// </summary>
	public virtual IEnumerator doLocalExplosion()
	{
		if (!this.localExploded)
		{
			this.localExploded = true;
			this.GetComponent<SphereCollider>().radius = this.radius;
			GameObject getTarget = GameObject.Find("Player");
			getTarget.BroadcastMessage("doCameraShake", 0.5f);
			UnityEngine.Object.Instantiate(this.particle, this.transform.position, Quaternion.Euler(0f, 0f, 0f));
			yield return new WaitForSeconds(0.025f);
			this.GetComponent<SphereCollider>().enabled = false;
			yield return new WaitForSeconds(0.25f);
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (this.exploded)
		{
			if (other.tag == "Enemy")
			{
				UnityEngine.Debug.Log("Hit Enemy");
				enemyBehaviour enemyController = other.transform.GetComponent<enemyBehaviour>();
				enemyController.gotHit(this.damage);
			}
			if (other.tag == "Boss")
			{
				UnityEngine.Debug.Log("Hit Boss");
				bossManager bossController = other.transform.GetComponent<bossManager>();
				bossController.gotHit(this.damage);
			}
			if (other.tag == "Terrain" || other.tag == "Door")
			{
				other.transform.BroadcastMessage("breakWall", SendMessageOptions.DontRequireReceiver);
			}
		}
		// Before the fuse ends, every enemy the bomb touches is hit directly, because only the
		// coroutine body is guarded by localExploded.
		if (!this.exploded && other.tag == "Enemy")
		{
			base.StartCoroutine(this.doLocalExplosion());
			enemyBehaviour enemyController2 = other.transform.GetComponent<enemyBehaviour>();
			enemyController2.gotHit(this.damage);
		}
	}

	public virtual void Main()
	{
	}
}
