/*
 * Reads the saved sound setting once at start and may switch off this object's AudioSource; a
 * missing AudioSource only logs an error.
 */
using System;
using UnityEngine;
[Serializable]
public partial class soundEffects : MonoBehaviour
{
	/// <summary>
	/// A nonzero soundsOption disables this object's AudioSource.
	/// </summary>
	public  void Start()
	{
		int mute = PlayerPrefs.GetInt("soundsOption");
		AudioSource audioSrc = this.GetComponent<AudioSource>();
		if(audioSrc)
		{
			if(mute>0)
			{
				audioSrc.enabled = false;
			}
		}else
		{
			// Passing gameObject as context lets the editor highlight the object that logged this.
			Debug.LogError("No Audiosource is attached to this object. Remove soundEffects script from this object!",gameObject);
		}
	}
}
