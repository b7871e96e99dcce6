/*
 * Loops a sprite animation on a UI Image, starting at a random frame so copies of the component
 * don't play in step.
 */
using UnityEngine;

[System.Serializable]
public class textureAnimation : MonoBehaviour {

public Sprite[] anim;
public float frameRate = 8;

private int i;
private float counter;

void Start () {
	i = Random.Range(0, anim.Length);
	// Setting counter to the start frame means frame i is shown once counter passes i; at
	// frameRate 8 each frame lasts 1/8 s.
	counter = i;
}

void Update () {
counter += Time.deltaTime*frameRate;
if (counter > i) {
GetComponent<UnityEngine.UI.Image>().sprite = anim[i];
i +=1; 
	} //if delay
				
// After the last frame, both the index and counter restart at zero, so playback loops from frame
// 0.
if (i >= anim.Length){
counter = 0;
i = 0;
} //if i

} //update
} //class
