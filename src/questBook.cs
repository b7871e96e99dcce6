/*
 * Animates a quest book that opens, starts a new quest, and closes itself. openBook sets the flags
 * that Update reads: first isOpen, then close after three seconds with goTime reset. Update eases
 * the book's yaw, its two hinges and its z position toward the open or closed pose. Half a second
 * into closing, the parent is told to put the item away. The closed pose is whatever Start
 * captured.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class questBook : MonoBehaviour
{
	public Transform leftHinge;

	public Transform rightHinge;

	private bool isOpen;

	private bool close;

	/// <summary>
	/// Lerp factor for the current phase; it grows by 0.5 per second, so each phase reaches its
	/// target pose by 2 seconds.
	/// </summary>
	private float goTime;

	private float origAngle;

	private float origPos;

	public virtual void Start()
	{
		this.origAngle = this.transform.localEulerAngles.y;
		this.origPos = this.transform.localPosition.z;
	}

	public virtual void Update()
	{
		if (this.isOpen && !this.close)
		{
			this.goTime += Time.deltaTime * 0.5f;
			// Each frame lerps from the current angle with a rising factor, so motion starts fast
			// and snaps to the target once goTime reaches 1.
			float bookAngle = Mathf.LerpAngle(this.transform.localEulerAngles.y, this.origAngle + 90f, this.goTime);
			Vector3 localEulerAngles = this.transform.localEulerAngles;
			localEulerAngles.y = bookAngle;
			this.transform.localEulerAngles = localEulerAngles;
			float leftAngle = Mathf.LerpAngle(this.leftHinge.localEulerAngles.y, 60f, this.goTime);
			Vector3 leftEulerAngles = this.leftHinge.localEulerAngles;
			leftEulerAngles.y = leftAngle;
			this.leftHinge.localEulerAngles = leftEulerAngles;
			float rightAngle = Mathf.LerpAngle(this.rightHinge.localEulerAngles.y, -60f, this.goTime);
			Vector3 rightEulerAngles = this.rightHinge.localEulerAngles;
			rightEulerAngles.y = rightAngle;
			this.rightHinge.localEulerAngles = rightEulerAngles;
			float bookZ = Mathf.Lerp(this.transform.localPosition.z, this.origPos - 1.2f, this.goTime);
			Vector3 localPosition = this.transform.localPosition;
			localPosition.z = bookZ;
			this.transform.localPosition = localPosition;
		}
		// Checked independently, and the opening block requires !close, so once close is set only
		// this branch runs.
		if (this.close)
		{
			this.goTime += Time.deltaTime * 0.5f;
			float bookAngle = Mathf.LerpAngle(this.transform.localEulerAngles.y, this.origAngle, this.goTime);
			Vector3 localEulerAngles = this.transform.localEulerAngles;
			localEulerAngles.y = bookAngle;
			this.transform.localEulerAngles = localEulerAngles;
			float leftAngle = Mathf.LerpAngle(this.leftHinge.localEulerAngles.y, 0f, this.goTime);
			Vector3 leftEulerAngles = this.leftHinge.localEulerAngles;
			leftEulerAngles.y = leftAngle;
			this.leftHinge.localEulerAngles = leftEulerAngles;
			float rightAngle = Mathf.LerpAngle(this.rightHinge.localEulerAngles.y, 0f, this.goTime);
			Vector3 rightEulerAngles = this.rightHinge.localEulerAngles;
			rightEulerAngles.y = rightAngle;
			this.rightHinge.localEulerAngles = rightEulerAngles;
			float bookZ = Mathf.Lerp(this.transform.localPosition.z, this.origPos, this.goTime);
			Vector3 localPosition = this.transform.localPosition;
			localPosition.z = bookZ;
			this.transform.localPosition = localPosition;
		}
	}

	public virtual IEnumerator openBook()
	{
		this.isOpen = true;
		GameObject getManager = GameObject.Find("questManager");
		if (getManager)
		{
			questManager manager = getManager.GetComponent<questManager>();
			// The quest coroutine is started on this book's MonoBehaviour, so it runs only while
			// this object stays active.
			base.StartCoroutine(manager.startNewQuest());
		}
		yield return new WaitForSeconds(3f);
		// Resetting goTime restarts the easing for the closing phase.
		this.close = true;
		this.goTime = 0;
		yield return new WaitForSeconds(0.5f);
		// Sent when goTime is only 0.25, so the close animation may still be in progress.
		this.transform.parent.BroadcastMessage("putAwayItem");
	}

	public virtual void Main()
	{
	}
}
