/*
 * Snaps this object to whole-unit x and z at start, then on trigger contact sets enemies on fire
 * and deals 3 hits to bosses.
 */
using UnityEngine;

public class fireHit : MonoBehaviour {

	// Use this for initialization
	public void Start () {
	// x and z are rounded separately and y is left as is; for example, x of 2.6 becomes 3.
	var tempPos  =  transform.position;
	tempPos.x  =  Mathf.Round(transform.position.x);
	transform.position  =  tempPos;
			
	var tempPos2  =  transform.position;
	tempPos2.z  =  Mathf.Round(transform.position.z);
	transform.position  =  tempPos2;
	}
	
	public void OnTriggerEnter(Collider other){
	
		if (other.tag == "Enemy"){
			other.transform.SendMessage("setFire", SendMessageOptions.DontRequireReceiver);
		}
		
		if (other.tag  ==  "Boss"){
			other.transform.SendMessage("gotHit", 3, SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
}
