/*
 * Floating pickup label that faces the same way as the Player object, drifts upward and fades out,
 * destroying its own object once invisible.
 */
using UnityEngine;

[System.Serializable]
public class textPopup : MonoBehaviour {

private TextMesh txt;

void Start () {
txt = GetComponent<TextMesh>();
transform.eulerAngles = GameObject.Find("Player").transform.eulerAngles;
}

void Update () {
transform.position = new Vector3(transform.position.x,transform.position.y + Time.deltaTime/1.5f,transform.position.z);
txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, txt.color.a - Time.deltaTime*1.5f);
if (txt.color.a <= 0){
Destroy(gameObject);
} //alpha
} //update

public void getAmount(int amount) {
// An amount of 5 shows as +5.
GetComponent<TextMesh>().text = "+" + amount;
}

} //class
