/*
 * Fades an Image from opaque to clear while sliding it toward endPos and scaling its sizeDelta by
 * endScale, with goTime as 0-to-1 progress at speed per second. goTime starts at 1, so nothing
 * plays until turnOn; while on, each finished pass restarts, and turnOff lets the current pass
 * end.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class uiMoveFade : MonoBehaviour {
	public float speed = 1;
	public Vector2 endPos;
	public float endScale = 1;
	public bool lockX;
	Vector2 startPos;
	float goTime = 1;
	Image img;
	RectTransform rect;
	float startScaleX;
    float startScaleY;
	bool isUsing;
	
	public virtual void  Start (){
		img = GetComponent<Image>();
		rect = GetComponent<RectTransform>();
		startPos = rect.localPosition;
		startScaleX = rect.sizeDelta.x;
  		startScaleY = rect.sizeDelta.y;
	}
	
	public virtual void  Update (){
		// Lerp clamps goTime above 1, so once a pass ends the image stays clear at its end
		// position and size.
		goTime += Time.deltaTime * speed;
		Color imgColor = img.color;
        imgColor.a = Mathf.Lerp(1, 0, goTime);
		img.color = imgColor;
		if (lockX == false){
			rect.localPosition = Vector2.Lerp(startPos, endPos, goTime);
		}
        rect.sizeDelta = Vector2.Lerp(new Vector2(startScaleX,startScaleY), new Vector2(startScaleX * endScale, startScaleY * endScale), goTime);
        if (goTime >= 1 && isUsing){
			doMove();
		}
	}
	
	public virtual void  doMove (){
		goTime = 0;
	}
	
	public virtual void  turnOn (){
		isUsing = true;
		goTime = 0;
	}
	
	public virtual void  turnOff (){
		isUsing = false;
	}
}
