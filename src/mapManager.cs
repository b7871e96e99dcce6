/*
 * Sets the camera's orthographic size to 3.3 units per scale step; scale 2 gives 6.6.
 */
using System;
using UnityEngine;

[Serializable]
public class mapManager : MonoBehaviour
{
	public virtual void updateSize(int scale)
	{
		this.GetComponent<Camera>().orthographicSize = scale * 3.3f;
	}
}
