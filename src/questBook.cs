using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class questBook : MonoBehaviour
{
	public Transform leftHinge;

	public Transform rightHinge;

	private bool isOpen;

	private bool close;

	private float goTime;

	private float origAngle;

	private float origPos;

	/// <summary>
	/// The closed pose is captured once here; both animations lerp back to it.
	/// </summary>
	public virtual void Start()
	{
		this.origAngle = this.transform.localEulerAngles.y;
		this.origPos = this.transform.localPosition.z;
	}

	/// <summary>
	/// Both phases lerp from the current value with a growing t, so they ease out and reach the
	/// target when goTime hits 1 after about 2 s. Open swings the book 90 degrees, the hinges to
	/// ±60 and moves it 1.2 back on z.
	/// </summary>
	public virtual void Update()
	{
		if (this.isOpen && !this.close)
		{
			this.goTime += Time.deltaTime * 0.5f;
			float num = Mathf.LerpAngle(this.transform.localEulerAngles.y, this.origAngle + 90f, this.goTime);
			Vector3 localEulerAngles = this.transform.localEulerAngles;
			float num2;
			localEulerAngles.y = (num2 = num);
			this.transform.localEulerAngles = localEulerAngles;
			float num3 = Mathf.LerpAngle(this.leftHinge.localEulerAngles.y, 60f, this.goTime);
			Vector3 localEulerAngles2 = this.leftHinge.localEulerAngles;
			float num4;
			localEulerAngles2.y = (num4 = num3);
			this.leftHinge.localEulerAngles = localEulerAngles2;
			float num5 = Mathf.LerpAngle(this.rightHinge.localEulerAngles.y, -60f, this.goTime);
			Vector3 localEulerAngles3 = this.rightHinge.localEulerAngles;
			float num6;
			localEulerAngles3.y = (num6 = num5);
			this.rightHinge.localEulerAngles = localEulerAngles3;
			float num7 = Mathf.Lerp(this.transform.localPosition.z, this.origPos - 1.2f, this.goTime);
			Vector3 localPosition = this.transform.localPosition;
			float num8;
			localPosition.z = (num8 = num7);
			this.transform.localPosition = localPosition;
		}
		// close takes priority, since the opening branch is skipped once it is set.
		if (this.close)
		{
			this.goTime += Time.deltaTime * 0.5f;
			float num9 = Mathf.LerpAngle(this.transform.localEulerAngles.y, this.origAngle, this.goTime);
			Vector3 localEulerAngles4 = this.transform.localEulerAngles;
			float num10;
			localEulerAngles4.y = (num10 = num9);
			this.transform.localEulerAngles = localEulerAngles4;
			float num11 = Mathf.LerpAngle(this.leftHinge.localEulerAngles.y, 0f, this.goTime);
			Vector3 localEulerAngles5 = this.leftHinge.localEulerAngles;
			float num12;
			localEulerAngles5.y = (num12 = num11);
			this.leftHinge.localEulerAngles = localEulerAngles5;
			float num13 = Mathf.LerpAngle(this.rightHinge.localEulerAngles.y, 0f, this.goTime);
			Vector3 localEulerAngles6 = this.rightHinge.localEulerAngles;
			float num14;
			localEulerAngles6.y = (num14 = num13);
			this.rightHinge.localEulerAngles = localEulerAngles6;
			float num15 = Mathf.Lerp(this.transform.localPosition.z, this.origPos, this.goTime);
			Vector3 localPosition2 = this.transform.localPosition;
			float num16;
			localPosition2.z = (num16 = num15);
			this.transform.localPosition = localPosition2;
		}
	}

	/// <summary>
	/// Starts the quest, stays open 3 s, then closes and hides the item 0.5 s later. goTime must be
	/// reset so the closing lerp starts from zero.
	/// </summary>
	public virtual IEnumerator openBook()
	{
		this.isOpen = true;
		GameObject getManager = GameObject.Find("questManager");
		if ((bool)getManager)
		{
			questManager manager = getManager.GetComponent<questManager>();
			base.StartCoroutine(manager.startNewQuest());
		}
		yield return new WaitForSeconds(3f);
		this.close = true;
		this.goTime = 0;
		yield return new WaitForSeconds(0.5f);
		this.transform.parent.BroadcastMessage("putAwayItem");
	}

	public virtual void Main()
	{
	}
}
