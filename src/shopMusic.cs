/*
 * Disables the AudioSource on this object at start when musicOption is above zero.
 */
using System;
using UnityEngine;
[Serializable]
public partial class shopMusic : MonoBehaviour
{
	public  void Start()
	{
		int music = PlayerPrefs.GetInt("musicOption");
		if(music>0)
		{
			this.GetComponent<AudioSource>().enabled = false;
		}
	}
}
