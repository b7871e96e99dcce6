using UnityEngine;
using System.Collections;

[System.Serializable]
public class survivalPressurePlate : MonoBehaviour {
	public AudioClip plateSound;
	public GameObject[] dartSpawners;
	
	//Whether or not the trap has been set off yet
	bool canUse = true;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	/// <summary>
	/// Only objects tagged Player can trigger the plate, and only while the cooldown is clear.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) {
		if (other.tag == "Player" && canUse) setOffTrap();
	}

	public virtual void setOffTrap () {
		// Starting the cooldown first blocks any trigger during the five-second wait.
		StartCoroutine(resetUse());
		GetComponent<AudioSource>().PlayOneShot(plateSound);
		for (int i = 0; i < dartSpawners.Length; i++) {
			dartSpawners[i].SendMessage("shootDart", SendMessageOptions.DontRequireReceiver);
		}
	}

	//Resets use ability
	//To ensure users don't break the script
	public virtual IEnumerator resetUse () {
		canUse = false;
		yield return new WaitForSeconds(5);
		canUse = true;
	}
}
