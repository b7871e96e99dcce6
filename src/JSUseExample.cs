/*
 * Draws a Connect button that sends ConnectToPlaySertivce to the components on this object, and
 * logs the PlayerConnectd and PlayerDisconected messages when they arrive.
 */
using System;
using UnityEngine;
[Serializable]
public partial class JSUseExample : MonoBehaviour
{
	public  void OnGUI()
	{
		if(GUI.Button(new Rect(10,70,200,70),"Connect"))
		{
			this.gameObject.SendMessage("ConnectToPlaySertivce");
		}
	}
	
	public  void PlayerConnectd()
	{
		Debug.Log("Player Connected Event received");
	}
	
	public  void PlayerDisconected()
	{
		Debug.Log("Player Disconected Event received");

	}
}
