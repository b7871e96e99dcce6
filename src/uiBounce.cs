/*
 * Makes a UI element bounce: doBounce drops it by bounceLength, and it eases back to its starting
 * y over 1/16 s.
 */
using UnityEngine;

[System.Serializable]
public class uiBounce : MonoBehaviour {
public float bounceLength = 10f;

/// <summary>
/// Starting at 1 keeps the element resting at origPos until the first doBounce.
/// </summary>
private float goTime = 1f;
private float origPos;

void Start() {
origPos = GetComponent<RectTransform>().localPosition.y;
}

void Update() {
goTime += Time.deltaTime*16;
// Lerp clamps goTime at 1, so once the bounce ends the element stays at origPos.
float newPos = Mathf.Lerp(origPos - bounceLength, origPos, goTime);
GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, newPos ,GetComponent<RectTransform>().localPosition.z);
}

public void doBounce() {
goTime = 0;
}
} //class
