/*
 * Declares serializable data holders: a weapon entry grouping its object, sound, projectile, spawn
 * point, velocity and string and flag settings, and a storage slot pairing an id with a quantity.
 */
using UnityEngine;

[System.Serializable]
public class weapon
{
	public string name;
	public GameObject @object;
	public AudioClip sound;
	public GameObject projectile;
	public Transform projectilePosition;
	public float velocity;
	public string playerPrefs;
	public bool animation;
	public bool quantityOnHit;
	public bool debug;
	public string quantityPref1;
	public string quantityPref2;
	public string quantityPref3;
	internal bool equipped;
	internal int quantity;
}

[System.Serializable]
public class storageSlot
{
	public string id;
	public int quantity;
	
	public storageSlot ()
	{
		// A new slot starts with an empty id and zero quantity.
		id = string.Empty;
	}
}
