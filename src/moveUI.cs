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

	/// <summary>
	/// The original x is kept once, so every resize scales from it rather than compounding.
	/// </summary>
	public virtual void Awake()
	{
		rect = (RectTransform) ((Component) this).GetComponent("RectTransform");
		origPos = rect.localPosition;
		moveByRatio();
	}

	/// <summary>
	/// Only recomputes when the screen size changes.
	/// </summary>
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
		var num1 = (float) ((double) Screen.height * 16.0);
		var num2 = (float) ((double) Screen.width * 9.0);
		// a is 1 at 16:9; on a 4:3 screen a is 0.75, so x is pushed out by 1/0.75 times strength.
		var a = num2 / num1;
		if ((double) a == 1.0)
		{
			// At exactly 16:9 the offset is unscaled and strength is reset for later resizes.
			strength = 1f;
		}
		var num3 = origPos.x / a * strength;
		var localPosition = rect.localPosition;
		ref var local = ref localPosition.x;
		var num4 = (double) num3;
		local = (float) num4;
		rect.localPosition = localPosition;
		lastSize = new Vector2((float) Screen.width, (float) Screen.height);
	}
}
