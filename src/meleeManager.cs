using UnityEngine;
using System.Collections;

public class meleeManager : MonoBehaviour {
	public string id;
	public int damage = 1;
	public string animationName;
	public float delay = 0.4f; 
	public float colliderDelay = 0.4f;
	
	// amount of resource needed
	public GameObject quantityObj;
	
	// if the melee object is used up then spawn another object (like if mace hits an enemy)
	public GameObject spawnOnCollision;
	
	/// <summary>
	/// 340 degrees on x is the same as -20, matching the hammer's idle tilt.
	/// </summary>
	private Vector3 origRotation = new Vector3(340, 0, 0); // 20 degrees up from holder
	private bool doingAnimation;
	
	public void OnEnable(){
		GetComponent<Animator>().SetBool(animationName, false);
		GetComponent<Animator>().Play("idle");
	}
	
	public void Update () {
		// Outside an attack the rotation is forced back every frame, overriding any drift.
		if (doingAnimation == false) {
			transform.eulerAngles = origRotation;
		}
	}
	
	/// attack
	public IEnumerator doAnimation(){
		
		// now turn the box collider on for a moment
		StartCoroutine(resetCollider());
	
		// Clearing the flag for a frame first lets a repeated attack retrigger even if the flag
		// was still set.
		GetComponent<Animator>().SetBool(animationName, false);
		yield return null;
		GetComponent<Animator>().SetBool(animationName, true);
		
		doingAnimation = true;
		
		yield return new WaitForSeconds(0.15f);
		
		GetComponent<Animator>().SetBool(animationName, false);
		
		doingAnimation = false;
	
	}
	
	/// opens up the collider so it will hit enemies, then disables it
	public IEnumerator resetCollider(){
		// The hit window is colliderDelay long and runs apart from the 0.15 s animation flag.
		GetComponent<BoxCollider>().enabled = true;
		yield return new WaitForSeconds(colliderDelay);
		GetComponent<BoxCollider>().enabled = false;
	}
	
	
	public void OnTriggerEnter(Collider other){
	
		if (other.tag  ==  "Enemy"){
			other.GetComponent<enemyBehaviour>().gotHit(damage);
			transform.root.BroadcastMessage("doCameraShake", 0.25f, SendMessageOptions.DontRequireReceiver);
			// The quantity is spent on each enemy touched, so one swing hitting two enemies costs
			// two.
			if (quantityObj)
				quantityObj.BroadcastMessage("reduceQuantity", id);
				
				// see if spawns
				checkSpawn();
		}
		
		if (other.tag  ==  "Boss"){
			other.GetComponent<bossManager>().gotHit(damage);
			transform.root.BroadcastMessage("doCameraShake", 0.25f, SendMessageOptions.DontRequireReceiver);
			if (quantityObj)
				quantityObj.BroadcastMessage("reduceQuantity", id);
			
			// see if spawns
			checkSpawn();
		}
		
		if (other.tag  ==  "Terrain" || other.tag == "Door"){
			// Only the Mace breaks walls, but any weapon may still spawn its collision object
			// here.
			if (id == "Mace")
				other.transform.BroadcastMessage("breakWall", SendMessageOptions.DontRequireReceiver);
				
			// see if spawns
			checkSpawn();
		}
		
		if (other.tag  ==  "EnemyProjectile"){
			// Deflecting a projectile costs no quantity, unlike hitting an enemy or boss.
			other.SendMessage("stopProjectile", SendMessageOptions.DontRequireReceiver);
			transform.root.BroadcastMessage("doCameraShake", 0.15f, SendMessageOptions.DontRequireReceiver);
			checkSpawn();
		}
		
	}
	
	/// SEE IF WE SPAWN AN EXTRA ITEM ON AN UNKNOWN COLLISION
	public void checkSpawn(){
	// Spawns on every tagged contact, so several hits in one swing spawn several objects.
	if (spawnOnCollision)
		Instantiate(spawnOnCollision, transform.position, transform.rotation);
	}
	
}
