/*
 * Holds four serializable flags, one each for left, right, up and down.
 */
using UnityEngine;

[System.Serializable]
public class allDirections
{
	
	public bool left;
	public bool right;
	public bool up;
	public bool down;
}
