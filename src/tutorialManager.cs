/*
 * Drives the first stage's on-screen tutorial: it picks one of five text languages from the system
 * language, shows a localized hint together with arrow, tap or direction objects, and clears them
 * again. Tutorial steps arrive as type strings through startTutorial, which tutorialTrigger
 * objects call by message. Some steps name a follow-up in newTutorial, which stopTutorial starts,
 * so tips chain: tapCrystal leads to map, map to down, chest to grabWeapon, grabWeapon to
 * grabComplete. Update ends the tips that need touch input on a tap or touchpad release, and ends
 * the map tip after a fixed time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorialManager : MonoBehaviour {

public GameObject leftArrow;
public GameObject rightArrow;
public GameObject downArrow;
public GameObject upArrow;
public GameObject mapArrow;
public GameObject direction1;
public GameObject direction2;
public GameObject direction3;
public GameObject direction4;
public GameObject direction5;
public GameObject direction6;
public GameObject backTrigger;
public GameObject tap;
public UnityEngine.UI.Text txt;

/// <summary>
/// Set by tips that wait for a tap; while true, Update ends the tip on the next mouse or touchpad
/// release.
/// </summary>
private bool touchBasedTutorial;
/// <summary>
/// Follow-up tip type that stopTutorial starts; an empty string ends the chain.
/// </summary>
private string newTutorial = "";
private bool tapped;
private float counter;
private bool showingMap;
private float mapCounter;
/// <summary>
/// Wait applied at the start of each startTutorial call; it stays set between calls until a step
/// changes it.
/// </summary>
private float delay;
/// <summary>
/// Language index: 0 is the default, then 1 to 4 for French, German, Spanish and Italian.
/// </summary>
private int langSet;

void Start () {
resetTutorial();
// Records this scene as level 1 in PlayerPrefs, as soon as the tutorial loads.
PlayerPrefs.SetString("lastLevelName", "Stage 1 - Dungeon");
PlayerPrefs.SetInt("currentLevel", 1);

// Any language not matched below leaves langSet at 0.
string curLang = (Application.systemLanguage).ToString();
if (curLang == "French")
langSet = 1;
if (curLang == "German")
langSet = 2;
if (curLang == "Spanish")
langSet = 3;
if (curLang == "Italian")
langSet = 4;
}

/// <summary>
/// Sends turnOff to the tap object and each arrow, stops the map timer and clears the hint text;
/// each new tip and each stop calls it first.
/// </summary>
public void resetTutorial() {
tap.SendMessage("turnOff");
leftArrow.SendMessage("turnOff");
rightArrow.SendMessage("turnOff");
downArrow.SendMessage("turnOff");
upArrow.SendMessage("turnOff");
mapArrow.SendMessage("turnOff");
showingMap = false;

txt.text = "";
}

void Update () {
// A time scale of zero freezes the intro timer and both ways of ending a tip.
if (Time.timeScale > 0) {
if (!tapped) {
counter += Time.deltaTime;
// If there is no click within 2.5 s, the start tip is shown; a click before then sets tapped and
// skips it.
if (counter >= 2.5f) {
tapped = true;
StartCoroutine(startTutorial("start"));
	}
	if (Input.GetMouseButtonDown(0))
	tapped = true;
}

if (touchBasedTutorial){
if (Input.GetMouseButtonUp(0)){
touchBasedTutorial = false;
stopTutorial();
}
if (Input.GetButtonUp("Touchpad")){
touchBasedTutorial = false;
stopTutorial();
}
}

// mapCounter adds up time while the map tip is showing; at 3.75 s the tip ends and its follow-up,
// down, begins.
if (showingMap){
mapCounter += Time.deltaTime;
if (mapCounter >= 3.75f) {
showingMap = false;
stopTutorial();
}
}
} //timescale

}//update

public IEnumerator startTutorial(string type) {
// Clearing newTutorial first means that only the types which set it again below chain onward.
newTutorial = "";
resetTutorial();
// For example, chest sets delay to 0.25, so the grabWeapon tip that stopTutorial starts next waits
// 0.25 s before showing, then sets delay back to 0.
if (delay > 0)
yield return new WaitForSeconds(delay);

// Each block below matches one type string; an unknown type just leaves the screen cleared.
if (type == "start") {
tap.SendMessage("turnOn");
touchBasedTutorial = true;
if (langSet == 0)
txt.text = "Tap to start game.";
if (langSet == 1)
txt.text = "Taper pour commencer.";
if (langSet == 2)
txt.text = "Tippe um das Spiel\nzu starten.";
if (langSet == 3)
txt.text = "Toca para Jugar.";
if (langSet == 4)
txt.text = "Tocca per cominciare\nla partita.";
}

if (type == "left") {
leftArrow.SendMessage("turnOn");
if (langSet == 0)
txt.text = "Swipe left to turn.";
if (langSet == 1)
txt.text = "Glisser vers la\ngauche pour tourner.";
if (langSet == 2)
txt.text = "Wische nach links\num zu drehen.";
if (langSet == 3)
txt.text = "Desplaza a la\nizquierda para doblar.";
if (langSet == 4)
txt.text = "Swipe a sinistra\nper svoltare.";
}

if (type == "right"){
rightArrow.SendMessage("turnOn");
if (langSet == 0)
txt.text = "Swipe right to turn.";
if (langSet == 1)
txt.text = "Glisser vers la\ndroite pour tourner.";
if (langSet == 2)
txt.text = "Wische nach rechts\num zu drehen.";
if (langSet == 3)
txt.text = "Desplaza a la\nderecha para doblar.";
if (langSet == 4)
txt.text = "Swipe a destra\nper svoltare.";
}

// Swipe hints such as down, back, trap and grabComplete only act when the saved dpadOption is 0;
// otherwise the tip stays blank.
if ((type == "down") && (PlayerPrefs.GetInt("dpadOption") == 0)){
downArrow.SendMessage("turnOn");
if (langSet == 0)
txt.text = "Swipe down to turn around.";
if (langSet == 1)
txt.text = "Glisser vers le bas\npour faire demi-tour.";
if (langSet == 2)
txt.text = "Wische nach unten\num umzudrehen.";
if (langSet == 3)
txt.text = "Desplaza hacia abajo\npara dar la vuelta.";
if (langSet == 4)
txt.text = "Swipe in giù per\ngirarti completamente.";
}

if ((type == "back") && (PlayerPrefs.GetInt("dpadOption") == 0)){
downArrow.SendMessage("turnOn");
if (langSet == 0)
txt.text = "Swipe down to turn around.";
if (langSet == 1)
txt.text = "Glisser vers le bas\npour faire demi-tour.";
if (langSet == 2)
txt.text = "Wische nach unten\num umzudrehen.";
if (langSet == 3)
txt.text = "Desplace hace abajo\npara voltear.";
if (langSet == 4)
txt.text = "Swipe in giù per\ngirarti completamente.";
}

// Picking up the crystal also switches the direction markers from direction4 to direction1.
if (type == "tapCrystal"){
tap.SendMessage("turnOn");
touchBasedTutorial = true;
direction1.SetActive(true);
direction4.SetActive(false);
newTutorial = "map";
if (langSet == 0)
txt.text = "Tap to pick up crystal.";
if (langSet == 1)
txt.text = "Taper pour prendre\nle cristal.";
if (langSet == 2)
txt.text = "Tippe um den\nKristall aufzuheben.";
if (langSet == 3)
txt.text = "Toca para recoger cristal.";
if (langSet == 4)
txt.text = "Tocca per raccogliere\ni cristalli.";
}

if (type == "map"){
// The map tip is the only one that also ends on a timer, through showingMap in Update.
showingMap = true;
mapArrow.SendMessage("turnOn");
touchBasedTutorial = true;
newTutorial = "down";
if (langSet == 0)
txt.text = "Find all of the crystals\nto reveal the exit!";
if (langSet == 1)
txt.text = "Trouver tous les cristaux\npour découvrir la sortie!";
if (langSet == 2)
txt.text = "Finde alle Kristalle um\nden Ausgang zu entdecken!";
if (langSet == 3)
txt.text = "Encuentra todo los cristales\npara revelar la salida.";
if (langSet == 4)
txt.text = "Trova tutti i cristalli\nper rivelare l'uscita!";
}

if (type == "chest"){
tap.SendMessage("turnOn");
touchBasedTutorial = true;
newTutorial = "grabWeapon";
if (langSet == 0)
txt.text = "Tap to open chest.";
if (langSet == 1)
txt.text = "Tap to open chest.";
if (langSet == 2)
txt.text = "Tap to open chest.";
if (langSet == 3)
txt.text = "Tap to open chest.";
if (langSet == 4)
txt.text = "Tap to open chest.";
delay = 0.25f;
direction2.SetActive(true);
direction3.SetActive(false);
}

if (type == "grabWeapon"){
tap.SendMessage("turnOn");
touchBasedTutorial = true;
newTutorial = "grabComplete";
if (langSet == 0)
txt.text = "Tap to grab weapon.";
if (langSet == 1)
txt.text = "Taper pour prendre l'arme.";
if (langSet == 2)
txt.text = "Tippe um die\nWaffe aufzuheben.";
if (langSet == 3)
txt.text = "Toca para coger el arma.";
if (langSet == 4)
txt.text = "Tocca per raccogliere\nun'arma.";
delay = 0;
direction2.SetActive(true);
direction3.SetActive(false);
}

// Turning on backTrigger lets a later trigger in the level show the turn-around hint.
if ((type == "grabComplete") && (PlayerPrefs.GetInt("dpadOption") == 0)){
backTrigger.SetActive(true);
}

if (type == "enemy"){
tap.SendMessage("turnOn");
touchBasedTutorial = true;
if (langSet == 0)
txt.text = "Enemy ahead!\nTap to use weapon!";
if (langSet == 1)
txt.text = "Ennemi droit devant!\nTaper pour utiliser l'arme.";
if (langSet == 2)
txt.text = "Gegner voraus! Tippe um\ndeine Waffe zu verwenden.";
if (langSet == 3)
txt.text = "Enemigo delante!\nToca para usar tu arma.";
if (langSet == 4)
txt.text = "Nemici in vista!\nTocca per usare l'arma.";
}

if ((type == "trap") && (PlayerPrefs.GetInt("dpadOption") == 0)){
upArrow.SendMessage("turnOn");
if (langSet == 0)
txt.text = "Trap ahead!\nSwipe up to jump!";
if (langSet == 1)
txt.text = "Piège droit devant. Glisser\nvers le haut pour sauter!";
if (langSet == 2)
txt.text = "Falle voraus! Wische\nnach oben um zu springen!";
if (langSet == 3)
txt.text = "Trampa delante. ¡Desliza\nhacia arriba para saltar!";
if (langSet == 4)
txt.text = "Trappola in vista!\nSwipe in su per saltare.";
}

// This type only swaps direction markers and shows no text.
if (type == "lastChest"){
direction5.SetActive(true);
direction6.SetActive(false);
}

if (type == "exit"){
tap.SendMessage("turnOn");
if (langSet == 0)
txt.text = "Tap to exit level.";
if (langSet == 1)
txt.text = "Taper pour sortir\ndu niveau.";
if (langSet == 2)
txt.text = "Tippe um das Level\nzu verlassen.";
if (langSet == 3)
txt.text = "Toca para salir del nivel.";
if (langSet == 4)
txt.text = "Tocca per uscire dal livello.";
}
} //start tut

/// <summary>
/// Clears the current tip and, if it named a follow-up, starts that tip as a new coroutine.
/// </summary>
public void stopTutorial() {
resetTutorial();
if (newTutorial != "")
StartCoroutine(startTutorial(newTutorial));
} //end tut

} //class
