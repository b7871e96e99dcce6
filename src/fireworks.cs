/*
 * Plays its particle system and audio source once, delay seconds after beatBoss is started.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fireworks : MonoBehaviour
{
	public float delay;

	public virtual IEnumerator beatBoss()
	{
		yield return new WaitForSeconds(this.delay);
		this.GetComponent<ParticleSystem>().Play();
		this.GetComponent<AudioSource>().Play();
	}

	public virtual void Main()
	{
	}
}
