/*
 * Groups a name with a Text and its RectTransform in one serializable value.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class textClass {

	public string name;
	public Text text;
	public RectTransform rect;

}
