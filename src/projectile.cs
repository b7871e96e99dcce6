/*
 * Reacts to trigger contacts by the other collider's tag. It damages, freezes or ignites enemies,
 * damages bosses, and sticks into or dies on terrain, doors and ground, optionally spawning an
 * explosion. The hitObj flag latches the first real hit; after that, triggers only serve the arrow
 * pickup check. Update removes the object after five seconds unless Start enabled pickup from
 * PlayerPrefs, and doDestroy spawns the impact particle before destroying it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class projectile : MonoBehaviour
{
	//Basic Values
	public int damage = 1;
	public bool destroyOnHit = false;
	public GameObject impactParticle;
	public bool freezes = false;
	public bool fire = false;
	public bool bow = false;
	public bool crossbow = false;
	public bool missile = false;
	public bool canExplode = false;
	public GameObject explodeObj;
	public GameObject xpPopup;
	private bool hitObj = false;
	private Rigidbody rig;
	private bool canPickup = false;
	/// <summary>
	/// Seconds a non-pickable projectile lives; Update counts it down each frame.
	/// </summary>
	private float counter = 5.0f;

	// Use this for initialization
	public virtual void Start ()
	{
		rig = GetComponent<Rigidbody>();
		// Pickup is enabled only for bow or crossbow shots when the stored "archer3" value is
		// positive; such arrows never time out in Update.
		if(bow || crossbow) if(PlayerPrefs.GetInt("archer3") > 0)
		{
			canPickup = true;
			Debug.Log("ARROW SET TO PICK UP");
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if(!canPickup)
		{
			counter -= Time.deltaTime;
			if(counter <= 0) Destroy(gameObject);
		}
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		if(!hitObj)
		{
			//ENEMY IMPACT
			if(other.tag == "Enemy")
			{
				//FREEZE
				if(!freezes)
				{
					//REGULAR
					hitObj = true;
					enemyBehaviour newScript = other.transform.GetComponent<enemyBehaviour>();

					if(!fire)
					{
						newScript.gotHit(damage);
						StartCoroutine(doDestroy(0));
					}
					//FIRE
					else
					{
						// A fire projectile resets hitObj, so it keeps igniting every enemy it
						// passes through instead of stopping at the first.
						hitObj = false;
						newScript.setFire();
					}
				}
				else
				{
					hitObj = true;
					enemyBehaviour newScript = other.transform.GetComponent<enemyBehaviour>();
					newScript.gotFrozen();
					StartCoroutine(doDestroy(0));
				}
			}

			//BOSS IMPACT
			if(other.tag == "Boss")
			{
				hitObj = true;
				bossManager newScript = other.transform.GetComponent<bossManager>();
				newScript.gotHit(damage);
				StartCoroutine(doDestroy(0));
			}

			//TERRAIN IMPACT
			if((other.tag == "Terrain" && !fire) || (other.tag == "Door" && !fire))
			{
				//STICK
				if(!destroyOnHit)
				{
					hitObj = true;
					rig.velocity = Vector3.zero;
					rig.isKinematic = true;
					// Doubling the stuck projectile's box collider widens the trigger area that
					// the pickup branch below depends on.
					GetComponent<BoxCollider>().size = GetComponent<BoxCollider>().size * 2;
				}
				//DIE
				else StartCoroutine(doDestroy(0));
			}
			//IF FIREBALL HITS GROUND
			if(other.tag == "Ground")
			{
				if(fire)
				{
					//STICK
					if(!destroyOnHit)
					{
						hitObj = true;
						rig.velocity = Vector3.zero;
						rig.isKinematic = true;
						// A fireball that lands stays in place for 3 seconds before doDestroy
						// removes it.
						StartCoroutine(doDestroy(3.0f));
					}
					//DIE
					else StartCoroutine(doDestroy(0));
				}
			}

			//IF EXPLODING ARROW HITS STH
			if(hitObj && canExplode)
			if(crossbow || missile)
			{
				// This is reached only after hitObj latched a hit, so passing fire shots never
				// explode. Missiles always explode, while crossbow bolts explode only when
				// "archer2" is positive.
				if(PlayerPrefs.GetInt("archer2") > 0 || missile) Instantiate(explodeObj, transform.position, Quaternion.Euler(-90,-180,0));
			}

			//SPIKE BULLET PROTEZIONE
			if(other.tag == "EnemyProjectile") other.SendMessage("stopProjectile", SendMessageOptions.DontRequireReceiver);

			//OPEN DOOR
			if(other.tag == "Door") StartCoroutine(doDestroy(0));
		}
		
		//ARROW PICKUP TRIGGER
		else
		{
			// With hitObj set, contact with the player shows a "+1 Arrow" popup under the Canvas,
			// notifies the player and removes this projectile.
			if(canPickup)
			{
				if(other.tag == "Player")
				{
					//xp effect
					GameObject canvasObj = GameObject.Find("Canvas");
					RectTransform parentCanvasTransform = canvasObj.GetComponent<RectTransform>();
					GameObject instAnim = Instantiate(xpPopup, xpPopup.transform.position, Quaternion.Euler(0,0,0));
					RectTransform animRectT = instAnim.GetComponent<RectTransform>();
					animRectT.SetParent(parentCanvasTransform, false);
					instAnim.SendMessage("getString", "+1 Arrow");
					
					other.transform.BroadcastMessage("pickUpArrow");
					Destroy(gameObject);
				}
			}
		}
	}

	/// <summary>
	/// The particle appears at once at the impact point; only the destruction waits for delay, so a
	/// delay of 0 removes the object in the same step.
	/// </summary>
	public virtual IEnumerator doDestroy(float delay)
	{
		if(impactParticle) Instantiate(impactParticle, transform.position, Quaternion.Euler(270,0,0));
		if(delay > 0) yield return new WaitForSeconds(delay);
		Destroy(gameObject);
	}
}
