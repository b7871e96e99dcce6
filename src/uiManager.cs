/*
 * Keeps the HUD in step with the player's run: coin, key and experience totals loaded from
 * PlayerPrefs, the held weapon and two extra weapon slots, hearts, the stage title and a crystal
 * counter. Other objects call its public methods, many of which are coroutines that wait one frame
 * before changing a total and redrawing its label. Coins, keys and health also add experience, and
 * reaching the crystal total opens the maze exit. Keys are written to PlayerPrefs at once, while
 * experience and coins are stored only by saveContent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class uiManager : MonoBehaviour {
	public Image weaponIcon;
	public Text weaponQuantity;
	public Image coinIcon;
	public Text coinQuantity;
	public Image keyIcon;
	public Text keyQuantity;
	public Color[] quantityColor;
	public Sprite[] weaponIcons;
	public Text xpQuantity;
	public Text levelUI;
	public Image[] hearts;
	public Sprite fullHeart;
	public Sprite emptyHeart;
	public slot[] weaponSlots;
	public Text crystalText;
	public bool debugKeys;
	/// <summary>
	/// -1 means no weapon yet; only the value 2 turns on colour cycling in Update, and clearing the
	/// weapon leaves this value unchanged.
	/// </summary>
	int curWeapon = -1;
	/// <summary>
	/// Index into quantityColor for the colour being blended toward; goTime is the 0-to-1 progress
	/// of that blend.
	/// </summary>
	int curColor;
	float goTime;
	bool fadeLevel;
	float levelCounter;
	int coinAmount;
	int keyAmount;
	/// <summary>
	/// totalCrystals is raised by addTotalCrystal and crystalCount by the gotCrystal methods; the
	/// exit opens once the count reaches the total.
	/// </summary>
	int totalCrystals;
	int crystalCount;
	bool showingHammer;
	int totalExp;
	
	public virtual IEnumerator Start (){
		// Missing keys read as 0, so a first run starts with empty totals; the zero-amount calls
		// below only redraw labels, and debugKeys adds 10 keys that addKeys saves.
		totalExp = PlayerPrefs.GetInt("experience");
		keyAmount = PlayerPrefs.GetInt("keys");
		coinAmount = PlayerPrefs.GetInt("coins");
		StartCoroutine(addCoins(0));
		StartCoroutine(addKeys(0));
		StartCoroutine(addExperience(0));
		if (debugKeys){
			StartCoroutine(addKeys(10));
		}
		showSlots();
		// After a short wait the labels are redrawn ten more times with zero amounts, which
		// changes no totals.
		yield return new WaitForSeconds(.1f);
		for (int i = 0; i < 10; i++){
			StartCoroutine(addCoins(0));
			StartCoroutine(addKeys(0));
			StartCoroutine(addExperience(0));
		}
	}
	
	public virtual void  Update (){
		// Weapon type 2 makes its count cycle through quantityColor: goTime grows by 8 per second,
		// so each colour lasts about 1/8 s (roughly 8 frames at 60 fps) before the index advances
		// and wraps to 0.
		if (curWeapon == 2){
			goTime += Time.deltaTime * 8;
			weaponQuantity.color = Vector4.Lerp(weaponQuantity.color, quantityColor[curColor], goTime);
			if (goTime >= 1){
				goTime = 0;
				curColor++;
				if (curColor >= quantityColor.Length){
					curColor = 0;
				}
			}
		}else{
			// Every other weapon shows its count in quantityColor[0], so that array needs at least
			// one entry.
			weaponQuantity.color = quantityColor[0];
		}
		if (fadeLevel){
			levelCounter += Time.deltaTime;
			// The title stays fully visible for 2 s, then loses 1 alpha per second, so it is gone
			// and its text cleared about 3 s after showLevel.
			if (levelCounter > 2){
				Color levelColor = levelUI.color;
				levelColor.a -= Time.deltaTime;
				levelUI.color = levelColor;
				if (levelUI.color.a <= 0){
					fadeLevel = false;
					levelUI.text = string.Empty;
				}
			}
		}
	}
	
	public virtual void  updateWeapon ( int type ,   int quantity  ){
		// Type -1 clears the weapon display and brings back any unlocked slots; any other type
		// indexes weaponIcons.
		if (type == -1){
			showingHammer = false;
            weaponIcon.sprite = null;
            weaponIcon.color = Color.clear;
			weaponQuantity.text = string.Empty;
			showSlots();
		}else{
			curWeapon = type;
			weaponIcon.sprite = weaponIcons[type];
			weaponIcon.gameObject.SendMessage("doBounce", SendMessageOptions.DontRequireReceiver);
			// A positive quantity shows the count; zero or less is the hammer, which shows a
			// phrase in the system language (English otherwise) and hides the extra slots.
			if (quantity > 0){
				weaponQuantity.text = quantity.ToString();
				showSlots();
			}else{
				weaponQuantity.text = "HAMMER TIME";
				string getLocalLanguage = Application.systemLanguage.ToString();
                if (getLocalLanguage == "French"){
					weaponQuantity.text  = "TEMPS DE MARTEAU";
				}
				if (getLocalLanguage == "German"){
					weaponQuantity.text  = "HAMMERZEIT";
				}
				if (getLocalLanguage == "Spanish"){
					weaponQuantity.text  = "HORA DEL MARTILLO";
				}
				if (getLocalLanguage == "Italian"){
					weaponQuantity.text  = "TEMPO DI MARTELLO";
				}
				hideSlots();
			}
			weaponIcon.color = quantityColor[0];
		}
	}
	
	public virtual void  updateSlots ( int slotNum ,   int type  ){
		// slotNum indexes weaponSlots; a negative type empties and deactivates that slot, and any
		// other type shows it with that weapon's icon at full alpha.
		if (type >= 0){
			weaponSlots[slotNum].slotRect.gameObject.SetActive(true);
			weaponSlots[slotNum].slotIcon.sprite = weaponIcons[type];
			Color iconColor = weaponSlots[slotNum].slotIcon.color;
			iconColor.a = 1;
			weaponSlots[slotNum].slotIcon.color = iconColor;
		}else{
			Color iconColor = weaponSlots[slotNum].slotIcon.color;
			iconColor.a = 0;
			weaponSlots[slotNum].slotIcon.color = iconColor;
			weaponSlots[slotNum].slotIcon.sprite = null;
            weaponSlots[slotNum].slotRect.gameObject.SetActive(false);
		}
	}
	
	public virtual void  showSlots (){
		// A missing or non-positive traveler1 or traveler2 entry hides slot 0 or 1. A positive
		// value re-enables the images that hideSlots turned off, but does not reactivate a slot
		// GameObject that updateSlots deactivated.
		int hasTraveler1 = PlayerPrefs.GetInt("traveler1");
		int hasTraveler2 = PlayerPrefs.GetInt("traveler2");
		if (hasTraveler1 <= 0){
			weaponSlots[0].slotRect.gameObject.SetActive(false);
		}
		if (hasTraveler2 <= 0){
			weaponSlots[1].slotRect.gameObject.SetActive(false);
		}
		if (hasTraveler1 > 0){
			weaponSlots[0].active = true;
			weaponSlots[0].slotRect.GetComponent<Image>().enabled = true;
			weaponSlots[0].slotIcon.enabled = true;
		}if (hasTraveler2 > 0){
			weaponSlots[1].active = true;
			weaponSlots[1].slotRect.GetComponent<Image>().enabled = true;
			weaponSlots[1].slotIcon.enabled = true;
		}
	}
	
	public virtual void  hideSlots (){
		// Only the images are turned off; the slot objects and their active flags stay as they
		// are.
		weaponSlots[0].slotRect.GetComponent<Image>().enabled = false;
		weaponSlots[0].slotIcon.enabled = false;
		weaponSlots[1].slotRect.GetComponent<Image>().enabled = false;
		weaponSlots[1].slotIcon.enabled = false;
	}
	
	/// <summary>
	/// Every biome name mazeManager.showLevel sends has its four translations here; a type not
	/// listed leaves levelName null, which throws on French, German, Spanish or Italian systems.
	/// English systems only use type.
	/// </summary>
	public virtual void  showLevel ( string type  ){
		string[] levelName = null;
		if (type == "Dungeon"){
			levelName = new string[] {"Donjon", "Kerker", "Mazmorra", "Segrete"};
		}
		if (type == "Temple"){
			levelName = new string[] {"Temple", "Tempel", "Templo", "Tempio"};
		}
		if (type == "Hedge Maze"){
			levelName = new string[] {"Labyrinthe", "Labyrinth", "Laberinto", "Labirinto"};
		}
		if (type == "Corridor Z"){
			levelName = new string[] {"Corridor", "Korridor", "Pasillo", "Corridoio"};
		}
		if (type == "Catacombs"){
			levelName = new string[] {"Catacombes", "Katakomben", "Catacumbas", "Catacombe"};
		}
		if (type == "Cellar"){
			levelName = new string[] {"Cave", "Keller", "Bodega", "Cantina"};
		}
		if (type == "Caves"){
			levelName = new string[] {"La Grotte", "Höhlen", "Cuevas", "Grotte"};
		}
		if (type == "Ruins"){
			levelName = new string[] {"Ruines", "Ruinen", "Restos", "Rovine"};
		}
		if (type == "Jungle"){
			levelName = new string[] {"Jungle", "Jungle", "Jungle", "Jungle"};
		}
		if (type == "Tundra"){
			levelName = new string[] {"Toundra", "Tundra", "Tundra", "Tundra"};
		}
		// The stored level is advanced before display: a stored 0 shows "Stage 1 - Dungeon"
		// outside the four translated languages and saves 1, so the next call shows stage 2, and
		// the shown title is kept as lastLevelName.
		int currentLevel = PlayerPrefs.GetInt("currentLevel");
		currentLevel++;
		string tempString = null;
		tempString = "Stage " + currentLevel + " - " + type;
		string getLocalLanguage = Application.systemLanguage.ToString();
		if (getLocalLanguage == "French"){
			tempString = "Stage " + currentLevel + " - " + levelName[0];
		}
		if (getLocalLanguage == "German"){
			tempString = "Level " + currentLevel + " - " + levelName[1];
		}
		if (getLocalLanguage == "Spanish"){
			tempString = "Nivel " + currentLevel + " - " + levelName[2];
		}
		if (getLocalLanguage == "Italian"){
			tempString = "Stage " + currentLevel + " - " + levelName[3];
		}
		levelUI.text = tempString;
		levelUI.color = Color.white;
		levelCounter = 0;
		fadeLevel = true;
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetString("lastLevelName", tempString);
	}
	
	public virtual IEnumerator addItem ( string type  ){
		// Waits a frame, then gives one unit; an unrecognised type changes nothing.
		yield return null;
		if (type == "coin"){
			StartCoroutine(addCoins(1));
		}
		if (type == "key"){
			StartCoroutine(addKeys(1));
		}
		if (type == "experience"){
			StartCoroutine(addExperience(1));
		}
		if (type == "health"){
			StartCoroutine(addHealth(1));
		}
	}
	
	public virtual IEnumerator addExperience ( int amount  ){
		yield return null;
		totalExp += amount;
		StartCoroutine(updateExpUI());
	}
	
	public virtual IEnumerator updateExpUI (){
		yield return null;
		xpQuantity.text = totalExp.ToString();
	}
	
	public virtual IEnumerator addCoins ( int amount  ){
		yield return null;
		coinIcon.gameObject.SendMessage("doBounce", SendMessageOptions.DontRequireReceiver);
		// Each coin gained also adds 1 experience; a zero amount only bounces the icon and
		// redraws, and a total at or below zero shows "0".
		coinAmount += amount;
		if (coinAmount > 0)
        {
			coinQuantity.text = coinAmount.ToString();
        }
		else
        {
			coinQuantity.text = "0";
        }
		if (amount > 0){
			totalExp += amount;
			StartCoroutine(updateExpUI());
		}
	}
	
	public virtual int getTotalCoins (){
		return coinAmount;
	}
	
	public virtual IEnumerator addKeys ( int amount  ){
		yield return null;
		keyIcon.gameObject.SendMessage("doBounce", SendMessageOptions.DontRequireReceiver);
		// The total is reloaded from PlayerPrefs rather than taken from the field, then saved
		// back, so any change to the stored value between calls is included; each key gained is
		// worth 5 experience.
		keyAmount = PlayerPrefs.GetInt("keys");
		keyAmount += amount;
		if (keyAmount > 0)
        {
			keyQuantity.text = keyAmount.ToString();
        }
		else
        {
			keyQuantity.text = "0";
        }
		if (amount > 0){
			totalExp += (amount * 5);
		}
		PlayerPrefs.SetInt("keys", keyAmount);
		StartCoroutine(updateExpUI());
	}
	
	public virtual IEnumerator addHealth ( int amount  ){
		yield return null;
		// Expects an active object named "Player"; whichever control scheme it keeps takes the health.
		GameObject.Find("Player").SendMessage("addHealth", amount);
		// Each health point gained is worth 5 experience, the same as a key.
		if (amount > 0){
			totalExp += (amount * 5);
		}
		StartCoroutine(updateExpUI());
	}
	
	public virtual void  healthTotal ( int amount  ){
		// Shows the first amount hearts; amount must not exceed hearts.Length.
		for (int i = 0; i < amount; i++){
			hearts[i].enabled = true;
		}
	}
	
	public virtual void  updateHealth ( int amount  ){
		Debug.Log("update health happened: " + amount);
        // With 5 hearts and amount 2, hearts 0 and 1 get fullHeart and hearts 2 to 4 get
        // emptyHeart.
        for (int i = 0; i < hearts.Length; i++){
            if (i < amount){
				hearts[i].sprite = fullHeart;
            }else{
            	hearts[i].sprite = emptyHeart;
            }
        }
	}
	
	public virtual void  addTotalCrystal (){
		totalCrystals += 1;
	}
	
	public virtual void  gotCrystal (){
		crystalCount++;
		StartCoroutine(showCrystalCount());
		// When the count reaches the total, showExit goes to mazeManager and its children, and
		// outside the tutorial scene the findallcrystals achievement is submitted.
		if (crystalCount >= totalCrystals){
			GameObject exitObj = GameObject.Find("mazeManager");
			if (exitObj){
				exitObj.BroadcastMessage("showExit", SendMessageOptions.DontRequireReceiver);
			}
			if (Application.loadedLevelName != "tutorial"){
				GameObject lead = GameObject.Find("AndroidLeaderboard");
				if (lead){
                    lead.SendMessage("submitAchievement", "findallcrystals");
                }
			}
		}
	}
	
	/// <summary>
	/// Uses the same count and exit check as gotCrystal, without the on-screen count or the
	/// achievement.
	/// </summary>
	public virtual void  gotCrystalnoUI (){
		crystalCount++;
		if (crystalCount >= totalCrystals){
			GameObject exitObj = GameObject.Find("mazeManager");
			if (exitObj){
				exitObj.BroadcastMessage("showExit", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void  checkTotalCrystals (){
		// When no crystals have been registered, the exit opens at once.
		if (totalCrystals == 0){
			GameObject exitObj = GameObject.Find("mazeManager");
			if (exitObj){
				exitObj.BroadcastMessage("showExit", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual IEnumerator showCrystalCount (){
		if (crystalText){
			string tempText = null;
			tempText  = " crystals found";
			string getLocalLanguage = Application.systemLanguage.ToString();
            if (getLocalLanguage == "French"){
				tempText  = " cristal trouvé";
			}
			if (getLocalLanguage == "German"){
				tempText  = " kristalle gefunden";
			}
			if (getLocalLanguage == "Spanish"){
				tempText  = " cristales encontrados";
			}
			if (getLocalLanguage == "Italian"){
				tempText  = " cristalli trovati";
			}
			// Shows, for example, "3/5 crystals found" for 1.5 s; nothing happens when no
			// crystalText is assigned.
			crystalText.text = crystalCount + "/" + totalCrystals + tempText;
			crystalText.enabled = true;
			yield return new WaitForSeconds(1.5f);
			crystalText.enabled = false;
		}
	}
	
	public virtual void  saveContent (){
		// Writes the in-memory totals to PlayerPrefs; nothing else in this class stores experience
		// or coins.
		Debug.Log("Save Content Called");
		PlayerPrefs.SetInt("experience", totalExp);
		PlayerPrefs.SetInt("keys", keyAmount);
		PlayerPrefs.SetInt("coins", coinAmount);
	}
}
