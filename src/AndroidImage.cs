/*
 * Puts the assigned sprite into the Image component on the same object at start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public partial class AndroidImage : MonoBehaviour
{
	public Sprite sprite;
	public  void Start()
	{
		this.GetComponent<Image>().sprite = sprite;
	}
}
