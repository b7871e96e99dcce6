/*
 * Shows a growing sequence of crack sprites at half opacity and clears them whenever the object is
 * enabled or disabled.
 */
using UnityEngine;

[System.Serializable]
public class crackedScreen : MonoBehaviour {
	
	public Sprite[] cracks;
	private int step;

	public virtual void  OnEnable (){
		resetCracks();
	}

	public virtual void  OnDisable (){
		resetCracks();
	}

	public virtual void  resetCracks (){
		// Step -1 means no crack yet; the first addCrack raises it to 0, the first sprite.
		step = -1;
		GetComponent<SpriteRenderer>().sprite = null;
		Color tempColor = GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		GetComponent<SpriteRenderer>().color = tempColor;
	}

	public virtual void  addCrack (){
		// Each call moves one sprite further, so at most cracks.Length calls can follow a reset.
		step++;
		updateCracks();
	}

	public virtual void  updateCracks (){
		GetComponent<SpriteRenderer>().sprite = cracks[step];
		Color tempColor = GetComponent<SpriteRenderer>().color;
		tempColor.a = 0.5f;
		GetComponent<SpriteRenderer>().color = tempColor;
	}
}
