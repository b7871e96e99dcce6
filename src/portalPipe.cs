/*
 * Drives warp pipes. Entry pipes announce their x and z position at Start to the "toadRoom" or
 * "survivalRoom" object, whose exit pipe stores it through getExitPosition. callEvent moves the
 * player: an entry pipe sends them to a fixed point, and an exit pipe sends them back to the
 * stored position facing the direction from getPlayerDir. Entry pipes are destroyed 1.5 seconds
 * after use.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class portalPipe : MonoBehaviour
{
	public bool exitPipe;

	public bool forToad;

	public bool forSurvival;

	public AudioClip pipeSound;

	private bool used;

	/// <summary>
	/// x holds the entry pipe's world x, y holds its world z.
	/// </summary>
	private Vector2 exitPos;

	private int targetDir;

	public portalPipe()
	{
		this.forToad = true;
	}

	public virtual void Start()
	{
		// forToad and forSurvival are checked separately, so a pipe with both set notifies both
		// rooms.
		if (!this.exitPipe)
		{
			if (this.forToad)
			{
				GameObject.Find("toadRoom").BroadcastMessage("getExitPosition", new Vector2(this.transform.position.x, this.transform.position.z), SendMessageOptions.DontRequireReceiver);
			}
			if (this.forSurvival)
			{
				GameObject.Find("survivalRoom").BroadcastMessage("getExitPosition", new Vector2(this.transform.position.x, this.transform.position.z), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual IEnumerator callEvent()
	{
		if (!this.used)
		{
			this.GetComponent<AudioSource>().PlayOneShot(this.pipeSound);
			GameObject target = GameObject.Find("Player");
			if (target)
			{
				this.used = true;
				if (this.exitPipe)
				{
					// The z component carries the facing direction, not a depth.
					target.SendMessage("moveToPosition", new Vector3(this.exitPos.x, this.exitPos.y, this.targetDir), SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					if (this.forToad)
					{
						target.SendMessage("moveToPosition", new Vector3(200f, 0f, 4f), SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						target.SendMessage("moveToPosition", new Vector3(-200f, 0f, 4f), SendMessageOptions.DontRequireReceiver);
					}
					// Only entry pipes colour their map square, using this green-teal colour.
					Color squareColor = new Vector4(0f, 0.6f, 0.4f, 1f);
					this.transform.parent.transform.BroadcastMessage("activateMapSquare", squareColor, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// Runs whether or not this call moved the player, so an entry pipe is removed 1.5 seconds
		// after any call.
		if (!this.exitPipe)
		{
			yield return new WaitForSeconds(1.5f);
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public virtual void getExitPosition(Vector2 pos)
	{
		if (this.exitPipe)
		{
			UnityEngine.Debug.Log("Exit pipe received exit position");
			this.exitPos = new Vector2(pos.x, pos.y);
		}
	}

	public virtual void getPlayerDir(int dir)
	{
		if (this.exitPipe)
		{
			UnityEngine.Debug.Log("Exit Pipe received exit direction");
			// Values above 4 are reduced by 4 once, e.g. 6 becomes 2.
			if (dir > 4)
			{
				dir -= 4;
			}
			this.targetDir = dir;
		}
	}

	public virtual void Main()
	{
	}
}
