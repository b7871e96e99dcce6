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

	/// <summary>
	/// Removed for first-time players; otherwise frozen until doAnimation unpauses it.
	/// </summary>
	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("firstTimePlaying") == 0)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
		}
		else
		{
			((Component) this).GetComponent<Animator>().speed = 0f;
			StartCoroutine_Auto(doAnimation());
		}
	}

	/// <summary>
	/// Loop: plays a random clip other than the last, freezes, waits 2 s, then restarts itself.
	/// </summary>
	public virtual IEnumerator doAnimation()
	{
		((Component) this).GetComponent<Animator>().speed = 1f;
		var num = UnityEngine.Random.Range(0, animations.Length);
		// The reroll is skipped with a single clip, which would loop forever.
		if (animations.Length > 1)
		{
			while (num == lastAnim)
			{
				num = UnityEngine.Random.Range(0, animations.Length);
			}
		}
		lastAnim = num;
		((Component) this).GetComponent<Animator>().Play(animations[num].name);
		yield return (object) new WaitForSeconds(animations[num].length);
		((Component) this).GetComponent<Animator>().speed = 0f;
		yield return (object) new WaitForSeconds(2f);
		resetAnimation();
	}

	public virtual void resetAnimation()
	{
		StartCoroutine_Auto(doAnimation());
	}
}
