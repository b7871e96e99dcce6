/*
 * Pairs a language name with a text string, serializable for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class localizedText {
	public string language;
	public string text;
}
