/*
 * When the player enters and the boss is not yet saved as dead, starts the boss, sends doStart to
 * each startObjs entry, switches the music, and destroys this trigger so it fires once.
 */
using System;
using UnityEngine;

[Serializable]
public class startTrigger : MonoBehaviour
{
	public GameObject[] startObjs;

	public GameObject boss;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			// GetInt returns 0 for a missing key, so a fresh save starts the fight.
			if (PlayerPrefs.GetInt("bossDead") == 0)
			{
				boss.BroadcastMessage("startBoss", SendMessageOptions.DontRequireReceiver);
				int i;
				for (i = 0; i < startObjs.Length; i++)
				{
					startObjs[i].SendMessage("doStart", SendMessageOptions.DontRequireReceiver);
				}
				GameObject musicManager = GameObject.Find("musicManager");
				if (musicManager)
				{
					musicManager.BroadcastMessage("startBossSong", SendMessageOptions.DontRequireReceiver);
				}
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
	}
}
