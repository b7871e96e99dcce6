/*
 * Gives a pooled effect object a short lifetime. Each time it is enabled, it is nudged by a random
 * offset, plays all its particle systems, shows its listed renderers for their own lifetimes, then
 * deactivates itself after lifeTime seconds. ObjectManager pairs a GameObject with the seconds its
 * renderer stays visible.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ObjectManager
{
	public GameObject @object;

	public float life;

	public ObjectManager()
	{
		this.life = 1f;
	}
}

[Serializable]
public class manageParticles : MonoBehaviour
{
	public float lifeTime;

	public float offset;

	public ParticleSystem[] particles;

	public ObjectManager[] objects;

	public manageParticles()
	{
		this.lifeTime = 1f;
	}

	public virtual void OnEnable()
	{
		// The random x and y shift of up to ±offset is added to the current position, so shifts
		// from earlier enables remain.
		Vector3 shift = new Vector3(UnityEngine.Random.Range(-this.offset, this.offset), UnityEngine.Random.Range(-this.offset, this.offset), 0f);
		this.transform.position = this.transform.position + shift;
		for (int i = 0; i < this.particles.Length; i++)
		{
			this.particles[i].Play();
		}
		// Deactivation, not destruction, lets the same instance be enabled again later.
		base.StartCoroutine(this.setForDisable());
		for (int j = 0; j < this.objects.Length; j++)
		{
			base.StartCoroutine(this.updateObject(this.objects[j]));
		}
	}

	public virtual IEnumerator setForDisable()
	{
		yield return new WaitForSeconds(this.lifeTime);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Renders obj for obj.life seconds, 1 by default, then hides it.
	/// </summary>
	public virtual IEnumerator updateObject(ObjectManager obj)
	{
		((Renderer)obj.@object.GetComponent(typeof(Renderer))).enabled = true;
		yield return new WaitForSeconds(obj.life);
		((Renderer)obj.@object.GetComponent(typeof(Renderer))).enabled = false;
	}

	public virtual void Main()
	{
	}
}
