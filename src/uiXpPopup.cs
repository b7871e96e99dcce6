/*
 * Animates a floating text popup. Once getAmount or getString sets its text, each frame it rises
 * travelSpeed units per second, grows its font and fades at fadeSpeed alpha per second, and it
 * destroys itself at zero alpha. From full alpha at the default 1.5, this takes about 0.67 s.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class uiXpPopup : MonoBehaviour {
	Text txt;
	RectTransform rect;
	public float travelSpeed = 150;
	public float sizeSpeed = 60;
	public float fadeSpeed = 1.5f;
	float counter;
	float growth;
	bool canUse;
	
	public virtual void  Start (){
		txt = GetComponent<Text>();
		rect = GetComponent<RectTransform>();
		rect.localPosition = new Vector3(0,0, 0);
	}
	
	public virtual void  Update (){
		if (canUse){
			Vector3 pos = rect.localPosition;
			pos.y += Time.deltaTime * travelSpeed;
			rect.localPosition = pos;
			// Fractions of a size unit are kept in growth until they add up to whole units.
			growth += Time.deltaTime * sizeSpeed;
			txt.fontSize += (int)growth;
			growth -= (int)growth;
			Color txtColor = txt.color;
		    txtColor.a -= Time.deltaTime * fadeSpeed;
			txt.color = txtColor;
		    counter += Time.deltaTime;
		    if (txt.color.a <= 0){
				Destroy(gameObject);
		    }
		}
	}
	
	public virtual void  getAmount ( int amount  ){
		// Looks up its components itself because it can be called before Start on a freshly
		// created popup; an amount of 5 shows "+5".
		txt = GetComponent<Text>();
		rect = GetComponent<RectTransform>();
		rect.localPosition = new Vector3(0,0, 0);
		txt.text = "+" + amount;
		canUse = true;
	}
	
	public virtual void  getString ( string nme  ){
		// Same setup as getAmount, but it shows the given string unchanged.
		txt = GetComponent<Text>();
		rect = GetComponent<RectTransform>();
		rect.localPosition = new Vector3(0,0, 0);
		txt.text = nme;
		canUse = true;
	}
}
