/*
 * Health bar for a boss that animates the width of bar from oldPos to newPos as goTime runs from 0
 * to 1. setupBar must run first: it fixes the scale and grows the bar from zero, slowly for two
 * seconds and then at speed 2. Each updateHealth call starts a new animation from the previous
 * target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public partial class bossBar : MonoBehaviour
{
	public RectTransform bar;
	int totalHealth;
	int currentHealth;
	float oldPos;
	float newPos;
	float scale;
	bool canUpdate=true;
	float fillSpeed=0.5f;
	/// <summary>
	/// Vertical bar position: -525 by default, or 350 when dpadOption is above zero.
	/// </summary>
	float yPos=-525;
	float goTime;
	public  void Start()
	{
		int dpad = PlayerPrefs.GetInt("dpadOption");
		if(dpad>0)
		{
			yPos=350;
		}
	}
	
	public  void Update()
	{
		if(canUpdate)
		{
			goTime+=Time.deltaTime*fillSpeed;
			float goSize = Mathf.Lerp(oldPos,newPos,goTime);
			Vector2 newSize = bar.sizeDelta;
			newSize.x = goSize;
			bar.sizeDelta = newSize;
			this.GetComponent<RectTransform>().localPosition = new Vector2(0,yPos);
			this.GetComponent<Image>().enabled = true;
			if(newPos==0)
			{
				if(goTime>=1)
				{
					// doDestroy clears canUpdate before its first wait, so this branch starts it
					// only once.
					StartCoroutine(doDestroy());
				}
			}
		}
	}
	
	public  IEnumerator setupBar(int amount)
	{
		totalHealth = amount;
		currentHealth = totalHealth;
		// Full health always maps to 384 units: with 50 health the scale is 7.68, so 20 health
		// gives a width of 153.6.
		scale = 384f / totalHealth;
		newPos = currentHealth * scale;
		oldPos = 0;
		goTime=0;
		yield return new WaitForSeconds(2);
		fillSpeed=2;
	}
	
	public  void updateHealth(int amount)
	{
		currentHealth = amount;
		oldPos = newPos;
		newPos = currentHealth * scale;
		goTime=0;
	}
	
	public  IEnumerator doDestroy()
	{
		canUpdate=false;
		yield return new WaitForSeconds(1.5f);
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
