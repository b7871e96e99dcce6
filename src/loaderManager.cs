/*
 * Startup script that caps the frame rate at 60, logs the system language, then loads the menu
 * scene.
 */
using System;
using UnityEngine;

[Serializable]
public class loaderManager : MonoBehaviour
{
	public virtual void Start()
	{
		Application.targetFrameRate = 60;
		Debug.Log("System Language: " + Application.systemLanguage);
		loadGame();
	}

	public virtual void loadGame()
	{
		Application.LoadLevel("menu");
	}
}
