using UnityEngine;
using System.Collections;

[System.Serializable]
public class grillManager : MonoBehaviour {
	public Transform chestHinge;
	public GameObject fish;
	public AudioClip openSound;
	public AudioClip sizzleSound;
	public ParticleSystem grillFire;
	
	//Chest status
	bool open;
	
	//Whether or not the player can eat and flip the fish
	bool canCall = true;
	
	//Time indicator for open and close functions
	float goTime;
	
	//Fish flips
	int fishFlips;
	
	//Fish angle
	float fishAngle;
	
	//Fish's original rotation
	Vector3 curEuler;

	// Use this for initialization
	public virtual IEnumerator Start () {
		transform.name = "chest";
		// The box collider is enabled only after this delay, so the chest cannot be triggered
		// before curEuler is read below.
		yield return new WaitForSeconds(.25f);
		GetComponent<BoxCollider>().enabled = true;
		curEuler = fish.transform.eulerAngles;
	}
	
	// This function is called once per frame
	public virtual void Update () {
		if (open) { //If the chest is set to be open
			goTime += Time.deltaTime * 1.25f;
			Vector3 hingeEuler = chestHinge.eulerAngles;
			// goTime restarts at zero on each flip, so the lerp starts slow again and reaches the
			// target once goTime hits 1, about 0.8 seconds.
			hingeEuler.x = Mathf.LerpAngle(chestHinge.eulerAngles.x, 80, goTime);
			chestHinge.eulerAngles = hingeEuler;
			//open up chest
			fish.transform.rotation = Quaternion.Lerp(fish.transform.rotation, Quaternion.Euler(fishAngle, curEuler.y, curEuler.z), goTime*3);
		}
	}
	
	/// <summary>
	/// Only opens a closed chest, so walking into the trigger never flips or grabs the fish.
	/// </summary>
	public virtual void autoCallEvent () {
		//For calling atChestTrigger from CharacterController.cs
		if (!open) callEvent ();
	}
	
	public virtual void callEvent () {
		//For calling directly from this script
		if (canCall) { //Protects users from calling the function too quickly
			// Opening does not start the cooldown, so the first flip can follow at once.
			if (!open) { //If the chest is closed, open the chest
				open = true;
				grillFire.Play();
			} else if (open && fishFlips < 5) { //Otherwise, if it is open, and the fish isn't cooked, flip it
				updateFishAnimation();
                StartCoroutine(resetCanCall());
			} else if (open && fishFlips >= 5) { //Otherwise, if it IS cooked, grab it
				grabFish();
			}
		}
	}

	//Updates fish animation
	public virtual void updateFishAnimation () {
		fishFlips++;
        // Toggles between the two facings, for example 0 to 180 and back to 0.
        if (fishAngle < 90) fishAngle += 180;
        else fishAngle -= 180;
		goTime = 0;
        GetComponent<AudioSource>().PlayOneShot(sizzleSound);
	}

	//Reset ability to call
	//Keeps users from using the chest in a distracting way
	public virtual IEnumerator resetCanCall () {
		canCall = false;
		yield return new WaitForSeconds(1);
		canCall = true;
	}

	//Hide the cooked fish and update the player's weapon
	public virtual void grabFish () {
		// canCall is never set true again here, so the chest stays unusable after the fish is
		// taken.
		canCall = false;
        fish.SetActive(false);
		int weaponToSwitch = 20;
		int ammoToGive = 11;
		GameObject.Find("Player").GetComponent<weaponsManager>().updateWeaponChoice(ammoToGive, weaponToSwitch);
	}
}
