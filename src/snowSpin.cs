/*
 * Spins the object about its local z axis at 180 degrees per second.
 */
using UnityEngine;

public class snowSpin : MonoBehaviour {

	public Vector3 spin;

	void Update() {
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + (180 * Time.deltaTime)); 
	}
}
