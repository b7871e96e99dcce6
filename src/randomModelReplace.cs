/*
 * At Start, picks one random entry from models and applies its mesh and material; an empty array
 * leaves the object unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class modelMat
{
	public Mesh model;

	public Material mat;
}

[Serializable]
public class randomModelReplace : MonoBehaviour
{
	public modelMat[] models;

	public virtual void Start()
	{
		if (this.models.Length == 0)
		{
			return;
		}
		// The integer overload excludes the upper bound, so index is 0 to Length − 1, and the mesh
		// and material always come from the same entry.
		int index = UnityEngine.Random.Range(0, this.models.Length);
		this.GetComponent<MeshFilter>().mesh = this.models[index].model;
		this.GetComponent<Renderer>().material = this.models[index].mat;
	}

	public virtual void Main()
	{
	}
}
