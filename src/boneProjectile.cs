/*
 * Spinning projectile that destroys itself after six seconds, or when it touches a collider tagged
 * Player, which first receives gotHit. The hit path and stopProjectile both go through doDestroy,
 * which spawns breakParticle before removing the object.
 */
using System;
using UnityEngine;
[Serializable]
public partial class boneProjectile : MonoBehaviour
{
	public GameObject breakParticle;
	public bool spin = true;
	float counter=0;
	public  void Update()
	{
		if(spin)
		{
			// Turns the object at 180 degrees per second about y and 360 about z.
			this.transform.eulerAngles = this.transform.eulerAngles + new Vector3(0,180, 360) * Time.deltaTime;
		}
		counter+=Time.deltaTime;
		if(counter>6)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
	
	public  void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			other.SendMessage("gotHit",SendMessageOptions.DontRequireReceiver);
			doDestroy();
		}
	}
	
	public  void doDestroy()
	{
		UnityEngine.Object.Instantiate(breakParticle,this.transform.position,Quaternion.Euler(0, 0, 0));
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	public  void stopProjectile()
	{
		doDestroy();
	}
}
