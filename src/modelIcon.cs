/*
 * Spins the object about its local Z axis at 45 degrees per second, independent of frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class modelIcon : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		this.transform.localEulerAngles = this.transform.localEulerAngles +
		                                                new Vector3(0.0f, 0.0f, 45f) * Time.deltaTime;
	}
}
