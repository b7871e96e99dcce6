/*
 * Runs the post-level results screen. Start restores the saved level and leftover experience and
 * launches the addExperience coroutine. That coroutine converts each PlayerPrefs counter into
 * experience and moves the bar target one category at a time. Update eases the bar width, colour
 * and counters toward those targets and triggers levelUp each time the bar overflows 582 pixels.
 * When the sequence ends, the flow goes to an ad, the score-posting panel or straight to the next
 * scene through doLoad, depending on the game-over flag, the menu request and whether a level-up
 * happened.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class experienceManager : MonoBehaviour
{
	/// <summary>
	/// Y position that the category labels are stacked below: the nth shown label goes to 210 -
	/// 60n, so the first is at 150, the next at 90, and so on.
	/// </summary>
	private int textStartPos = 210;

	// Use this for initialization
	public virtual void  Start (){
		
		// Get leaderboard
		androidLeaderboard = GameObject.Find("AndroidLeaderboard");
		
		// get local language
		getLocalLanguage = Application.systemLanguage + "";
		
		// set default text
		languageText = new string[]{
			" complete",
			 "Died in",
			"Crystals",
			"Rescues",
			"Enemies",
			"Boss",
			"Time Bonus",
			"Quest Bonus",
			"Leveled up to ",
			"Score: "
		};
		
		// French text
		if (getLocalLanguage == "French")
		{
			// Every localized array keeps the same ten slots: 0 completion suffix, 1 death prefix,
			// 2 to 7 the category labels used by Update, 8 level-up prefix, 9 score prefix.
			languageText = new string[]{
				" Achevé",
				 "Mort en",
				"Cristaux",
				"Sauvés",
				"Ennemies",
				"Boss",
				"Temps en plus",
				"Bonus de Quête",
				"Leveled jusqu'à ",
				"Score: "
			};
		}
		
		// German text
		if (getLocalLanguage == "German")
		{
			languageText = new string[]{
				" komplett",
				 "Starb in",
				"Kristall",
				"Rettungen",
				"Gegner",
				"Boss",
				"Zeit Bonus",
				"Quest Bonus",
				"Leveled bis ",
				"Score: "
			};
		}
		
		// Spanish text
		if (getLocalLanguage == "Spanish")
		{
			languageText = new string[]{
				" completar",
				 "Murio en",
				"Cristales",
				"Rescates",
				"Enemigos",
				"Boss",
				"Tiempo Extra",
				"Bono Búsqueda",
				"Leveled up to ",
				"Puntuación: "
			};
		}
		
		// Italian text
		if (getLocalLanguage == "Italian") {
			languageText = new string[] {
				" completare",
				"Morto nel",
				"Cristalli",
				"Salvataggi",
				"Nemici",
				"Boss",
				"Tempo Bonus",
				"Quest Bonus",
				"Nivelado hasta ",
				"Punteggio: "
			};
		}
		
		// set timescale
		Time.timeScale = 1;
		
		// get refs
		audioSrc = GetComponent<AudioSource>();
		
		// check for gameover
		isGameOver = PlayerPrefs.GetInt("isGameOver");
		
		// fade game in
		fader.SendMessage("doFadeIn");
		
		// The stored level is zero-based, so stored level 0 shows as "Lvl 1" with "Lvl 2" as the
		// target.
		playerLevel = PlayerPrefs.GetInt("playerLevel");
		currentLevel.text = "Lvl " + (playerLevel + 1);
		targetLevel.text = "Lvl " + (playerLevel + 2);
		
		// get the leftover xp from last level
		leftoverExp = PlayerPrefs.GetInt("leftoverXp");
		
		// The bar width is experience times the current scale, so saved leftover experience is
		// converted back to pixels here.
		xpScale = getExpScale();
		oldBarPos = ((leftoverExp) * xpScale);
		newBarPos = oldBarPos;
		
		oldColor = colors[0];
		newColor = oldColor;
		
		// The coroutine runs alongside Update, which animates whatever targets it sets.
		StartCoroutine(addExperience());
		
		// Zero means the level was finished; any other value means the player died, which also
		// shows the game-over text and the sirHammerBomb object.
		if(isGameOver == 0) {
			levelComplete.text = PlayerPrefs.GetString("lastLevelName") + languageText[0];
		} else {
			levelComplete.text = languageText[1] + " " + PlayerPrefs.GetString("lastLevelName");
			
			gameOverText.enabled = true;
			
			sirHammerBomb.SetActive(true);
		}
		
	}
	
	private int playerLevel;
	
	// order of colors:
	// underXp, balanceXp, academicXp, excitementXp, bonusXp, questXp
	public Color[] colors;
	/// <summary>
	/// Shared 0-to-1 interpolation factor for the bar width, bar colour and counters. Each
	/// experience step resets it to 0, and Mathf.Lerp clamps it, so each step animates over about
	/// one second.
	/// </summary>
	private float goTime = 0;
	
	/// <summary>
	/// Bar widths in pixels; 582 is a full bar.
	/// </summary>
	private float oldBarPos;
	private float newBarPos;
	
	private float currentXp;
	
	public RectTransform gradientBar;
	public Image gradientImage;
	
	public Text currentLevel;
	public Text targetLevel;
	
	//------------------------------------------------------
	// LEVEL ORDER
	//------------------------------------------------------
	
	public textClass[] xpText; 
	/*
		crystals
		family saved
		enemies
		timeBonus
		quest complete
	*/
	
	public Text leveledUp;
	public Text levelComplete;
	
	public GameObject fader;
	public AudioClip levelUpSound;
	
	// level up chest
	public experienceChest chest;
	
	public Text xpTotal;
	public Text gameOverText;
	
	// hammer bomb image
	public GameObject sirHammerBomb;
	
	public Text scoreText;
	
	public bool debug;
	
	private AudioSource audioSrc;
	
	private string[] languageText;
	
	private string getLocalLanguage;
	
	//------------------------------------------------------
	// GET EXPERIENCE
	//------------------------------------------------------
	
	
	private float xpScale;
	
	/// <summary>
	/// Start and end colours of the current colour fade, taken from the colors array by each
	/// experience step.
	/// </summary>
	private Color oldColor;
	
	private Color newColor;
	
	private float leftoverExp;
	
	// update function
	public virtual void  Update (){
		// Escape only requests the menu once; after that, setMenu skips the remaining waits in
		// addExperience.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if(setMenu == false) {
				doMenu();
			}
		}
		
		goTime += Time.deltaTime*1;
		var smoothBar = Mathf.Lerp(oldBarPos, newBarPos, goTime);
		var smoothColor = Vector4.Lerp(oldColor, newColor, goTime);
		
		var barSize = gradientBar.sizeDelta;
		barSize.x = smoothBar;
		gradientBar.sizeDelta = barSize;
		gradientImage.color = smoothColor;
		
		// Once the one-second ease is done, the looping step sound is stopped.
		if(goTime >= 1) {
			audioSrc.Stop();
		}
		// Overflow example at level 0 (scale 38.8): gaining 20 xp sets the target to 776 pixels.
		// When the bar reaches 582, the target drops to 194 and the bar restarts from 0, and
		// levelUp then rescales that remainder for the new level.
		if(gradientBar.sizeDelta.x >= 582) {
			// level up
			oldBarPos = 0;
			newBarPos -= 582;
			goTime = 0;
			levelUp();
		}
		
		// CRYSTALS
		float moveX;
		int moveText;
		
		if(followCrystal) {
			float curPos;
			// Subtracting 291 (half the bar) centres the label on the bar's growing edge, and the
			// clamp keeps it inside the panel.
			moveX = gradientBar.sizeDelta.x - 291;
			curPos = Mathf.Clamp(moveX, -250, 250);
			var textPos = xpText[0].rect.localPosition;
			textPos.x = curPos;
			xpText[0].rect.localPosition = textPos;
			// The counter climbs from 0 to this category's experience in step with the bar.
			moveText = Mathf.FloorToInt(Mathf.Lerp(0,crystalTotal, goTime));
			totalCrystal = moveText;
			xpText[0].text.text = languageText[2];
		}
		
		if(followFamily) {
			float curPos2;
			moveX = gradientBar.sizeDelta.x - 291;
			curPos2 = Mathf.Clamp(moveX, -230, 230);
			var textPos = xpText[1].rect.localPosition;
			textPos.x = curPos2;
			xpText[1].rect.localPosition = textPos;
			moveText = Mathf.FloorToInt(Mathf.Lerp(0,familyTotal, goTime));
			totalFamily = moveText;
			xpText[1].text.text = languageText[3];
		}
		
		if(followEnemy) {
			float curPos3;
			moveX = gradientBar.sizeDelta.x - 291;
			curPos3 = Mathf.Clamp(moveX, -250, 250);
			var textPos = xpText[2].rect.localPosition;
			textPos.x = curPos3;
			xpText[2].rect.localPosition = textPos;
			moveText = Mathf.FloorToInt(Mathf.Lerp(0,enemyTotal, goTime));
			totalEnemy = moveText;
			
			// When a boss was defeated, the enemy row is relabelled as the boss bonus, matching
			// the flat 50 from getEnemyExp.
			if(PlayerPrefs.GetInt("defeatedBoss") == 0) {
				xpText[2].text.text = languageText[4];
			} else {
				xpText[2].text.text = languageText[5];
			}
		}
		
		if(followTime) {
			float curPos4;
			moveX = gradientBar.sizeDelta.x - 291;
			curPos4 = Mathf.Clamp(moveX, -250, 250);
			var textPos = xpText[3].rect.localPosition;
			textPos.x = curPos4;
			xpText[3].rect.localPosition = textPos;
			moveText = Mathf.FloorToInt(Mathf.Lerp(0,timeTotal, goTime));
			totalTime = moveText;
			xpText[3].text.text = languageText[6];
		}
		
		if(followQuest) {
			float curPos5;
			moveX = gradientBar.sizeDelta.x - 291;
			curPos5 = Mathf.Clamp(moveX, -230, 230);
			var textPos = xpText[4].rect.localPosition;
			textPos.x = curPos5;
			xpText[4].rect.localPosition = textPos;
			moveText = Mathf.FloorToInt(Mathf.Lerp(0,questTotal, goTime));
			totalQuest = moveText;
			xpText[4].text.text = languageText[7];
		}
		
		// setup todal experience
		var getTotalXp = totalCrystal + totalFamily + totalEnemy + totalTime + totalQuest;
		
		// The running total is shown only once some category has started counting.
		if(getTotalXp > 0) {
			xpTotal.text = "" + getTotalXp + " xp";
		}
		
	}
	
	/// <summary>
	/// The scale is pixels per experience point, so a level needs 582 / scale = (level + 1) * 20 +
	/// 100 xp. For example, level 1 gives 582 / 140 ≈ 4.16 pixels per xp, so 140 xp fills the bar.
	/// </summary>
	public virtual float getExpScale (){
		playerLevel = PlayerPrefs.GetInt("playerLevel");
		
		Debug.Log("Player Level: " + playerLevel);
		
		var thisPlayerLevel = playerLevel * 1.0f;
		
		var getXpScale = 582 / ((thisPlayerLevel + 1) * 20 + 100);
		
		Debug.Log("XP Scale: " + getXpScale);
		
		// always display full xpbar for first level;
		if(playerLevel == 0) {
			// At level 0, 38.8 pixels per xp means 15 xp fills the 582-pixel bar.
			getXpScale = 38.8f;
		}
		
		return getXpScale;
	}
	
	/// <summary>
	/// Copy of the stored game-over flag; 0 means the level was completed.
	/// </summary>
	private int isGameOver;
	
	/// <summary>
	/// Number of categories shown so far, which sets each label's stacking slot.
	/// </summary>
	private int totalCount;
	
	/// <summary>
	/// Set by levelUp; it stops addExperience from going on to the ad or posting panel.
	/// </summary>
	private bool gotBonus;
	
	/// <summary>
	/// Each category with a positive score runs the same pattern: take the next label slot, wait
	/// unless the menu was requested, pass the follow flag to that category, play the tick sound,
	/// start a colour fade and advance the bar target by score times scale. The waits run longer
	/// than Update's one-second ease, so the previous step has finished when oldBarPos takes over
	/// newBarPos.
	/// </summary>
	public virtual IEnumerator  addExperience (){
		oldBarPos = (leftoverExp * xpScale);
		newBarPos = oldBarPos;

		
		//--------------------------------------------
		// CRYSTALS
		//--------------------------------------------
		// Crystal Experience
		//----------------------------
		var crystalScore = getCrystalExp();
		
		if(crystalScore > 0) {
			// move the textContainers down
			
			totalCount++;
			
			var getTextSpot = textStartPos - (totalCount * 60);
			var textSpot = xpText[0].rect.localPosition;
			textSpot.y = getTextSpot;
			xpText[0].rect.localPosition = textSpot;
			
			if(!setMenu) {
				yield return new WaitForSeconds(1);
			}
			followCrystal = true;
			
			audioSrc.Play();
			
			xpText[0].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[1];
			goTime = 0;
			
			xpTotal.enabled = true;
			
			if(crystalScore == 0) {
				if(!setMenu) {
					yield return new WaitForSeconds(audioSrc.clip.length);
				}
				audioSrc.Stop();
			}
			
			// The crystal step starts from the leftover position set at the top, so unlike later
			// steps it does not copy newBarPos into oldBarPos.
			newBarPos = ((crystalScore * xpScale) + oldBarPos);
		}
		
		//----------------------------
		// Family Experience
		//----------------------------
		var getFamilySaved = getFamilyExp();
		
		if(getFamilySaved > 0) {
			
			// move the textContainers down
			
			totalCount++;
			
			var getTextSpot2 = textStartPos - (totalCount * 60);
			var textSpot = xpText[1].rect.localPosition;
			textSpot.y = getTextSpot2;
			xpText[1].rect.localPosition = textSpot;
			
			if(!setMenu) {
				yield return new WaitForSeconds(1.5f);
			}
			followCrystal = false;
			followFamily = true;
			
			audioSrc.Play();
			
			xpText[1].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[2];
			goTime = 0;
			
			xpTotal.enabled = true;
			
			oldBarPos = newBarPos;

			if(getFamilySaved == 0) {
				if(!setMenu) {
					yield return new WaitForSeconds(audioSrc.clip.length);
				}
				audioSrc.Stop();
			}
			
			newBarPos = ((getFamilySaved * xpScale) + oldBarPos);
		}
		
		//----------------------------
		// Enemy Experience
		//----------------------------
		var getEnemyScore = getEnemyExp();
		
		if(getEnemyScore > 0) {
		
			// move the textContainers down
			
			totalCount++;
			
			var getTextSpot3 = textStartPos - (totalCount * 60);
			var textSpot = xpText[2].rect.localPosition;
			textSpot.y = getTextSpot3;
			xpText[2].rect.localPosition = textSpot;
			
			if(!setMenu) {
				yield return new WaitForSeconds(1.5f);
			}
			followCrystal = false;
			followFamily = false;
			followEnemy = true;
			
			audioSrc.Play();
			
			xpText[2].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[3];
			goTime = 0;
			
			xpTotal.enabled = true;
			
			oldBarPos = newBarPos;

			if(getEnemyScore == 0) {
				if(!setMenu) {
					yield return new WaitForSeconds(audioSrc.clip.length);
				}
				audioSrc.Stop();
			}
			
			newBarPos = ((getEnemyScore * xpScale) + oldBarPos);
		}
		
		//----------------------------
		// Time Bonus
		//----------------------------
		var getTimeScore = getTimeExp();
		
		if(getTimeScore > 0) {
		
			// move the textContainers down
			
			totalCount++;
			
			var getTextSpot4 = textStartPos - (totalCount * 60);
			var textSpot = xpText[3].rect.localPosition;
			textSpot.y = getTextSpot4;
			xpText[3].rect.localPosition = textSpot;
			
			if(!setMenu) {
				yield return new WaitForSeconds(1.5f);
			}
			followCrystal = false;
			followFamily = false;
			followEnemy = false;
			followTime = true;
			
			audioSrc.Play();
			
			xpText[3].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[4];
			goTime = 0;
			
			xpTotal.enabled = true;
			
			oldBarPos = newBarPos;

			if(getTimeScore == 0) {
				if(!setMenu) {
					yield return new WaitForSeconds(audioSrc.clip.length);
				}
				audioSrc.Stop();
			}
			
			newBarPos = ((getTimeScore * xpScale) + oldBarPos);
		}
		
		//----------------------------
		// Quest Bonus
		//----------------------------
		var getQuestScore = getQuestExp();
		
		if(getQuestScore > 0) {
		
			// move the textContainers down
			
			totalCount++;
			
			var getTextSpot5 = textStartPos - (totalCount * 60);
			var textSpot = xpText[4].rect.localPosition;
			textSpot.y = getTextSpot5;
			xpText[4].rect.localPosition = textSpot;
			
			if(!setMenu) {
				yield return new WaitForSeconds(1.5f);
			}
			followCrystal = false;
			followFamily = false;
			followEnemy = false;
			followTime = false;
			followQuest = true;
			
			audioSrc.Play();
			
			xpText[4].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[5];
			goTime = 0;
			
			xpTotal.enabled = true;
			
			oldBarPos = newBarPos;

			if(getQuestScore == 0) {
				if(!setMenu) {
					yield return new WaitForSeconds(audioSrc.clip.length);
				}
				audioSrc.Stop();
			}
			
			newBarPos = ((getQuestScore * xpScale) + oldBarPos);
		}
		
		// wait for 2
		if(!setMenu) {
			yield return new WaitForSeconds(2);
		}
		followQuest = false;
		
		// Saves the remainder in experience points at the current scale. Any level-up during the
		// sequence has already rescaled newBarPos, so this is the progress into the new level.
		var leftoverXp = (newBarPos / xpScale); // set the new xp level
		PlayerPrefs.SetInt("leftoverXp", (int)leftoverXp);

		
		// If a level-up set gotBonus, neither the ad nor the posting panel is started here.
		if(!setMenu) {
			
			// we dont want a reward for gameover
			if(!gotBonus) {
				if(isGameOver == 0) {
					StartCoroutine(checkForAd());
				} else {
					showPost();
				}
			}
			
		} else {
			StartCoroutine(loadToMenu());
		}
		
	}
	
	// testing function
	public virtual void  test (){
		// Restarting the sequence reads counters that the first run already zeroed.
		StartCoroutine(addExperience());
	}
	
	// level up function
	public virtual void  levelUp (){
		// play level up sound
		audioSrc.PlayOneShot(levelUpSound);
		
		if(getLocalLanguage != "French") {
			// The shown level is the new level in one-based form: the stored value plus one, plus
			// one for the gain.
			leveledUp.text = languageText[8] + (playerLevel + 2) + "!";
		} else {
			leveledUp.text = "Niveau " + (playerLevel + 2) + " acquit!";
		}
		
		
		leveledUp.enabled = true;

		
		oldColor = gradientImage.color;
		
		// Converts the remaining width to experience at the old scale before the level changes,
		// then back to pixels at the new scale. With 194 pixels at scale 38.8, that gives 5 xp, or
		// about 20.8 pixels at level 1.
		var leftoverXp = newBarPos / xpScale;
		
		playerLevel++;
		PlayerPrefs.SetInt("playerLevel", playerLevel);
		
		xpScale = getExpScale();
		
		newBarPos = leftoverXp * xpScale;
		
		currentLevel.text = "Lvl " + (playerLevel + 1);
		targetLevel.text = "Lvl " + (playerLevel + 2);
		
		StartCoroutine(chest.showChest());
		
		gotBonus = true; // no reward second time
		
		// get rid of hammer bomb
		sirHammerBomb.SetActive(false);
		gameOverText.enabled = false;
	}
	
	private int totalCrystal;
	private int totalFamily;
	private int totalEnemy;
	private int totalTime;
	private int totalQuest;
	
	/// <summary>
	/// Which category label currently tracks the bar edge and counts up in Update; each step clears
	/// the earlier flags and sets its own.
	/// </summary>
	private bool followCrystal;
	private bool followFamily;
	private bool followEnemy;
	private bool followTime;
	private bool followQuest;
	
	/// <summary>
	/// Full experience each category awards, used as the end value of the counter lerps in Update.
	/// </summary>
	private float crystalTotal;
	private float familyTotal;
	private float enemyTotal;
	private float timeTotal;
	private float questTotal;
	
	// get crystal amount
	public virtual float getCrystalExp (){
		
		// Each academic ability level adds 5 xp per crystal. For example, levels 1, 0 and 2 give
		// 15, so 4 crystals score 4 * 25 = 100.
		var firstAbilityLevel 	= PlayerPrefs.GetInt("academic1") * 5;
		var secondAbilityLevel 	= PlayerPrefs.GetInt("academic2") * 5;
		var thirdAbilityLevel 	= PlayerPrefs.GetInt("academic3") * 5;
		
		var totalLevel = firstAbilityLevel + secondAbilityLevel + thirdAbilityLevel;
		
		var getCrystalsFound = PlayerPrefs.GetInt("crystalsFound");
		
		PlayerPrefs.SetInt("crystalsFound", 0);
		
		var getCrystalScore = getCrystalsFound * (10 + totalLevel * 1);
		
		PlayerPrefs.SetFloat("totalExperience", (PlayerPrefs.GetFloat("totalExperience") + getCrystalScore));
		
		crystalTotal = getCrystalScore;
		
		return getCrystalScore;
	}
	
	// get enemy amount
	public virtual float getEnemyExp (){
		var getEnemiesKilled = PlayerPrefs.GetInt("enemiesKilled");
		PlayerPrefs.SetInt("enemiesKilled", 0);
		
		var getEnemyScore = getEnemiesKilled * 15;
		
		if(PlayerPrefs.GetInt("defeatedBoss") > 0) {
			// A boss kill replaces the per-enemy score with a flat 50, whatever the kill count.
			getEnemyScore = 50;
		}
		
		PlayerPrefs.SetFloat("totalExperience", (PlayerPrefs.GetFloat("totalExperience") + getEnemyScore));
		
		enemyTotal = getEnemyScore;
		
		return getEnemyScore;
		
	}
	
	// get family amount
	public virtual float getFamilyExp (){
		var getFamilySaved = PlayerPrefs.GetInt("familySaved");
		PlayerPrefs.SetInt("familySaved", 0);
		
		var getFamilyScore = getFamilySaved * 30;
		
		PlayerPrefs.SetFloat("totalExperience", (PlayerPrefs.GetFloat("totalExperience") + getFamilyScore));
		
		familyTotal = getFamilyScore; // for leveling up
		
		return getFamilyScore;
	}
	
	// get time amount
	public virtual float getTimeExp (){
		float getTimeScore;
		
		// Dying earns no time bonus, and the stored dungeon time is left as it is.
		if(isGameOver != 1) {
			var getTime = PlayerPrefs.GetFloat("dungeonTime");
			PlayerPrefs.SetFloat("dungeonTime", 0);
			
			
			// Finishing under 120 seconds earns a quarter point per second saved: 80 seconds gives
			// 10, and 120 or more gives 0 after the clamp.
			getTimeScore = (-(getTime - 120) / 4);
			
			if(getTimeScore < 0) {
				getTimeScore = 0;
			}
			
			PlayerPrefs.SetFloat("totalExperience", (PlayerPrefs.GetFloat("totalExperience") + getTimeScore));
			// Only the time bonus is added to the integer experience key that showPost reports as
			// the score.
			PlayerPrefs.SetInt("experience", (PlayerPrefs.GetInt("experience") + Mathf.FloorToInt(getTimeScore)));
			
			timeTotal = getTimeScore;
			
		
		} else {
			getTimeScore = 0;
		}
		
		return getTimeScore;
		
	}
	
	// get quest complete
	public virtual float getQuestExp (){
		var questCount = 0;
		
		var getCompletedQuest = PlayerPrefs.GetInt("completedQuest");
		
		// The counter is reset only when it is positive; each completed quest is worth 75.
		if(getCompletedQuest > 0) {
			questCount = (75 * getCompletedQuest);
			PlayerPrefs.SetInt("completedQuest", 0);
			PlayerPrefs.SetFloat("totalExperience", (PlayerPrefs.GetFloat("totalExperience") + questCount));
			
			questTotal = questCount;
			
		}
		
		return questCount;
		
	}
	
	//------------------------------------------------------
	// AD FUNCTION
	//------------------------------------------------------
	
	public virtual IEnumerator  checkForAd (){
		// The fade-out starts before the one-second wait so the screen is dark when the ad or the
		// next load begins.
		fader.SendMessage("doFadeOut");
		
		var getAd = GameObject.Find("adManager");
		
		// wait for a second for background to fade out so it doesn't look ugly
		yield return new WaitForSeconds(1);

		if(isGameOver == 0) {
			// show the ad
			if(getAd) {
				// The ad object is expected to answer with adFinished or adCanceled; without an ad
				// object, the load proceeds directly.
				getAd.SendMessage("ShowRewardedAd", this.gameObject);
			} else {
				adFinished();
			}
		}
	}
	
	
	
	// finished watching ad
	public virtual void  adFinished (){
		doLoad();
	}
	
	// cancel ad
	public virtual void  adCanceled (){
		doLoad();
	}
	
	// load to the next level
	public virtual IEnumerator  loadToMenu (){
		yield return new WaitForSeconds(1);
		
		doLoad();
		
	}
	
	// do the load
	public virtual void  doLoad (){
		
		// The boss flag is cleared before every load, so the boss label and flat bonus apply to
		// one results screen only.
		PlayerPrefs.SetInt("defeatedBoss", 0);
	
		if(!setMenu) {
			// After a death the player goes to the menu, or to the shop if goToShop was chosen.
			// After a win, a pending boss flag is consumed to load the boss scene, otherwise the
			// game scene, unless the shop was chosen.
			if(isGameOver != 0) {
				if(loadShop != true) {
					Application.LoadLevel("menu");
				} else {
					Application.LoadLevel("shop");
				}
			} else {
				
				// if we need to load boss level
				if(loadShop != true) {
					var loadBossLevel = PlayerPrefs.GetInt("bossNext");
					if(loadBossLevel > 0) {
						PlayerPrefs.SetInt("bossNext", 0);
						Application.LoadLevel("boss");
					} else {
						Application.LoadLevel("game");
					}
				} else {
					Application.LoadLevel("shop");
				}
				
			}
		} else {
			Application.LoadLevel("menu");
		}
		
	}
	
	// do the menu
	private bool setMenu;
	
	/// <summary>
	/// The flag makes addExperience skip its waits and the ad, then load the menu through
	/// loadToMenu.
	/// </summary>
	public virtual void  doMenu (){
		fader.SendMessage("doFadeOut");
		setMenu = true;
	}
	
	/// <summary>
	/// Set by goToShop so that whichever later path calls doLoad sends the player to the shop.
	/// </summary>
	private bool loadShop;
	
	// go to the shop
	public virtual IEnumerator  goToShop (){
		loadShop = true;
		// After a death, the shop is reached only after the posting panel, whose cancel path calls
		// doLoad with loadShop set.
		if(isGameOver == 0) {
			fader.SendMessage("doFadeOut");
			yield return new WaitForSeconds(1);
			doLoad();
		} else {
			showPost();
		}
	}
	
	//------------------------------------------------------
	// GAME OVER SCORE & POST TO SOCIAL
	//------------------------------------------------------
	
	public GameObject post;
	
	public GameObject[] activeTwitter;
	public GameObject[] activeFacebook;
	
	public virtual void  showPost (){
		post.SetActive(true);
		
		var getLastScore = PlayerPrefs.GetInt("experience");
		
		scoreText.text = languageText[9] + getLastScore;
		
		// DontRequireReceiver keeps the submit from logging an error if the leaderboard object has
		// no matching method.
		if (androidLeaderboard) androidLeaderboard.SendMessage("submitScore", getLastScore, SendMessageOptions.DontRequireReceiver);
		
		// check if we should activate or not activate the twitter button
		var getTwitterSent = PlayerPrefs.GetInt("usedTwitter");
		
		// A zero flag means the Twitter share has not been used yet, so its buttons are shown;
		// otherwise they are hidden. The Facebook buttons below follow the same rule.
		if(getTwitterSent == 0) {
			// everything is good
			int i;
			
			for(i = 0; i < activeTwitter.Length; i++) {
				activeTwitter[i].SetActive(true);
			}
			
		} else {
			
			int n;
			
			for(n = 0; n < activeTwitter.Length; n++) {
				activeTwitter[n].SetActive(false);
			}
			
		}
		
		// check if we should activate or not activate the facebook button
		var getFacebookSent = PlayerPrefs.GetInt("usedFacebook");
		if(getFacebookSent == 0) {
			// everything is good
			int j;
			
			for(j = 0; j < activeFacebook.Length; j++) {
				activeFacebook[j].SetActive(true);
			}
			
		} else {
			int k;
			
			for(k = 0; k < activeFacebook.Length; k++) {
				activeFacebook[k].SetActive(false);
			}
		}
	}
	
	public virtual void  hidePost (){
		post.SetActive(false);
	}
	
	public GameObject iosPost;
	public GameObject androidPost;
	
	// twitter
	public virtual void  postToTwitter (){
		
			Debug.Log("Twitter button clicked");
			// The poster is passed this object so it can call twitterPostFinished back when the
			// post completes.
			androidPost.SendMessage("postToTwitter", this.gameObject);
		
	}
	
	// facebook
	public virtual void  postToFacebook (){
		
			Debug.Log("Facebook button clicked");
			androidPost.SendMessage("postToFacebook", this.gameObject);
		
	}
	
	//------------------------------------------------------
	// SOCIAL RESPONSES
	//------------------------------------------------------
	
	public GameObject iosLeaderboard;
	public GameObject androidLeaderboard;
	
	/// <summary>
	/// Reopening the panel re-reads the used flags, so a finished share updates which buttons are
	/// shown.
	/// </summary>
	public virtual void  twitterPostFinished (){
		showPost();
	}
	
	public virtual void  facebookPostFinished (){
		showPost();
	}
	
	//------------------------------------------------------
	// EXTRAS
	//------------------------------------------------------
	
	public virtual void  rateApp (){
		Application.OpenURL("market://details?id=com.galledex.hammerbomb");
	}
	
	public virtual void  cancelPost (){
		Debug.Log("cancel clicked");
		// The panel is hidden and the screen faded before doLoad picks the next scene.
		StartCoroutine(doCancel());
	}
	
	public virtual IEnumerator  doCancel (){
		hidePost();
		
		fader.SendMessage("doFadeOut");
		
		yield return new WaitForSeconds(1);
		
		doLoad();
	}
}
