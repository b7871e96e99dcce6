/*
 * Shifts a UI element's x position with the screen's aspect ratio. Awake records its starting
 * local position, and moveByRatio divides that x by the width-to-height ratio relative to 16:9,
 * then multiplies by strength. FixedUpdate repeats this whenever the screen size changes.
 */
using System;

using UnityEngine;

[Serializable]
public class moveUI : MonoBehaviour
{
	private RectTransform rect;
	private Vector2 lastSize;
	private Vector2 origPos;
	public float strength;

	public moveUI()
	{
		strength = 1f;
	}

	public virtual void Awake()
	{
		rect = (RectTransform) GetComponent("RectTransform");
		origPos = rect.localPosition;
		moveByRatio();
	}

	public virtual void FixedUpdate()
	{
		if (!(new Vector2((float) Screen.width, (float) Screen.height) != this.lastSize))
		{
			return;
		}
		moveByRatio();
	}

	public virtual void moveByRatio()
	{
		var scaledHeight = Screen.height * 16f;
		var scaledWidth = Screen.width * 9f;
		// ratio is 1 at 16:9; on a 4:3 screen ratio is 0.75, so x is pushed out by 1/0.75 times
		// strength.
		var ratio = scaledWidth / scaledHeight;
		// A 16:9 screen resets strength to 1, so at that ratio x returns to its original value.
		if (ratio == 1f)
		{
			strength = 1f;
		}
		var localPosition = rect.localPosition;
		localPosition.x = origPos.x / ratio * strength;
		rect.localPosition = localPosition;
		lastSize = new Vector2((float) Screen.width, (float) Screen.height);
	}
}
