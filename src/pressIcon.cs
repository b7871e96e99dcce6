/*
 * Asks the scene's shopManager to show the item named by this icon's parent.
 */
using UnityEngine;
using System;

[Serializable]
public class pressIcon : MonoBehaviour {
	
	public virtual void  showInfo ()
	{
		shopManager shopManager = GameObject.Find("shopManager").GetComponent<shopManager>();
		shopManager.showItemInfo(transform.parent.name);
	}
}
