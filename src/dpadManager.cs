using UnityEngine;

public class dpadManager : MonoBehaviour {
	public playerControls pControls;
	public dpadControls dControls;
	public GameObject dpadUI;
	// Use this for initialization
	public void  Start (){
		// A missing key reads as 0, so default controls are the fallback until the option is saved
		// above zero.
		var dpadOption  =  PlayerPrefs.GetInt("dpadOption");
		
		if (dpadOption > 0){
		
			// Only one control scheme survives Start; the other component is destroyed, not just
			// disabled.
			Destroy(pControls);
			dControls.enabled =  true;
			
			// show UI
			dpadUI.SetActive(true); 
		
		}else{
		
			Destroy(dControls);
		
		}
	
	}
	
	/// show UI elements from the code
	public void  showDpad (){
		// check prefs
		var dpadOption  =  PlayerPrefs.GetInt("dpadOption");
		
		if (dpadOption > 0){
		
			dpadUI.SetActive(true);
		
		}
	
	}
	
	/// hide UI elements from the code
	public void  hideDpad (){
	
		dpadUI.SetActive(false);
	
	}
	
	
	
}
