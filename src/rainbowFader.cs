/*
 * After useRainbow, spins the sprite and fades it in.
 */
using UnityEngine;
using System;

[Serializable]
public class rainbowFader : MonoBehaviour {
	
	private bool isUsing;
	
	private float goTime;
	
	public virtual void  Start () {}
	
	public virtual void  Update ()
	{
		if (isUsing) {
			// The z angle drops by 270 degrees per second. Alpha rises from 0 to 0.5 over a
			// quarter second and then holds, since Lerp clamps.
			float newZ = transform.eulerAngles.z - Time.deltaTime * 270;
			Vector3 angles = transform.eulerAngles;
			angles.z = newZ;
			transform.eulerAngles = angles;
			goTime += Time.deltaTime * 4;
			float fadeAmt = Mathf.Lerp(0, 0.5f, goTime);
			Color newColor = GetComponent<SpriteRenderer>().color;
			newColor.a = fadeAmt;
			GetComponent<SpriteRenderer>().color = newColor;
		}
	}
	
	public virtual void  useRainbow ()
	{
		isUsing = true;
	}
}
