/*
 * Drives a shop screen's focus from keys, touch swipes and remote buttons. Row 1 is a strip of
 * eight columns (left arrow, six item slots, right arrow), row 2 a buy button and row 3 a play
 * button. The do methods change row and column, and updateSelection then recolors the widgets,
 * moves the selector and reports the focused item to shopManager. selectTap turns the focus into
 * scroll, purchase or scene-load messages, while arrowStatus and scrollStatus limit which columns
 * can be reached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class TVOSShop : MonoBehaviour {
	
	public Image leftArrow;
	public Image rightArrow;
	public Image shopSelector;
	public RectTransform selectorRect;
	public Text playText;
	public Text buyText;
	public Image buyOutline;
	public Color selectColor = Color.red;
	public GameObject shopManager;
	public AudioClip beepSound;
	
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	private int row = 1;
	private int column = 2;
	private bool usingPad;
	/// <summary>
	/// When false, column 1 cannot keep the focus; updateSelection moves it to column 2.
	/// </summary>
	private bool canLeftArrow = true;
	/// <summary>
	/// True when the strip is scrolled to its end; the rightmost reachable column then drops from 8
	/// to 4.
	/// </summary>
	private bool atEnd;
	
	public virtual IEnumerator  Start (){
		Destroy(shopSelector);
		Destroy(this.gameObject);
		yield return new WaitForSeconds(0.1f);
		updateSelection(0);
	}
	
	public virtual void  Update (){
		//if horizontal controller is used - absolute
		if(Input.GetKeyDown(KeyCode.A)){
			doLeft();
		}
		if(Input.GetKeyDown(KeyCode.D)){
			doRight();
		}

		//if vertical controller is used - absolute
		if(Input.GetKeyDown(KeyCode.W)){
			doUp();
		}
		if(Input.GetKeyDown(KeyCode.S)){
			doDown();
		}

		//if touchpad touched
		if ( Input.touchCount > 0 ) {
			// A touch that begins records its start, each later frame of it updates the end point,
			// and its end runs the swipe check.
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
			selectTap();
		}
	}

	public virtual void  startTouch (){
	}
	
	public virtual void  endTouch (){
		// A positive touchX is a leftward swipe and a positive touchY a downward one, since screen
		// y grows upward. Example: start (100,100) and end (90,40) give touchX 10, touchY 60 and a
		// distance of about 61, so doDown runs.
		float touchX = startTouchPos.x - endTouchPos.x;
		float touchY = startTouchPos.y - endTouchPos.y;
		float absX;
		float absY;
		float totalDis = Vector2.Distance(startTouchPos, endTouchPos);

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
		
		if(totalDis > 25){
			if(touchX > 0 && absX > absY) doLeft();
			if(touchX < 0 && absX > absY) doRight();
			if(touchY > 0 && touchY > absX) doDown();
			if(touchY < 0 && absY > absX) doUp();
		}
	}
	
	public virtual void  doLeft (){
		// Columns change only on the item row; on rows 2 and 3, left and right just refresh the
		// view.
		if(row == 1 && column > 1){
			column--;
			doSound();
		}
		updateSelection(0);
	}
	
	public virtual void  doRight (){
		if(row == 1){
			if(!atEnd){
				// Away from the end, focus can reach the right arrow at column 8; at the end it
				// stops at column 4.
				if(column < 8){
					column++;
					doSound();
				}
			}else{
				if(column < 4){
					column++;
					doSound();
				}
			}
		}
		updateSelection(0);
	}
	
	public virtual void  doUp (){
		if(row > 1){
			row--;
			// Coming back to the strip while at its end pulls a column beyond 4 back into the
			// reachable range.
			if(atEnd && column > 4) column = 4;
			doSound();
		}
		updateSelection(-1);
	}
	
	public virtual void  doDown (){
		if(row < 3){
			row++;
			doSound();
		}
		updateSelection(1);
	}
	
	public virtual void  doSound (){
		GetComponent<AudioSource>().PlayOneShot(beepSound);
	}
	
	public virtual void  updateSelection ( int dir  ){
		// Every widget is reset to its idle color first, so only the branch for the current row
		// paints a highlight.
		leftArrow.color = Color.white;
		rightArrow.color = Color.white;
		playText.color = Color.white;
		buyText.color = Color.yellow;
		buyOutline.color = Color.yellow;
		shopSelector.enabled = false;
		
		if(row == 2){
			// A hidden buy button is skipped by moving one more row in the direction of travel.
			// From row 1, doDown passes dir 1 and lands on row 3; from row 3, doUp passes -1 and
			// lands on row 1. This check runs before the row 3 and row 1 checks, so the new row is
			// painted in the same call.
			if(!buyText.enabled){
				row = row + dir;
			}else{
				buyText.color = selectColor;
				buyOutline.color = selectColor;
			}
		}
		if(row == 3){
			playText.color = selectColor;
		}
		
		if(row == 1){
			if(!canLeftArrow && column == 1) column = 2;
			if(column == 1) leftArrow.color = selectColor;
			if(column == 2){
				shopSelector.enabled = true;
				Vector3 tempPos = selectorRect.localPosition;
				// Item slots 2 to 7 sit 200 units apart, from -500 to 500.
				tempPos.x = -500;
				selectorRect.localPosition = tempPos;
			}
			if(column == 3){
				shopSelector.enabled = true;
				Vector3 tempPos2 = selectorRect.localPosition;
				tempPos2.x = -300;
				selectorRect.localPosition = tempPos2;
			}
			if(column == 4){
				shopSelector.enabled = true;
				Vector3 tempPos3 = selectorRect.localPosition;
				tempPos3.x = -100;
				selectorRect.localPosition = tempPos3;
			}
			if(column == 5){
				shopSelector.enabled = true;
				Vector3 tempPos4 = selectorRect.localPosition;
				tempPos4.x = 100;
				selectorRect.localPosition = tempPos4;
			}
			if(column == 6){
				shopSelector.enabled = true;
				Vector3 tempPos5 = selectorRect.localPosition;
				tempPos5.x = 300;
				selectorRect.localPosition = tempPos5;
			}
			if(column == 7){
				shopSelector.enabled = true;
				Vector3 tempPos6 = selectorRect.localPosition;
				tempPos6.x = 500;
				selectorRect.localPosition = tempPos6;
			}
			if(column == 8) rightArrow.color = selectColor;
			
			// Item slots 2 to 7 are reported as indexes 0 to 5; the arrow columns send nothing.
			if(column > 1 && column < 8){
				shopManager.SendMessage("clickedItem", (column-2), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void  selectTap (){
		if(row == 1){
			if(column == 1){
				shopManager.SendMessage("scrollLeft", SendMessageOptions.DontRequireReceiver);
			}
			if(column == 8){
				shopManager.SendMessage("scrollRight", SendMessageOptions.DontRequireReceiver);
			}
		}
		if(row == 2){
			// The purchase uses the same column-2 index as clickedItem, and focus then returns to
			// the strip.
			shopManager.SendMessage("clickedPurchase", (column-2), SendMessageOptions.DontRequireReceiver);
			row = 1;
			updateSelection(0);
		}
		if(row == 3){
			shopManager.SendMessage("sceneLevelLoad", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void  arrowStatus ( bool status  ){
		canLeftArrow = status;
		Debug.Log("Arrow status updated: " + status);
	}
	
	public virtual void  scrollStatus ( int scrollPos  ){
		// A scroll position of 8 marks the end, and a focused strip column beyond 4 is pulled back
		// at once.
		if(scrollPos == 8){
			atEnd = true;
			if(row == 1 && column > 4) column = 4;
		}else{
			atEnd = false;
		}
	}
}
