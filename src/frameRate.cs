using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class frameRate : MonoBehaviour
{
	/// <summary>
	/// Refresh interval in seconds, giving about ten label updates per second.
	/// </summary>
	private float counter = 0.1f;

	public virtual void Update()
	{
		counter -= Time.deltaTime;
		if (!((double) counter < 0.0))
		{
			return;
		}
		((Component) this).GetComponent<Text>().text = (1f / Time.deltaTime).ToString("0");
		counter = 0.1f;
	}
}
