/*
 * Shows frames per second in a Text component, refreshed about every 0.1 seconds from the current
 * frame's delta time.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class frameRate : MonoBehaviour
{
	private float counter = 0.1f;

	public virtual void Update()
	{
		counter -= Time.deltaTime;
		if (!(counter < 0f))
		{
			return;
		}
		this.GetComponent<Text>().text = (1f / Time.deltaTime).ToString("0");
		counter = 0.1f;
	}
}
