/*
 * When pressed, sends loadAchievements to an object named AndroidLeaderboard; nothing happens if
 * that object or a receiver is absent.
 */
using UnityEngine;

[System.Serializable]
public class gameServicesButton : MonoBehaviour {
	public GameObject ios;
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
		
	}
	
	public virtual void  pressedButton (){
		GameObject lead = GameObject.Find("AndroidLeaderboard");
		if (lead) {
			lead.SendMessage("loadAchievements", SendMessageOptions.DontRequireReceiver);
		}
	}
}
