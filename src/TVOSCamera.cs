/*
 * Component holding one public Vector2, viewportPos, that can be set in the Unity inspector.
 */
using UnityEngine;

[System.Serializable()]
public class TVOSCamera : MonoBehaviour 
{
	public Vector2 viewportPos;
	
	public void Start()
    {

    }
}
