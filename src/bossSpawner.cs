using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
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
	
	/// <summary>
	/// The level title fades in over about a second, stays one second, then fades out.
	/// </summary>
	public  void Update()
	{
		if(fadeIn)
		{
			float newAlpha = ((Graphic)levelText).color.a + Time.deltaTime;
			Color newAlpha2 = ((Graphic)levelText).color;
			newAlpha2.a = newAlpha;
			Color deltaAlpha = (((Graphic)levelText).color = newAlpha2);
			if(((Graphic)levelText).color.a>=1)
			{
				fadeIn=false;
				StartCoroutine(setFadeOut());
			}
		}
		if(fadeOut)
		{
			float newAlpha_2 = ((Graphic)levelText).color.a - Time.deltaTime;
			Color newAlpha2_2 = ((Graphic)levelText).color;
			newAlpha2_2.a = newAlpha_2;
			Color deltaAlpha_2 = (((Graphic)levelText).color = newAlpha2_2);
			if(((Graphic)levelText).color.a<=0)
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
	
	/// <summary>
	/// Shows the beat-boss text two seconds after the message, for 2.5 seconds.
	/// </summary>
	public  IEnumerator beatBoss()
	{
		yield return new WaitForSeconds(2);
		((Behaviour)beatBossText).enabled = true;
		yield return new WaitForSeconds(2.5f);
		((Behaviour)beatBossText).enabled = false;
	}
	
	/// <summary>
	/// type indexes bosses, so it must be within the array.
	/// </summary>
	public  void setBoss(int type)
	{
		Debug.Log("boss set");
		bosses[type].obj.SetActive(true);
	}
}
