/*
 * Component holding one public boolean, isActive, that can be set in the Unity inspector.
 */
using UnityEngine;

[System.Serializable()]
public class TVOSActive : MonoBehaviour 
{
	public bool isActive;
	
	public void Start()
    {

    }
}
