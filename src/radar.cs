/*
 * Sizes a trigger sphere from the owned radar upgrade and tells enemies entering or leaving it to
 * show or hide their radar.
 */
using UnityEngine;
using System;

[Serializable]
public class radar : MonoBehaviour {
	
	public virtual void  Start ()
	{
		bool setRadar = false;
		// Tiers are checked in rising order, so the highest one owned sets the radius. With none
		// owned, the collider and this script are turned off.
		if (PlayerPrefs.GetInt("radar1") > 0) {
			setRadar = true;
			GetComponent<SphereCollider>().radius = 8;
		}
		if (PlayerPrefs.GetInt("radar2") > 0) {
			setRadar = true;
			GetComponent<SphereCollider>().radius = 12;
		}
		if (PlayerPrefs.GetInt("radar3") > 0) {
			setRadar = true;
			GetComponent<SphereCollider>().radius = 16;
		}
		if (!setRadar) {
			GetComponent<SphereCollider>().enabled = false;
			enabled = false;
		}
	}
	
	public virtual void  OnTriggerEnter ( Collider  other   )
	{
		if (other.tag == "Enemy") other.BroadcastMessage("showRadar", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void  OnTriggerExit ( Collider  other   )
	{
		if (other.tag == "Enemy") other.BroadcastMessage("hideRadar", SendMessageOptions.DontRequireReceiver);
	}
}
