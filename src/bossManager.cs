/*
 * Boss health, hit handling and death sequence. startBoss creates the health bar under the Canvas,
 * fills it with the current health and allows damage one second later. gotHit then subtracts
 * damage at most once per 0.15 seconds, flashes the models with enemyHit, sends the new health to
 * the bar, and starts doDeath at zero. doDeath records the win in PlayerPrefs, notifies the
 * parent, Objects and uiManager, shrinks the boss, spawns the particle and an XP popup, and then
 * destroys the object. bossModel pairs each model with the material it gets back after a flash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public partial class bossModel
{
	public GameObject obj;
	public Material mat;
}
[Serializable]
public partial class bossManager : MonoBehaviour
{
	public int health = 50;
	public AudioClip hurtSound;
	public AudioClip deathSound;
	public GameObject deathParticle;
	public RectTransform barObj;
	public Material enemyHit;
	public bossModel[] bossModels;
	public GameObject xpPopup;
	GameObject target;
	RectTransform bossBar;
	/// <summary>
	/// Stays false until startBoss finishes its one-second wait, so earlier hits are ignored.
	/// </summary>
	bool canHurt;
	bool scaleDown=false;
	float goTime;
	Vector3 origScale;
	public  void Start()
	{
		target = GameObject.Find("Player");
		int currentLevel = PlayerPrefs.GetInt("currentLevel");
		// Health scales with the dungeon level and the player level: with base 50, currentLevel 3
		// and playerLevel 25, newLev is 0.5 and the bonus is 15, so health is 40.
		float newLev = (currentLevel*0.1f)+0.2f;
		int playerLevel = PlayerPrefs.GetInt("playerLevel");
		playerLevel-=10;
		// The player bonus is 0 at level 10 or below and is capped at 40.
		playerLevel = Mathf.FloorToInt(Mathf.Clamp(playerLevel,0,40));
		float newHealth = ((health*1)*newLev)+playerLevel;
		health = Mathf.FloorToInt(newHealth);
		Debug.Log(("Boss Total Health: "+health));
		origScale = this.transform.localScale;
	}
	
	public  void Update()
	{
		if(scaleDown)
		{
			// Doubling the rate brings the scale to zero half a second after scaleDown is set.
			goTime+=Time.deltaTime*2;
			this.transform.localScale = Vector3.Lerp(origScale,Vector3.zero,goTime);
		}
	}
	
	public  void gotHit(int amount)
	{
		if(canHurt)
		{
			// Cleared at once so that repeat hits in the same window are ignored; only the
			// non-fatal branch calls resetHurt, so a dead boss takes no further damage.
			canHurt = false;
			health-=amount;
			StartCoroutine(hitAnimation());
			// Children get the value before it is clamped, which can be negative; the bar gets it
			// after it is clamped to zero.
			this.BroadcastMessage("updateHealth",health,SendMessageOptions.DontRequireReceiver);
			if(health<0)health=0;
			if(this.bossBar)
			{
				((this.bossBar.transform)).SendMessage("updateHealth",health);
			}
			if(health<=0)
			{
				StartCoroutine(doDeath());
			}else
			{
				StartCoroutine(resetHurt());
				this.GetComponent<AudioSource>().PlayOneShot(hurtSound);
				target.BroadcastMessage("doCameraShake",0.5f,SendMessageOptions.DontRequireReceiver);
				target.BroadcastMessage("breakHammer",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public  IEnumerator hitAnimation()
	{
		int i = 0;
		for(i=0; i<bossModels.Length; i++)
		{
			bossModels[i].obj.GetComponent<Renderer>().material = enemyHit;
		}
		yield return new WaitForSeconds(0.15f);
		i=0;
		for(i=0; i<bossModels.Length; i++)
		{
			bossModels[i].obj.GetComponent<Renderer>().material = bossModels[i].mat;
		}
	}
	
	public  IEnumerator resetHurt()
	{
		canHurt = false;
		yield return new WaitForSeconds(0.15f);
		canHurt = true;
	}
	
	public  IEnumerator doDeath()
	{
		PlayerPrefs.SetInt("bossDead",1);
		((this.transform.parent)).BroadcastMessage("beatBoss",SendMessageOptions.DontRequireReceiver);
		this.target.BroadcastMessage("doCameraShake",2f,SendMessageOptions.DontRequireReceiver);
		this.GetComponent<AudioSource>().PlayOneShot(deathSound);
		yield return new WaitForSeconds(0.75f);
		scaleDown=true;
		yield return new WaitForSeconds(0.25f);
		if(deathParticle)UnityEngine.Object.Instantiate(deathParticle,this.transform.position,Quaternion.Euler(-90,0,0));
		yield return new WaitForSeconds(1f);
		GameObject getObjs = GameObject.Find("Objects");
		getObjs.BroadcastMessage("beatBoss",SendMessageOptions.DontRequireReceiver);
		GameObject uiManager = GameObject.Find("uiManager");
		uiManager.SendMessage("addExperience",50,SendMessageOptions.DontRequireReceiver);
		PlayerPrefs.SetInt("defeatedBoss",1);
		GameObject getCanvas = GameObject.Find("Canvas");
		RectTransform getCanvasRect = getCanvas.GetComponent<RectTransform>();
		GameObject getPopup = UnityEngine.Object.Instantiate(xpPopup,xpPopup.transform.position,Quaternion.Euler(0,0,0));
		RectTransform getRect = getPopup.GetComponent<RectTransform>();
		getRect.SetParent(getCanvasRect,false);
		getPopup.SendMessage("getAmount",50);
		// depth keeps the deepest level reached: beating the boss on level 4 raises a stored depth
		// of 3 to 5.
		if(PlayerPrefs.GetInt("currentLevel")+1>PlayerPrefs.GetInt("depth")){
			PlayerPrefs.SetInt("depth",PlayerPrefs.GetInt("currentLevel")+1);
		}
		GameObject getAch = GameObject.Find("AndroidLeaderboard");
		if(getAch)getAch.SendMessage("submitAchievement","beataboss");
		GameObject getBoard = GameObject.Find("AndroidLeaderboard");
		if(getBoard)
		{
			getBoard.SendMessage("submitEvent","beatBoss",SendMessageOptions.DontRequireReceiver);
		}
		// Yielding this Type object, rather than a WaitForEndOfFrame instance, makes the coroutine
		// resume on the next frame.
		yield return typeof(WaitForEndOfFrame);
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	public  IEnumerator startBoss()
	{
		// Health must already be scaled by Start, because both the children and the bar receive
		// this value.
		this.BroadcastMessage("totalHealth",health,SendMessageOptions.DontRequireReceiver);
		RectTransform getBar = UnityEngine.Object.Instantiate(barObj,barObj.transform.position,Quaternion.Euler(0,0,0));
		this.bossBar = getBar.GetComponent<RectTransform>();
		GameObject getCanvas = GameObject.Find("Canvas");
		this.bossBar.SetParent(getCanvas.GetComponent<RectTransform>(),false);
		((this.bossBar.transform)).SendMessage("setupBar",health);
		yield return new WaitForSeconds(1);
		canHurt = true;
	}
}
