/*
 * Shows the stored depth as a stage label, for example "STAGE 3".
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class depthManager : MonoBehaviour {
	
	public Text depthText;

	public virtual void  Start (){
		depthText.text = "STAGE " + PlayerPrefs.GetInt("depth");
	}
}
