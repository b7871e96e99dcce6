/*
 * Deactivates its game object at start unless onlyForAndroid is set.
 */
using System;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public partial class AndroidActive : MonoBehaviour
{
	public bool onlyForAndroid=false;
	public  void Start()
	{
		if(!onlyForAndroid)
		{
			this.gameObject.SetActive(false);
		}
	}
}
