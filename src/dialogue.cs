/*
 * Hides a set of objects, shows them after a delay, then deactivates this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class dialogue : MonoBehaviour {
	
	public GameObject[] objs;
	public float delay;
	public float timeOnScreen = 1.5f;
	public bool deactivateOnStart;

	public virtual void  Start (){
		if(deactivateOnStart){
			// With deactivateOnStart set, the objects stay hidden until startScene runs.
			for(var i = 0; i < objs.Length; i++){
				objs[i].SetActive(false);
			}
		}
	}
	
	public virtual IEnumerator  startScene (){
		for(var i = 0; i < objs.Length; i++){
			objs[i].SetActive(false);
		}
		yield return new WaitForSeconds(delay);
		for(var i = 0; i < objs.Length; i++){
			objs[i].SetActive(true);
		}
		// Deactivating this object ends the sequence after the objects have been shown for
		// timeOnScreen seconds.
		yield return new WaitForSeconds(timeOnScreen);
		this.gameObject.SetActive(false);
	}
}
