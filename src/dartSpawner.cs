/*
 * After a 1.25-second delay, plays the shot sound once through the attached AudioSource and
 * launches a copy of the dart prefab along this object's forward direction.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class dartSpawner : MonoBehaviour {
	public GameObject dartProjectile;
	public AudioClip shotSound;
	
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
		
	}
	
	public virtual IEnumerator shootDart (){
		yield return new WaitForSeconds(1.25f);
		((AudioSource) GetComponent(typeof(AudioSource))).PlayOneShot(shotSound);
		GameObject getDart = Instantiate(dartProjectile, transform.position, transform.rotation);
		getDart.GetComponent<Rigidbody>().AddForce(transform.forward * 300);
	}
}
