/*
 * Writes txt, which defaults to +100, into the Text component on the same object at start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public partial class androidText : MonoBehaviour
{
	public string txt = "+100";
	public  void Start()
	{
		this.GetComponent<Text>().text = txt;
	}
}
