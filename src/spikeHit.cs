/*
 * Sends gotHit to a Player-tagged collider entering this trigger, then turns the trigger off
 * unless alwaysCollide is set.
 */
using System;
using UnityEngine;

[Serializable]
public class spikeHit : MonoBehaviour
{
	public bool alwaysCollide;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			other.SendMessage("gotHit", SendMessageOptions.DontRequireReceiver);
			if (!alwaysCollide)
			{
				GetComponent<Collider>().enabled = false;
			}
		}
	}
}
