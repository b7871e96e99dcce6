/*
 * On start, reads the device's system language and, for French, German, Spanish or Italian,
 * replaces the text of the UI Text component on the same object with a credits block in that
 * language. Any other language leaves the text as set in the scene.
 */
using UnityEngine;

[System.Serializable]
public class localizeCredits : MonoBehaviour {

	public void Start () {
		// Converting the SystemLanguage enum to a string yields its member name, such as "French",
		// which is what the checks below compare against.
		var langStr = System.Convert.ToString(Application.systemLanguage);
		if(langStr == "French"){
			//The French translation of the Credits
			GetComponent<UnityEngine.UI.Text>().text = "- Game Design -\nDana Whitfield\nMarcus Ellery\n\n- Artistes -\nOwen Caldera\nDana Whitfield\nLiam Thorne\n\n- Code -\nMarcus Ellery\n\n- Musique -\nNoah Brandt\n\nSpecial Thanks!\nOur Testers and Families";
		}
		if(langStr == "German"){
			//The German translation of the Credits
			GetComponent<UnityEngine.UI.Text>().text = "- Game Design -\nDana Whitfield\nMarcus Ellery\n\n- Künstler -\nOwen Caldera\nDana Whitfield\nLiam Thorne\n\n- Code -\nMarcus Ellery\n\n- Musik -\nNoah Brandt\n\nSpecial Thanks!\nOur Testers and Families";
		}
		if(langStr == "Spanish"){
			//The Spanish translation of the Credits
			GetComponent<UnityEngine.UI.Text>().text = "- Deseño de Juego -\nDana Whitfield\nMarcus Ellery\n\n- Artistas -\nOwen Caldera\nDana Whitfield\nLiam Thorne\n\n- Código -\nMarcus Ellery\n\n- Música -\nNoah Brandt\n\nSpecial Thanks!\nOur Testers and Families";
		}
		if(langStr == "Italian"){
			//The Italian translation of the Credits
			GetComponent<UnityEngine.UI.Text>().text = "- Game Design -\nDana Whitfield\nMarcus Ellery\n\n- Artisti -\nOwen Caldera\nDana Whitfield\nLiam Thorne\n\n- Codice -\nMarcus Ellery\n\n- Musica -\nNoah Brandt\n\nSpecial Thanks!\nOur Testers and Families";
		}
	}
}
