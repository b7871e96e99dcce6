/*
 * Shows the bow's arrow, hides it for a quarter second after each shot, then shows it again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class bow : MonoBehaviour
{
	public GameObject arrow;

	public virtual void Awake()
	{
		this.arrow.SetActive(true);
	}

	/// <summary>
	/// Disabling the object stops resetArrow, so showing the arrow here keeps it from staying
	/// hidden after the bow is re-enabled.
	/// </summary>
	public virtual void OnEnable()
	{
		this.arrow.SetActive(true);
	}

	public virtual void usedBow()
	{
		base.StartCoroutine(this.resetArrow());
	}

	/// <summary>
	/// Started by usedBow; the 0.25 second gap is how long the arrow stays hidden.
	/// </summary>
	public virtual IEnumerator resetArrow()
	{
		this.arrow.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		this.arrow.SetActive(true);
	}

	public virtual void Main()
	{
	}
}
