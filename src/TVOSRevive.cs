/*
 * Lets a two-choice screen be driven by keys, touch swipes and remote buttons. A/D and horizontal
 * swipes change a column index, updateSelection slides this object's RectTransform to the chosen
 * side, and a Play, Touchpad or Space press sends the matching message to reviveManager. Touch
 * data flows from Update into startTouch and endTouch through the shared start and end positions.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TVOSRevive : MonoBehaviour {
	
	public GameObject reviveManager;
	public AudioClip beepSound;
	
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	/// <summary>
	/// Column 1 is placed on the left and column 2 on the right; focus starts on the left.
	/// </summary>
	private int column = 1;
	private bool usingPad;
	
	public virtual void  Start (){
		Destroy(this.gameObject);
		
		updateSelection();
	}
	
	public virtual void  Update (){
		//if horizontal controller is used - absolute
		if(Input.GetKeyDown(KeyCode.A)){
			doLeft();
		}
		if(Input.GetKeyDown(KeyCode.D)){
			doRight();
		}
		
		//if touchpad touched
		if ( Input.touchCount > 0 ) {
			// A touch that begins records its start, each later frame of it updates the end point,
			// and its end runs the swipe check, so endTouch sees the last known position.
			foreach (Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began) {
					usingPad = true;
					startTouchPos = touch.position;
					startTouch();
				}
				
				if(usingPad){
					endTouchPos = touch.position;
				}
				
				if(touch.phase == TouchPhase.Ended) {
					usingPad = false;
					endTouch();
				}
			}
		}
		
		//if Apple TV remote is used
		if(Input.GetButtonDown("Play") || Input.GetButtonDown("Touchpad") || Input.GetKeyDown(KeyCode.Space)){
			chooseSelect();
		}
	}

	public virtual void  startTouch (){
	}
	
	public virtual void  endTouch (){
		// Differences are start minus end, so a positive touchX means the finger moved left.
		// Example: start (200,0) and end (150,10) give touchX 50, absY 10 and a distance of about
		// 51.
		float touchX = startTouchPos.x - endTouchPos.x;
		float touchY = startTouchPos.y - endTouchPos.y;
		float absX;
		float absY;
		float totalDisX = Vector2.Distance(startTouchPos, endTouchPos);

		if(touchX >= 0){
			absX = touchX;
		}else{
			absX = touchX*-1;
		}

		if(touchY >= 0){
			absY = touchY;
		}else{
			absY = touchY*-1;
		}
		
		// Only swipes longer than 25 units that are more horizontal than vertical move the focus;
		// in the example, absX 50 beats absY 10, so doLeft runs.
		if(totalDisX > 25){
			if(touchX > 0 && absX > absY) doLeft();
			if(touchX < 0 && absX > absY) doRight();
		}
	}
	
	public virtual void  doLeft (){
		if(column > 1){
			column--;
			doSound();
		}
		updateSelection();
	}
	
	public virtual void  doRight (){
		if(column < 6){
			column++;
			doSound();
		}
		updateSelection();
	}
	
	public virtual void  doUp (){
		
	}
	
	public virtual void  doDown (){
		
	}
	
	public virtual void  doSound (){
		GetComponent<AudioSource>().PlayOneShot(beepSound);
	}
	
	public virtual void  updateSelection (){
		if(column == 1){
			Vector3 tempPos = GetComponent<RectTransform>().localPosition;
			tempPos.x = -470;
			GetComponent<RectTransform>().localPosition = tempPos;
		}
		if(column == 2){
			Vector3 tempPos2 = GetComponent<RectTransform>().localPosition;
			tempPos2.x = 470;
			GetComponent<RectTransform>().localPosition = tempPos2;
		}
	}
	
	public virtual void  chooseSelect (){
		if(column == 1){
			// DontRequireReceiver stops the send from raising an error when reviveManager has no
			// matching method.
			reviveManager.SendMessage("buyRevive", SendMessageOptions.DontRequireReceiver);
		}
		if(column == 2){
			reviveManager.SendMessage("cancelRevive", SendMessageOptions.DontRequireReceiver);
		}
	}
}
