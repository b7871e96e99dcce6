/*
 * A serializable pair of integer x and z values, editable in the Unity Inspector.
 */
using UnityEngine;

[System.Serializable]
public class IntVector2 {
	public int x;
	public int z;
}
