/*
 * Respawns a chest after it is opened. chestOpened starts a timer. When timeForSpawn seconds have
 * passed, a copy of spawnObj is placed at the target's starting position and rotation and receives
 * this spawner through getBossSpawner. A frame later the old target is destroyed and the new chest
 * takes its place. The spawner destroys itself on beatBoss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public partial class chestSpawner : MonoBehaviour
{
	public GameObject target;
	public GameObject spawnObj;
	public float timeForSpawn=10;
	Vector3 setRot;
	Vector3 setPos;
	float counter=0;
	bool openedChest=false;
	public  void Start()
	{
		// Captured once at start, so every respawn uses the first chest's pose.
		setRot = target.transform.eulerAngles;
		setPos = target.transform.position;
	}
	
	public  void Update()
	{
		if(openedChest)
		{
			counter+=Time.deltaTime;
			if(counter>timeForSpawn)
			{
				counter=0;
				StartCoroutine(spawnNewChest());
			}
		}
	}
	
	public  void chestOpened()
	{
		openedChest=true;
		counter=0;
	}
	
	public  IEnumerator spawnNewChest()
	{
		openedChest = false;
		GameObject getChest = UnityEngine.Object.Instantiate(spawnObj,setPos,Quaternion.Euler(setRot));
		getChest.BroadcastMessage("getBossSpawner",this.gameObject,SendMessageOptions.DontRequireReceiver);
		yield return typeof(WaitForEndOfFrame);
		UnityEngine.Object.Destroy(target);
		target = getChest;
	}
	
	public  void beatBoss()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
