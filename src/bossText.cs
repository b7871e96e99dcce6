/*
 * Reveals a spaced-out word letter by letter in a coroutine, plays a sound shortly after the first
 * letter, and then destroys its own object. A stored dpadOption above 0 first moves the text to y
 * 425.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class bossText : MonoBehaviour {
	
	public float startDelay = 2;
	public float letterDelay = 0.5f;
	public float audioDelay = 0.5f;
	public AudioClip sound;
	
	private Text txt;

	public virtual void  Start (){
		txt = GetComponent<Text>();
	}
	
	public virtual IEnumerator  doStart (){
		int checkDpad = PlayerPrefs.GetInt("dpadOption");
		if(checkDpad > 0){
			Vector3 tempPos = GetComponent<RectTransform>().localPosition;
			tempPos.y = 425;
			GetComponent<RectTransform>().localPosition = tempPos;
		}
		// With the defaults, letters appear at 2, 2.5, 3 and 3.5 seconds, the sound plays at 2.5
		// seconds and the object is removed at 5.5 seconds.
		yield return new WaitForSeconds(startDelay);
		StartCoroutine(playSound());
		txt.text = "B";
		yield return new WaitForSeconds(letterDelay);
		txt.text = "B O";
		yield return new WaitForSeconds(letterDelay);
		txt.text = "B O S";
		yield return new WaitForSeconds(letterDelay);
		txt.text = "B O S S";
		yield return new WaitForSeconds(2);
		Destroy(this.gameObject);
	}
	
	public virtual IEnumerator  playSound (){
		if(audioDelay > 0) yield return new WaitForSeconds(audioDelay);
		GetComponent<AudioSource>().PlayOneShot(sound);
	}
}
