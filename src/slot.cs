/*
 * Serializable data pairing a slot's rect, icon image and internal active flag.
 */
using UnityEngine;

[System.Serializable]
public class slot {
public RectTransform slotRect;
public UnityEngine.UI.Image slotIcon;
internal bool active;
}
