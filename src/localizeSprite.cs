/*
 * On start, every entry whose language string equals the system language name replaces the Image's
 * sprite, so a later matching entry wins.
 */
using UnityEngine;

[System.Serializable]
public class localizedSprite {
	public string language;
	public Sprite sprite;
}

[System.Serializable]
public class localizeSprite : MonoBehaviour {

	public localizedSprite[] languageSprite;

	public void Start () {
		var langStr = System.Convert.ToString(Application.systemLanguage);
		for(var i = 0; i < languageSprite.Length; i++){
			if(languageSprite[i].language == langStr){
				GetComponent<UnityEngine.UI.Image>().sprite = languageSprite[i].sprite;
			}
		}
	}
}
