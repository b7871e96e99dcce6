/*
 * Plays a random animation from a list in a loop: it picks an index other than the last one, plays
 * that state, and waits its length. It then freezes the Animator, pauses two seconds and starts
 * again. The object is destroyed instead when the firstTimePlaying pref is 0.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class menuEye : MonoBehaviour
{
	public animClass[] animations;
	private float animLength;
	private int lastAnim;

	public menuEye()
	{
		lastAnim = -1;
	}

	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("firstTimePlaying") == 0)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
		else
		{
			this.GetComponent<Animator>().speed = 0f;
			StartCoroutine_Auto(doAnimation());
		}
	}

	public virtual IEnumerator doAnimation()
	{
		this.GetComponent<Animator>().speed = 1f;
		var animIndex = UnityEngine.Random.Range(0, animations.Length);
		if (animations.Length > 1)
		{
			// With only one entry this retry loop could never end, which is why it runs only when
			// the list has more than one entry.
			while (animIndex == lastAnim)
			{
				animIndex = UnityEngine.Random.Range(0, animations.Length);
			}
		}
		lastAnim = animIndex;
		this.GetComponent<Animator>().Play(animations[animIndex].name);
		yield return new WaitForSeconds(animations[animIndex].length);
		this.GetComponent<Animator>().speed = 0f;
		yield return new WaitForSeconds(2f);
		resetAnimation();
	}

	public virtual void resetAnimation()
	{
		StartCoroutine_Auto(doAnimation());
	}
}
