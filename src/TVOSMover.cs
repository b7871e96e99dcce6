/*
 * Component holding a public position and a scale that defaults to 1 on each axis.
 */
using UnityEngine;

[System.Serializable()]
public class TVOSMover : MonoBehaviour 
{
	public Vector3 position;
	public Vector3 scale = new Vector3(1, 1, 1);
	
	public void Start()
    {

    }
}
