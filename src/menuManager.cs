/*
 * Runs the main menu. After a one-second wait it enables the ready button and marks the menu
 * active, and button handlers switch between the play, continue/new-run and depth panels by
 * toggling objects and flags. Starting play fades the fader image in Update over about a third of
 * a second, then loads the tutorial or the game. Run state lives in PlayerPrefs: clearPrefs wipes
 * it, and startGame reads lastSeed to load a fresh game, a saved boss or a saved game. Options and
 * shop send doFadeOut to the fader and wait one second before switching scene.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class menuManager : MonoBehaviour
{
	public Text readyButton;
	public CanvasScaler canvas;
	public Image fader;
	public Camera cam;
	public GameObject intro;
	public GameObject shopIcon;
	public RectTransform shopButton;
	public RectTransform crescentIcon;
	public RectTransform optionsIcon;
	public GameObject newRunButton;
	public GameObject continueButton;
	public GameObject playButton;
	public GameObject depthObj;
	public AudioClip buttonSound;
	public GameObject tvosController;
	private bool doingAnim;
	private float goTime;
	private bool mainMenu;
	private bool chooseContinue;
	private bool chooseDepth;
	private bool alreadyPlayed;
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	private bool setSpecialDepth;

	public virtual IEnumerator Start()
	{
		Time.timeScale = 1f;
		// Until this wait ends mainMenu stays false, so Escape in Update calls backToMenu rather
		// than quitting.
		yield return new WaitForSeconds(1f);
		readyButton.enabled = true;
		mainMenu = true;
		GameObject getBoard = GameObject.Find("AndroidLeaderboard");
		if (!getBoard)
		{
		}
		else
		{
			// DontRequireReceiver keeps Unity from logging an error when the leaderboard object
			// has no submitEvent handler.
			getBoard.SendMessage("submitEvent", "appLoaded", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void Update()
	{
		if (this.mainMenu)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			backToMenu();
		}
		// Outside the main menu, releasing the mouse in the upper two thirds of the screen returns
		// to the menu; on a 900-pixel-high screen, only a release above y=300 counts.
		if (this.mainMenu || !Input.GetMouseButtonUp(0) || Input.mousePosition.y <= Screen.height / 3)
		{
		}
		else
		{
			backToMenu();
		}
		if (!this.doingAnim)
		{
			return;
		}
		// goTime grows three times as fast as real time, so alpha goes from 0 to 1 in about a
		// third of a second.
		goTime += Time.deltaTime * 3f;
		var color = this.fader.color;
		color.a = Mathf.Lerp(0.0f, 1f, goTime);
		this.fader.color = color;
		if (!(goTime >= 1f))
		{
			return;
		}
		doingAnim = false;
		// alreadyPlayed is set only by doIntro, so the very first play goes to the tutorial and
		// every other path goes to startGame.
		if (alreadyPlayed)
		{
			startTutorial();
		}
		else
		{
			startGame();
		}
	}

	public virtual void playButtonPressed()
	{
		if (!mainMenu)
		{
			return;
		}
		// Clearing mainMenu first blocks repeat presses and makes Escape and taps call backToMenu.
		mainMenu = false;
		doAnimation();
	}

	public virtual void backToMenu()
	{
		Debug.Log("back to menu called");
		mainMenu = true;
		chooseContinue = false;
		chooseDepth = false;
		if (tvosController)
		{
			tvosController.SendMessage("setMenu");
		}
		newRunButton.SetActive(false);
		continueButton.SetActive(false);
		playButton.SetActive(true);
		depthObj.SetActive(false);
	}

	public virtual void selectContinue()
	{
		// With no level in progress or a finished run there is nothing to continue, so only a
		// fresh start or a depth choice is offered.
		if (PlayerPrefs.GetInt("currentLevel") == 0 ||
            PlayerPrefs.GetInt("isGameOver") > 0)
		{
			Debug.Log("Depth Level: " + PlayerPrefs.GetInt("depth"));
			if (PlayerPrefs.GetInt("depth") == 0)
			{
				StartCoroutine_Auto(doFastIntro());
			}
			else
			{
				selectDepth();
			}
		}
		else
		{
			if (tvosController)
			{
				tvosController.SendMessage("setContinue");
			}
			chooseContinue = true;
			newRunButton.SetActive(true);
			continueButton.SetActive(true);
			playButton.SetActive(false);
		}
	}

	public virtual void selectDepth()
	{
		mainMenu = false;
		chooseContinue = false;
		chooseDepth = true;
		newRunButton.SetActive(false);
		continueButton.SetActive(false);
		playButton.SetActive(false);
		depthObj.SetActive(true);
		if (tvosController)
		{
			tvosController.SendMessage("setDepth");
		}
	}

	public virtual void setDepth(int depth)
	{
		playButtonSound();
		// Depth 0 starts from the first level; any other value uses the stored depth pref rather
		// than the argument, and setSpecialDepth makes startGame skip clearPrefs.
		if (depth == 0)
		{
			PlayerPrefs.SetInt("currentLevel", 0);
		}
		else
		{
			Debug.Log("currentLevel set to: " + PlayerPrefs.GetInt("depth"));
			PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("depth"));
			setSpecialDepth = true;
		}
		StartCoroutine_Auto(doFastIntro());
	}

	public virtual void newGameSelected()
	{
		playButtonSound();
		Debug.Log("new game selected called");
		Debug.Log("Depth Level: " + PlayerPrefs.GetInt("depth"));
		// clearPrefs runs either way; a non-zero depth then shows the depth panel instead of
		// starting straight away.
		if (PlayerPrefs.GetInt("depth") == 0)
		{
			clearPrefs(string.Empty);
			StartCoroutine_Auto(doFastIntro());
		}
		else
		{
			clearPrefs(string.Empty);
			selectDepth();
		}
	}

	public virtual void loadGameSelected()
	{
		playButtonSound();
		Debug.Log("load game selected called");
		StartCoroutine_Auto(doFastIntro());
	}

	public virtual void doAnimation()
	{
		playButtonSound();
		// A firstTimePlaying value of 0 means the intro has not been shown yet; doIntro sets it to
		// 1.
		if (PlayerPrefs.GetInt("firstTimePlaying") == 0)
		{
			doIntro();
		}
		else if (!alreadyPlayed)
		{
			selectContinue();
		}
		else
		{
			checkMusic();
			doingAnim = true;
		}
	}

	public virtual void clearPrefs(string level)
	{
		Debug.Log("clear prefs called");
		PlayerPrefs.SetInt("currentLevel", 0);
		PlayerPrefs.SetInt("experience", 0);
		PlayerPrefs.SetInt("keys", 0);
		PlayerPrefs.SetInt("isGameOver", 0);
		PlayerPrefs.SetInt("currentHealth", 0);
		PlayerPrefs.SetInt("completedQuest", 0);
		PlayerPrefs.SetString("slot1Id", string.Empty);
		PlayerPrefs.SetInt("slot1Quantity", 0);
		PlayerPrefs.SetString("slot2Id", string.Empty);
		PlayerPrefs.SetInt("slot2Quantity", 0);
		PlayerPrefs.SetInt("bossNext", 0);
		PlayerPrefs.SetInt("purchaseRevives", 0);
		PlayerPrefs.SetInt("adRevives", 0);
		// For each of the four prefixes, keys with suffixes 1 through 99 are deleted.
		for (var index = 1; index < 100; ++index)
		{
			PlayerPrefs.DeleteKey("chestId" + index);
			PlayerPrefs.DeleteKey("crystalId" + index);
			PlayerPrefs.DeleteKey("enemyId" + index);
			PlayerPrefs.DeleteKey("soldierId" + index);
		}
		PlayerPrefs.SetInt("lastSeed", 0);
		PlayerPrefs.SetInt("bossDead", 0);
		// An empty level name only clears state; any other name also loads that scene.
		if (!(level != string.Empty))
		{
			return;
		}
		Application.LoadLevel(level);
	}

	public virtual void startGame()
	{
		PlayerPrefs.SetInt("isGameOver", 0);
		// lastSeed 0 with no depth chosen means a fresh run, and clearPrefs loads the game; -1
		// marks a saved boss fight; any other value restores the saved seed.
		if (PlayerPrefs.GetInt("lastSeed") == 0 && !setSpecialDepth)
		{
			clearPrefs("game");
		}
		else if (PlayerPrefs.GetInt("lastSeed") == -1)
		{
			Debug.Log("Loading Saved boss!");
			Application.LoadLevel("boss");
		}
		else
		{
			GameObject getSeed = GameObject.Find("seedManager");
			if (getSeed)
			{
				getSeed.BroadcastMessage("setSavedSeed");
			}
			Debug.Log("Loading Saved game!");
			// currentLevel is lowered by one before loading, so 5 becomes 4, while 0 becomes -1
			// and is clamped back to 0.
			var level = PlayerPrefs.GetInt("currentLevel") - 1;
			PlayerPrefs.SetInt("currentLevel", Mathf.Clamp(level, 0, level));
			Application.LoadLevel("game");
		}
	}

	public virtual void startTutorial()
	{
		clearPrefs("tutorial");
	}

	public virtual void doSkip()
	{
		doAnimation();
	}

	public virtual IEnumerator doFastIntro()
	{
		// The icons slide away while the intro plays; after 2.5 seconds the music fades and Update
		// begins the fade to black.
		StartCoroutine_Auto(moveIcons());
		intro.SendMessage("startFastScene", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(2.5f);
		checkMusic();
		doingAnim = true;
	}

	public virtual void doIntro()
	{
		StartCoroutine_Auto(moveIcons());
		intro.SendMessage("startIntroScene", SendMessageOptions.DontRequireReceiver);
		// Marks the intro as seen, so later presses go through selectContinue or startGame.
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		alreadyPlayed = true;
	}

	public virtual void loadOptions()
	{
		playButtonSound();
		StartCoroutine_Auto(doOptions());
	}

	public virtual void loadLorriTecGames()
	{
		playButtonSound();
		Application.OpenURL("http://lorritecgames.com/other-games/");
	}

	public virtual IEnumerator doOptions()
	{
		// The scene change waits one second, which matches the fader's one-second fade-out.
		this.fader.gameObject.SendMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("options");
	}

	public virtual void loadShop()
	{
		playButtonSound();
		StartCoroutine_Auto(doShop());
	}

	public virtual IEnumerator doShop()
	{
		this.fader.gameObject.SendMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1f);
		PlayerPrefs.SetString("shopLoadScene", "menu");
		Application.LoadLevel("shop");
	}

	public virtual IEnumerator moveIcons()
	{
		var transTime = 0.0f;
		// Each step lerps from the current position rather than a fixed start, so the movement
		// eases out, and every item lands exactly on its target once transTime reaches 1.
		while (transTime < 1f)
		{
			transTime += Time.deltaTime;
			
            var shopIconPos = shopIcon.transform.position;
            // The shop icon moves in world space; the other three move in local UI space.
            shopIconPos.y = Mathf.Lerp(shopIcon.transform.position.y, -9f, transTime);
            shopIcon.transform.position = shopIconPos;

            
            var shopButtonPos = shopButton.localPosition;
            shopButtonPos.y = Mathf.Lerp(shopButton.localPosition.y, -1000f, transTime);
            shopButton.localPosition = shopButtonPos;

            
            var crescentIconPos = crescentIcon.localPosition;
            crescentIconPos.y = Mathf.Lerp(crescentIcon.localPosition.y, -1000f, transTime);
            crescentIcon.localPosition = crescentIconPos;

            
            var optionsIconPos = optionsIcon.localPosition;
            optionsIconPos.y = Mathf.Lerp(optionsIcon.localPosition.y, -1000f, transTime);
            optionsIcon.localPosition = optionsIconPos;

			// Unity treats a yielded type object as a wait of one frame.
			yield return typeof(WaitForEndOfFrame);
		}
	}

	public virtual void playButtonSound()
	{
		// Requires an AudioSource on this object.
		this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
	}

	public virtual void checkMusic()
	{
		GameObject getMusic = GameObject.Find("musicManager");
		if (!getMusic)
		{
		}
		else
		{
			getMusic.SendMessage("fadeMusic");
		}
	}

	public virtual void androidExit()
	{
		Application.Quit();
	}
}
