/*
 * Acts as a timed hazard: after life seconds it spawns a particle and destroys itself. While the
 * player stays in its trigger, it sends trapHit at most once per second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class slimeTrap : MonoBehaviour {

	public GameObject splatParticle;
	public float life = 6f;
	private float counter = 0;

	private bool canCheck = true;

	void Update() {
		counter += Time.deltaTime;
		if (counter > life) {
			doDestroy ();
		}
	}

	void OnTriggerStay(Collider other){
		if (other.tag == "Player") {
			if (canCheck == true) {
				// canCheck blocks repeated calls; resetCheck reopens it after one second.
				canCheck = false;
				other.SendMessage ("trapHit", SendMessageOptions.DontRequireReceiver);
				StartCoroutine (resetCheck ());
			}
		}
	}

	public virtual IEnumerator resetCheck() {
		yield return new WaitForSeconds (1);
		canCheck = true;
	}

	public virtual void doDestroy() {
		counter = 0;
		Instantiate (splatParticle, this.transform.position, Quaternion.Euler(0,0,0));
		Destroy (this.gameObject);
	}
}
