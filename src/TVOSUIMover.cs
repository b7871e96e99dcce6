/*
 * Holds a position, UI scale and scale; Start does nothing.
 */
using UnityEngine;

[System.Serializable]
public class TVOSUIMover : MonoBehaviour {
	
	public Vector3 position;
	public Vector2 uiScale;
	public Vector3 scale = Vector3.zero;

	public virtual void  Start (){
	}
}
