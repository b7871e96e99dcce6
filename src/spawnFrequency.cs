/*
 * A serializable start level plus min and max integers, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class spawnFrequency {
	public int startLevel;
	public int min;
	public int max;
}
