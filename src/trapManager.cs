/*
 * Trigger that broadcasts "trapHit" to a "Player"-tagged collider that enters it; tutorial traps
 * fire only once.
 */
using System;
using UnityEngine;

[Serializable]
public class trapManager : MonoBehaviour
{
	public bool tutorial;

	private bool canUse;

	public trapManager()
	{
		this.canUse = true;
	}

	public virtual void Start()
	{
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		this.gameObject.layer = 2;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" && this.canUse)
		{
			other.BroadcastMessage("trapHit", SendMessageOptions.DontRequireReceiver);
			// canUse is cleared only for tutorial traps; other traps fire on every entry.
			if (this.tutorial)
			{
				this.canUse = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
