/*
 * Scrolls this UI element along x at speed units per second, in either direction. When it passes
 * max (or min, for negative speed), it jumps back by the full span, which makes the scrolling
 * loop.
 */
using UnityEngine;

[System.Serializable]
public class barScroll : MonoBehaviour {
	
	public float min = -600;
	public float max = 600;
	public float speed = 100;
	
	private RectTransform rect;

	public virtual void  Start (){
		rect = GetComponent<RectTransform>();
	}
	
	public virtual void  Update (){
		if(speed > 0){
			if(rect.localPosition.x >= max){
				// With the defaults the span is 1200, so an element at x 610 jumps to -590 and
				// then keeps moving.
				float diff = max - min;
				Vector3 tempPos = rect.localPosition;
				tempPos.x = (rect.localPosition.x - diff);
				rect.localPosition = tempPos;
			}
			Vector3 tempPos2 = rect.localPosition;
			tempPos2.x = (rect.localPosition.x + (speed * Time.deltaTime));
			rect.localPosition = tempPos2;
		}else{
			if(rect.localPosition.x <= min){
				float diff2 = max - min;
				Vector3 tempPos3 = rect.localPosition;
				tempPos3.x = (rect.localPosition.x + diff2);
				rect.localPosition = tempPos3;
			}
			Vector3 tempPos4 = rect.localPosition;
			tempPos4.x = (rect.localPosition.x + (speed * Time.deltaTime));
			rect.localPosition = tempPos4;
		}
	}
}
