using System;
using UnityEngine;
[Serializable]
public partial class bossMapColor : MonoBehaviour
{
	public Color color;
	/// <summary>
	/// Applies the tint to this object's material on start.
	/// </summary>
	public  void Start()
	{
		this.GetComponent<Renderer>().material.color = color;
	}
}
