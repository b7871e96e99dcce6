using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

[Serializable]
public class questUI : MonoBehaviour {
	
	private Text txt;
	
	public virtual void  Start ()
	{
		txt = GetComponent<Text>();
	}
	
	public virtual void  showQuest ( string  description   )
	{
		txt.text = "New Quest!\n" + description;
		// A newer message restarts the timer, so an earlier one cannot hide it early.
		StopAllCoroutines();
		StartCoroutine(showText());
	}
	
	public virtual void  showCompleteQuest ()
	{
		txt.text = "Quest Complete!";
		StopAllCoroutines();
		StartCoroutine(showText());
	}
	
	public virtual IEnumerator  showText ()
	{
		txt.enabled = true;
		// Shown for 2.5 seconds of scaled time, so the message stays up while paused.
		yield return new WaitForSeconds(2.5f);
		txt.enabled = false;
	}
}
