/*
 * Fades levelText in at one alpha unit per second, holds it for one second and then fades it out
 * at the same rate. setBoss activates the boss object at the given index. beatBoss shows
 * beatBossText from two seconds after it starts until four and a half seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public partial class bossClass
{
	public string name;
	public GameObject obj;
}
[Serializable]
public partial class bossSpawner : MonoBehaviour
{
	public bossClass[] bosses;
	public Text levelText;
	public Text beatBossText;
	bool fadeIn=true;
	bool fadeOut;
	public  void Start()
	{
	}
	
	public  void Update()
	{
		if(fadeIn)
		{
			Color textColor = levelText.color;
			textColor.a = levelText.color.a + Time.deltaTime;
			levelText.color = textColor;
			if(levelText.color.a>=1)
			{
				fadeIn=false;
				StartCoroutine(setFadeOut());
			}
		}
		// This check runs in the same frame as the fade-in check, but fadeOut only turns on after
		// setFadeOut's one-second wait.
		if(fadeOut)
		{
			Color textColor = levelText.color;
			textColor.a = levelText.color.a - Time.deltaTime;
			levelText.color = textColor;
			if(levelText.color.a<=0)
			{
				fadeOut=false;
			}
		}
	}
	
	public  IEnumerator setFadeOut()
	{
		yield return new WaitForSeconds(1);
		fadeOut=true;
	}
	
	public  IEnumerator beatBoss()
	{
		yield return new WaitForSeconds(2);
		beatBossText.enabled = true;
		yield return new WaitForSeconds(2.5f);
		beatBossText.enabled = false;
	}
	
	public  void setBoss(int type)
	{
		Debug.Log("boss set");
		bosses[type].obj.SetActive(true);
	}
}
