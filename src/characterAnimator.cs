using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Update moves and turns the object only while animating is true, which only startAnimation sets.
/// </summary>
public class characterAnimator : MonoBehaviour {
	//bool for transformation
	public bool transformAnimation = true;
	//vectors for start and end positions
	public Vector3 startPos;
	public Vector3 endPos;
	//vectors for rotation
	public Vector3 startRot;
	public Vector3 endRot;
	public float speed = 1.0f;
	public float delay;
	public float totalTime = 1.0f;
	public string animationBool = "";
	public float animationDelay = 0.1f;
	public bool constantAnimation = false;
	public string inUse = "idle";
	private bool animating;
	private Animator anim;
	private float goTime = 0.0f;
	
	//get the animator and start the animation after the delay
	public IEnumerator startScene(){
		// The animator is looked up here, so startAnimation must run after startScene or anim
		// stays null.
		anim = GetComponent<Animator>();
		yield return new WaitForSeconds(delay);
		StartCoroutine(startAnimation());
	}
	//animate transformation
	void Update () {
		if (transformAnimation) {
			if (animating) {
				goTime += Time.deltaTime * speed;
				// goTime runs from 0 to about 1; with speed 2 the move takes half a second.
				transform.position = Vector3.Lerp(startPos, endPos, goTime);
				float newX = Mathf.LerpAngle(startRot.x, endRot.x, goTime);
				// Each axis is written back through eulerAngles one at a time, so Unity may
				// re-normalise the angles between steps.
				Vector3 tempRot = transform.eulerAngles;
				transform.eulerAngles = new Vector3(newX, tempRot.y, tempRot.z);
				float newY = Mathf.LerpAngle(startRot.y, endRot.y, goTime);
				tempRot = transform.eulerAngles;
				transform.eulerAngles = new Vector3(tempRot.x, newY, tempRot.z);
				float newZ = Mathf.LerpAngle(startRot.z, endRot.z, goTime);
				tempRot = transform.eulerAngles;
				transform.eulerAngles = new Vector3(tempRot.x, tempRot.y, newZ);
			       // do rotation for all axis
			       if (goTime > 1.0f)
						animating = false;
				}
			}
	}


	//function for when character is activated in scene
	public IEnumerator startAnimation() {
		animating = true;
	 	inUse = "running";
		//turn on bool for animation
		if (animationBool != "")
			anim.SetBool(animationBool, true);
		
		// With animationDelay 0.1 and totalTime 1, the second wait lasts 0.9 seconds.
		yield return new WaitForSeconds(animationDelay);	
			if(animationBool != "" && !constantAnimation)
				//turn off bool for animation
				anim.SetBool(animationBool, false);
				//wait until animation has finished (ex. totalTime = 1 is 1 second of animation)
			if (totalTime - animationDelay > 0)
				yield return new WaitForSeconds(totalTime - animationDelay);
				// This can stop the movement before goTime reaches 1 if totalTime is shorter than
				// 1 / speed.
				animating = false;
				inUse = "finished";
	}
}
