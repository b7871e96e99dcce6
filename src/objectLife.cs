/*
 * Destroys its GameObject after life seconds, 1 by default, first spawning spawnOnDeath at the
 * same position if one is set.
 */
using System;
using UnityEngine;

[Serializable]
public class objectLife : MonoBehaviour
{
	public float life;

	public GameObject spawnOnDeath;

	private float counter;

	public objectLife()
	{
		this.life = 1f;
	}

	public virtual void Update()
	{
		this.counter += Time.deltaTime;
		if (!(this.counter < this.life))
		{
			this.doDestroy();
		}
	}

	public virtual void doDestroy()
	{
		if (this.spawnOnDeath)
		{
			// The spawned object takes the prefab's own rotation, not this object's.
			UnityEngine.Object.Instantiate(this.spawnOnDeath, this.transform.position, this.spawnOnDeath.transform.rotation);
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public virtual void Main()
	{
	}
}
