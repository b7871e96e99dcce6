using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options screen: rows 1-4 flip musicOption, soundsOption, dpadOption and headbobOption between 0
/// and 1 (0 is music on, sounds on, swipe controls, head-bob on); row 6 is back to the menu.
/// </summary>
[Serializable]
public class optionsManager : MonoBehaviour
{
	public Image fader;

	/// <summary>
	/// Called by the screen's buttons and by TVOSOptions with its 1-based row.
	/// </summary>
	public virtual void tvosSelect(int row)
	{
		string[] options = new string[] {"musicOption", "soundsOption", "dpadOption", "headbobOption"};
		if (row >= 1 && row <= options.Length)
		{
			string key = options[row - 1];
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) == 0 ? 1 : 0);
		}
		if (row == 1)
		{
			// The music volume follows the new setting at once.
			GameObject music = GameObject.Find("musicManager");
			if (music)
			{
				music.SendMessage("updateMusic");
			}
		}
		if (row == 6)
		{
			StartCoroutine_Auto(doBack());
		}

		// One second matches the fader's full fade-out before the scene switches.
		IEnumerator doBack()
		{
			this.fader.gameObject.SendMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(1f);
			Application.LoadLevel("menu");
		}
	}
}
