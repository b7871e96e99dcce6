/*
 * Passes a held on-screen direction button to a dpadControls. While the pointer is over it, each
 * frame forwards the up, left or right flags, and the move methods ignore calls until the current
 * step or turn ends. Down fires once, through pressedDown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class dpad : MonoBehaviour
{
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public dpadControls ctrls;
	bool usingButton;
	bool canUse = true;
	public virtual void  Update()
	{
		// Calling every frame repeats the move while the button is held, because a new step starts
		// as soon as canMove is restored.
		if (usingButton)
		{
			if (up)
			{
				ctrls.moveForward();
			}
			if (left)
			{
				ctrls.moveLeft();
			}
			if (right)
			{
				ctrls.moveRight();
			}
		}
	}
	public virtual void  Enter()
	{
		if (canUse)
		{
			Debug.Log("mouse entered");
			usingButton = true;
			// canUse blocks another Enter until resetCanUse restores it one yield after Exit, so
			// an Enter in that same frame leaves usingButton false.
			canUse = false;
		}
	}
	public virtual void  Exit()
	{
		Debug.Log("mouse exited");
		usingButton = false;
		StartCoroutine(resetCanUse());
	}
	public virtual IEnumerator  resetCanUse()
	{
		yield return typeof(WaitForEndOfFrame);
		canUse = true;
	}
	public virtual void  pressedDown()
	{
		if (down)
		{
			ctrls.moveBackward();
		}
	}
	public virtual void  Main()
	{
	}
}
