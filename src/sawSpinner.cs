/*
 * Spins its object around local x at speed degrees per second, 90 by default, for a full turn
 * every 4 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class sawSpinner : MonoBehaviour
{
	public float speed;

	private Vector3 angle;

	public sawSpinner()
	{
		this.speed = 90f;
	}

	public virtual void Start()
	{
		this.angle = this.transform.localEulerAngles;
	}

	public virtual void Update()
	{
		// Adds to its own running vector instead of reading localEulerAngles back, so x grows
		// steadily without wrapping.
		this.angle += new Vector3(this.speed, 0f, 0f) * Time.deltaTime;
		this.transform.localEulerAngles = this.angle;
	}

	public virtual void Main()
	{
	}
}
