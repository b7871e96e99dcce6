/*
 * Each frame, copies the camera's local x onto this object, keeping its own y and z.
 */
using UnityEngine;

public class followCam : MonoBehaviour {
	public GameObject cam;

	public void Update () {
	
	var x = cam.transform.localPosition.x;
	var pos = transform.localPosition;
	pos.x = x;
	transform.localPosition = pos;
	
	}
}
