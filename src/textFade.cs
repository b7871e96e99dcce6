/*
 * Fades a UI Text in, holds it for delay seconds, then fades it out; with useFade off the text
 * just stays opaque. Start also moves the text to the y position dpadPos when dpadAffected is set
 * and the saved dpad option is on.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class textFade : MonoBehaviour {

public float speed = 1;
public float delay = 1.5f;
public bool dpadAffected;
public float dpadPos = 450;
public bool useFade = true;

private UnityEngine.UI.Text txt;
private bool fadeIn;
private bool fadeOut;
private float counter;

void Start () {
txt = GetComponent<UnityEngine.UI.Text>();
// Starting at alpha zero is what gives the fade-in in Update something to raise.
if (useFade)
txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 0);
else
txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 1);
fadeIn = true;

if (dpadAffected){
if (PlayerPrefs.GetInt("dpadOption") > 0) {
GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, dpadPos, GetComponent<RectTransform>().localPosition.z);
}
}
}

void Update () {
if (useFade) {
if (fadeIn){
// Alpha rises by speed per second, so at speed 1 the fade-in takes one second.
txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, txt.color.a + Time.deltaTime*speed);
if (txt.color.a >= 1){
fadeIn = false;
// Clearing fadeIn before starting the coroutine keeps it from being started again on later frames.
StartCoroutine(setFadeOut());
} //alpha
} //fadeIn

if (fadeOut){
txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, txt.color.a - Time.deltaTime*speed);
if (txt.color.a <= 0){
fadeOut = false;
} //alpha
} //fadeOut
}//if
} //update

IEnumerator setFadeOut() {
yield return new WaitForSeconds(delay);
fadeOut = true;
}
} //class
