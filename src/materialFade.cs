/*
 * After fadeOut is called, counts one second of frames and then disables this component.
 */
using System;
using UnityEngine;

[Serializable]
public class materialFade : MonoBehaviour
{
	public Material mat;

	private bool doFade;

	private float goTime;

	public virtual void Update()
	{
		if (this.doFade)
		{
			this.goTime += Time.deltaTime;
			if (!(this.goTime < 1f))
			{
				this.enabled = false;
			}
		}
	}

	public virtual void fadeOut()
	{
		this.doFade = true;
	}

	public virtual void Main()
	{
	}
}
