/*
 * Blinks the renderer for two seconds. doHammerAnimation, run as a coroutine, sets animating, and
 * Update toggles visibility every 0.05 seconds; the end of the coroutine or OnDisable leaves it
 * visible.
 */
using UnityEngine;
using System.Collections;

public class hammerFlash : MonoBehaviour {

	private Renderer rend;
	private bool on;
	private float counter;

	private bool animating;
	
	public void  Start (){
		rend  =  GetComponent<Renderer>();
	}
	
	
	public void  Update (){
		
		if (animating){
			
			counter += Time.deltaTime;
			
			if (counter > 0.05f){
				counter = 0;
				
				if (on){
					rend.enabled = false;
					on = false;
				}else{
					rend.enabled = true;
					on = true;
				}
			}
		
		}
		
		
	}
	
	public IEnumerator  doHammerAnimation (){
		// A second call during the two seconds returns at once, so the blink period is not
		// extended.
		if (!animating){
			animating = true;
			yield return new WaitForSeconds(2f);
			
			animating = false;
			rend.enabled = true;
			on = false;
		}
	}
	
	public void  OnDisable (){
		animating = false;
		rend.enabled = true;
		on = false;
	}
}
