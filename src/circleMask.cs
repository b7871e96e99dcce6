/*
 * Shrinks this UI mask from 2000 to 0 units once circleFade is called, after turning off mapCam.
 */
using UnityEngine;

[System.Serializable]
public class circleMask : MonoBehaviour {
	
	public GameObject mapCam;

	private bool doFade;
	private float goTime;

	private RectTransform rect;

	public virtual void  Start (){
		rect = GetComponent<RectTransform>();
	}
	
	
	public virtual void  Update (){
		if(doFade){
			// goTime grows by 2 per second, and Lerp clamps it at 1, so the shrink takes half a
			// second and then holds at zero size.
			goTime = goTime + (Time.deltaTime*2);
			rect.sizeDelta = Vector2.Lerp(new Vector2(2000,2000), new Vector2(0, 0), goTime);
		}
	}
	
	public virtual void  circleFade (){
		doFade = true;
		mapCam.SetActive(false);
	}
}
