/*
 * Level trigger volume that calls the tutorial manager by message when the player enters or
 * leaves. A trigger that starts only sends startTutorial with triggerType, and can also broadcast
 * a message to a secondary object. One that ends only stops the current tip on entry. One that
 * does both starts on entry and stops on exit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorialTrigger : MonoBehaviour {

public bool starts;
public bool ends;
public float delay;
public string triggerType;
public GameObject manager;
public bool eraseAfterUse = true;
public GameObject secondaryObj;
public string secondaryMessage;
public bool dpadAffected;

void Start () {
if (dpadAffected){
if (PlayerPrefs.GetInt("dpadOption") > 0) {
// With the dpad option on, triggers marked dpadAffected are removed and never fire.
Destroy(gameObject);
}
}
}

void OnTriggerEnter(Collider other) {
	if (other.tag == "Player"){
	StartCoroutine(startTrigger());
	}
}

/// <summary>
/// Destroy takes effect at the end of the frame, so the secondary broadcast after it still runs.
/// </summary>
IEnumerator startTrigger() {
if (delay > 0)
yield return new WaitForSeconds(delay);
	if (starts) {
	manager.SendMessage("startTutorial", triggerType, SendMessageOptions.DontRequireReceiver);
		// Triggers that also end are kept until OnTriggerExit, which sends the stop and may remove
		// them.
		if (!ends && eraseAfterUse){
		Destroy(gameObject);
		}
	if (secondaryObj)
	secondaryObj.BroadcastMessage(secondaryMessage, SendMessageOptions.DontRequireReceiver);
	}

if (ends && !starts){
manager.SendMessage("stopTutorial", SendMessageOptions.DontRequireReceiver);
}
}

void OnTriggerExit(Collider other) {
	if ((other.tag == "Player") && (starts && ends)){
	manager.SendMessage("stopTutorial", SendMessageOptions.DontRequireReceiver);
		if (eraseAfterUse){
		Destroy(gameObject);
		}
	}
}

} //class
