/*
 * Runs a slime boss that, once startBoss is called, cycles between 6 seconds of idling and 4
 * seconds of charging. Each charge speeds the animator from 1 to 6 and swells the slime. The end
 * of each charge fires slime balls at a random subset of trapTargets. beatBoss stops the cycle and
 * plays the death animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class slimeBehaviour : MonoBehaviour {

	public GameObject[] trapTargets;
	public GameObject slimeBall;
	public AudioClip squishSound;
	public AudioClip shootSound;

	private float counter;
	private float goTime;
	private bool charging = false;
	private bool canControl;
	private float soundCounter = 0;

	private GameObject target;

	void Start() {
		target = GameObject.Find ("Player");
		for (var i = 0; i < trapTargets.Length; i++) {
			// Unparenting keeps the targets fixed in the world while the slime scales.
			trapTargets [i].transform.parent = null;
		}
	}

	void Update() {
		if (canControl == true) {
			if (charging == false) {
				counter += Time.deltaTime;
				// counter * 3 reaches 1 after a third of a second, so the swell left by a charge
				// shrinks back quickly.
				transform.localScale = Vector3.Lerp (Vector3.one * 1.25f, Vector3.one, counter * 3);
				if (counter >= 6) {
					setCharge ();
				}
			} else {
				goTime += Time.deltaTime / 4f;
				GetComponent<Animator> ().speed = Mathf.Lerp (1f, 6f, goTime);
				transform.localScale = Vector3.Lerp (Vector3.one, Vector3.one * 1.25f, goTime);
				if (goTime >= 1) {
					stopCharge ();
				}
			}

			// Scaling by animator speed ties the squish rate to the animation: once a second at
			// speed 1, up to six times a second near the end of a charge.
			soundCounter += Time.deltaTime * GetComponent<Animator> ().speed;
			if (soundCounter >= 1) {
				soundCounter = 0;
				GetComponent<AudioSource> ().PlayOneShot (squishSound);
			}
		}
	}

	public virtual void setCharge() {
		counter = 0;
		charging = true;
		goTime = 0;
	}

	public virtual void stopCharge() {
		GetComponent<Animator> ().speed = 1;
		counter = 0;
		charging = false;
		goTime = 0;
		StartCoroutine (spawnTraps ());
	}

	public virtual void startBoss() {
		canControl = true;
	}

	public virtual IEnumerator spawnTraps() {
		target.BroadcastMessage ("doCameraShake", 0.5f, SendMessageOptions.DontRequireReceiver);
		StartCoroutine (spewAnimation ());
		yield return new WaitForSeconds (0.1f);
		var i = 0;
		while (i < trapTargets.Length) {
			// The integer overload excludes 2, so each target has an even chance; the 0.2-second
			// pause happens only after a shot.
			var randSplat = UnityEngine.Random.Range (0, 2);
			if (randSplat == 1) {
				GameObject getSplat = Instantiate (slimeBall, transform.position + new Vector3(0,2,0), Quaternion.Euler (0, 0, 0));
				getSplat.SendMessage ("getTargetPos", trapTargets [i].transform.position, SendMessageOptions.DontRequireReceiver);
				GetComponent<AudioSource> ().PlayOneShot (shootSound);
				yield return new WaitForSeconds (0.2f);
			}
			i++;
		}
	}

	public virtual IEnumerator spewAnimation() {
		GetComponent<Animator> ().SetBool ("spewing", true);
		yield return new WaitForSeconds (0.1f);
		GetComponent<Animator> ().SetBool ("spewing", false);
	}

	public virtual void beatBoss() {
		Debug.Log ("Beat boss happened");
		canControl = false;
		GetComponent<Animator> ().speed = 1;
		GetComponent<Animator> ().SetBool ("died", true);
	}
}
