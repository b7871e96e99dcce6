/*
 * A serializable wrapper holding one GameObject reference, usable in Inspector arrays.
 */
using UnityEngine;

[System.Serializable]
public class mazeCell {
	public GameObject obj;
}
