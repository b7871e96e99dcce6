/*
 * While enabled, puts the light manager in torch mode with fog density 0.125 and a 12 unit far
 * clip plane; when disabled, restores the area lighting with density 0.25 and a 6 unit far clip
 * plane.
 */
using System;
using UnityEngine;

[Serializable]
public class torch : MonoBehaviour
{
	public lightManager lght;

	public Camera cam;

	public virtual void OnEnable()
	{
		this.lght.setTorchLight();
		RenderSettings.fogDensity = 0.125f;
		this.cam.farClipPlane = 12f;
	}

	public virtual void OnDisable()
	{
		this.lght.refreshLight();
		RenderSettings.fogDensity = 0.25f;
		this.cam.farClipPlane = 6f;
	}

	public virtual void Main()
	{
	}
}
