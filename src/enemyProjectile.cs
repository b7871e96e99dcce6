/*
 * A projectile that removes itself after lifeTime seconds, or when it touches the player or, if
 * destroyOnGround is set, the ground; the touch cases leave a particle effect. Player hits send
 * freezeHit or gotHit, depending on freezePlayer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemyProjectile : MonoBehaviour {
	public float lifeTime = 6;
	public GameObject particle;
	public bool freezePlayer; //freezes the player for a time rather than hurting him
	public bool destroyOnGround = true;
	
	IEnumerator Start () {
		// Timed expiry destroys without spawning the particle, unlike doDestroy.
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}
	
	public void OnTriggerEnter (Collider other) {
		if(other.tag == "Player") {
			if(!freezePlayer) other.SendMessage("gotHit",SendMessageOptions.DontRequireReceiver);
			else other.SendMessage("freezeHit",SendMessageOptions.DontRequireReceiver);
			doDestroy();
		}
		if(destroyOnGround && other.tag == "Ground") doDestroy();
	}
	
	public void doDestroy () {
		Instantiate(particle, transform.position, Quaternion.Euler(0,0,0));
		Destroy(gameObject);
	}
	
	public void stopProjectile () {
		doDestroy();
	}
}
