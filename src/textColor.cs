/*
 * Cycles a UI Text's colour through textColors, blending toward the current entry and moving to
 * the next once the blend time reaches one.
 */
using UnityEngine;

[System.Serializable]
public class textColor : MonoBehaviour {

public Color[] textColors;
public float speed = 8;

private int curColor;
private float goTime;

void Start () {
}

void Update () {
// At speed 8, goTime reaches 1 after 0.125 s, so each colour is held about that long before the
// index advances or wraps to 0.
goTime += Time.deltaTime*speed;
GetComponent<UnityEngine.UI.Text>().color = Vector4.Lerp(GetComponent<UnityEngine.UI.Text>().color, textColors[curColor], goTime);
if (goTime >= 1){
goTime = 0;
curColor += 1;
if (curColor >= textColors.Length)
curColor = 0;
} //colortime
} //update
} //class
