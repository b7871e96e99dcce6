/*
 * startScene waits delay seconds, then broadcasts a shakeTime camera shake down this object's
 * hierarchy.
 */
using UnityEngine;
using System.Collections;

public class introShake : MonoBehaviour {
	public float delay;
	public float shakeTime = 0.25f;
	
	public IEnumerator startScene(){
	yield return new WaitForSeconds(delay);
	
	// shake the camera
	BroadcastMessage("doCameraShake", shakeTime);
	}
}
