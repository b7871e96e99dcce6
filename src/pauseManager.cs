/*
 * Runs the pause menu. Escape or a UI call toggles pause, which stops time through timeScale,
 * shows the menu texts with quest and level info, and hides the d-pad. While paused, swipes move a
 * selection over three rows: resume, menu, and a row of two weapon slots. updatePauseSelect
 * recolours the entry under row and column, and itemSelected acts on it. Other objects are reached
 * by name and SendMessage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class pauseManager : MonoBehaviour {
	
	public Image pauseFade;
	public Text resumeButton;
	public Text menuButton;
	public Text questUI;
	public Text levelUI;
	public Text removeButton;
	public Image pauseButton;
	public Sprite pauseIcon;
	public Sprite recordIcon;
	public GameObject weaponSlot1;
	public GameObject weaponSlot2;
	public Color selectColor = Color.red;
	
	private bool paused = false;
	private questManager qManager;
	
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	private int row = 1;
	private int column = 1;
	
	private bool usingPad;
	
	public virtual void  Start ()
	{
		// This resets timeScale so that a scene loaded after a pause does not start frozen.
		Time.timeScale = 1;
		GameObject qManagerObject = GameObject.Find("questManager");
		if (qManagerObject) qManager = qManagerObject.GetComponent<questManager>();
	}
	
	public virtual void  Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// A second Escape while paused leaves for the menu as the menu button does.
			if (!paused) togglePause(); else {
				Debug.Log("called");
				goToMenu();
			}
		}
	}
	
	public virtual void  startTouch ()
	{
	}
	
	public virtual void  endTouch ()
	{
		// Deltas are start minus end, so a finger moving left or down gives positive values. For
		// example, start (100,50) and end (40,60) give deltaX 60, deltaY -10 and a distance of
		// about 61, so doLeft runs.
		float deltaX = startTouchPos.x - endTouchPos.x;
		float deltaY = startTouchPos.y - endTouchPos.y;
		float posX;
		float posY;
		float dist = Vector2.Distance(startTouchPos, endTouchPos);
		if (deltaX >= 0) posX = deltaX; else posX = deltaX * -1;
		if (deltaY >= 0) posY = deltaY; else posY = deltaY * -1;
		// Swipes of 25 units or less are ignored. The larger axis picks the direction, and equal
		// axes pick none.
		if (dist > 25) {
			if (deltaX > 0 && posX > posY) {
				doLeft();
			}
			if (deltaX < 0 && posX > posY) {
				doRight();
			}
			if (deltaY > 0 && posY > posX) {
				doDown();
			}
			if (deltaY < 0 && posY > posX) {
				doUp();
			}
		}
	}
	
	public virtual void  doLeft ()
	{
		// Columns only matter on the weapon row, and an inactive slot pushes the selection onto
		// the other one.
		if (row == 3) {
			if (column > 1) column--;
			if (!weaponSlot1.activeSelf) column = 2;
		}
		updatePauseSelect(false);
	}
	
	public virtual void  doRight ()
	{
		if (row == 3) {
			if (column < 2) column++;
			if (!weaponSlot2.activeSelf) column = 1;
		}
		updatePauseSelect(false);
	}
	
	public virtual void  doUp ()
	{
		if (row > 1) row--;
		updatePauseSelect(false);
	}
	
	public virtual void  doDown ()
	{
		if (row < 3) row++;
		updatePauseSelect(false);
	}
	
	public virtual void  goToMenu ()
	{
		GameObject uiManager = GameObject.Find("uiManager");
		if (uiManager) uiManager.SendMessage("saveContent", SendMessageOptions.DontRequireReceiver);
		// Time is restored before the load, otherwise the menu scene would begin with timeScale 0.
		Time.timeScale = 1;
		Application.LoadLevel("menu");
	}
	
	public virtual void  togglePause ()
	{
		// Each toggle restarts the selection on resume, and progress is saved through uiManager
		// first when that object exists.
		row = 1;
		GameObject uiManager = GameObject.Find("uiManager");
		if (uiManager) uiManager.SendMessage("saveContent", SendMessageOptions.DontRequireReceiver);
		if (paused) pauseOff(); else pauseOn();
	}
	
	public virtual void  pauseOn ()
	{
		if (!paused) {
			paused = true;
			Time.timeScale = 0;
			pauseFade.enabled = true;
			resumeButton.enabled = true;
			menuButton.enabled = true;
			// GetInt gives 0 for an unset key, so the remove-ads button shows until that key holds
			// another value.
			if (PlayerPrefs.GetInt("dsrmvd1") == 0) removeButton.enabled = true;
			if (qManager) {
				int progress = qManager.getProgress();
				int total = qManager.getProgressTotal();
				string progressString = string.Empty;
				// The count is added only for quests with more than one step. For example, 2 of 5
				// gives " - 2/5".
				if (total > 1) progressString = " - " + progress + "/" + total;
				questUI.text = qManager.getQuestInfo() + progressString;
				questUI.enabled = true;
			}
			levelUI.text = PlayerPrefs.GetString("lastLevelName");
			levelUI.enabled = true;
			GameObject dpadManager = GameObject.Find("dpadManager");
			if (dpadManager) dpadManager.SendMessage("hideDpad", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void  pauseOff ()
	{
		if (paused) Debug.Log("SHOULD HAVE UNPAUSED");
		if (paused) {
			paused = false;
			Time.timeScale = 1;
			pauseFade.enabled = false;
			resumeButton.enabled = false;
			menuButton.enabled = false;
			removeButton.enabled = false;
			questUI.enabled = false;
			levelUI.enabled = false;
		}
		// This part runs even when not paused, so tapping, the d-pad and the slot colours are
		// restored on every call.
		GameObject player = GameObject.Find("Player");
		player.BroadcastMessage("enableTap", SendMessageOptions.DontRequireReceiver);
		GameObject dpadManager = GameObject.Find("dpadManager");
		if (dpadManager) dpadManager.SendMessage("showDpad", SendMessageOptions.DontRequireReceiver);
		weaponSlot1.GetComponent<Image>().color = Color.white;
		weaponSlot2.GetComponent<Image>().color = Color.white;
	}
	
	public virtual void  loadMenu ()
	{
		if (paused) {
			Time.timeScale = 1;
			Application.LoadLevel("menu");
		}
	}
	
	public virtual void  OnApplicationPause ( bool  pauseStatus   )
	{
		// Going to the background pauses the game, but returning does not unpause it.
		if (pauseStatus) pauseOn();
	}
	
	public virtual void  checkRecordIcon ( bool  recording   )
	{
		if (recording) pauseButton.sprite = recordIcon; else pauseButton.sprite = pauseIcon;
	}
	
	public virtual void  purchaseRemoveAds ()
	{
		if (paused) {
			Debug.Log("clicked remove ads");
			GameObject iapManagerAndroid = GameObject.Find("iapManagerAndroid");
			if ((bool) iapManagerAndroid) iapManagerAndroid.SendMessage("purchaseRemoveAds");
		}
	}
	
	public virtual void  updatePauseSelect ( bool  justPaused   )
	{
		resumeButton.color = Color.white;
		menuButton.color = Color.white;
		removeButton.color = Color.white;
		weaponSlot1.GetComponent<Image>().color = Color.white;
		weaponSlot2.GetComponent<Image>().color = Color.white;
		if (paused) {
			bool weapon1 = PlayerPrefs.GetInt("traveler1") > 0;
			bool weapon2 = PlayerPrefs.GetInt("traveler2") > 0;
			// A fresh pause picks the weapon row when either slot is shown.
			if (justPaused) if (weaponSlot1.activeSelf || weaponSlot2.activeSelf) row = 3;
			if (row == 3) {
				if (weapon1 || weapon2) {
					if (justPaused) {
						column = 1;
					}
					// Column 1 falls through to column 2 when slot 1 is unusable, so the next
					// check can still highlight slot 2.
					if (column == 1) {
						Debug.Log("checking column 1");
						if (weapon1 && weaponSlot1.activeSelf) {
							weaponSlot1.GetComponent<Image>().color = selectColor;
							Debug.Log("weapon slot 1 should be active");
						} else column = 2;
					}
					if (column == 2) {
						Debug.Log("checking column 2");
						if (weapon2 && weaponSlot2.activeSelf) {
							weaponSlot2.GetComponent<Image>().color = selectColor;
							Debug.Log("weapon slot 2 should be active");
						}
					}
					// With no usable weapon row, the selection falls back to resume on a fresh
					// pause and to menu otherwise, so swiping down from menu stays on menu.
					if (!weaponSlot1.activeSelf && !weaponSlot2.activeSelf) if (justPaused) row = 1; else row = 2;
				} else if (justPaused) row = 1; else row = 2;
			}
			
			if (row == 1) resumeButton.color = selectColor;
			if (row == 2) menuButton.color = selectColor;
		}
	}
	
	public virtual void  itemSelected ()
	{
		// Row 3 passes column 1 or 2 as the weapon index to the Player's switchWeapon receivers.
		if (row == 1) togglePause();
		if (row == 2) goToMenu();
		if (row == 3) {
			GameObject player = GameObject.Find("Player");
			if (player)
			player.BroadcastMessage("switchWeapon", column, SendMessageOptions.DontRequireReceiver);
		}
	}
}
