/*
 * Runs a two-option panel that asks the player to pay 50 coins before a survival portal is used.
 * openPanel shows every image and text, stops the player and, after 0.25 seconds, lets the A/D
 * keys or a horizontal swipe move the selection between column 1 (accept) and column 2 (reject).
 * selected acts on the column: accepting checks the coin total through uiManager, takes 50 coins
 * and sends usePortal to the object registered by getSurvivalTarget, while rejecting just closes
 * the panel. closePanel hides everything, resumes the player and tells the registered object that
 * the panel closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class survivalBanner : MonoBehaviour
{

	public Image[] images;
	public Text[] texts;
	public Text title;
	public AudioClip blipSound;
	GameObject target;
	uiManager uiMan;
	Vector2 startTouchPos;
	Vector2 endTouchPos;
	/// <summary>
	/// Selected option, kept between 1 and 2; 1 means accept and 2 means reject.
	/// </summary>
	int column = 1;
	bool usingPad;
	bool usingPanel;

	// Use this for initialization
	void Start ()
	{
		// Hides the panel at startup; target is still unset here, so no closedPanel message is
		// sent.
		closePanel(false);
		uiMan = GameObject.Find("uiManager").GetComponent<uiManager>();
	}

	void Update ()
	{
		if (usingPanel) {
			if (Input.GetKeyDown(KeyCode.A)) {
				doLeft();
			}
			if (Input.GetKeyDown(KeyCode.D)) {
				doRight();
			}
		}
	}
	
	public void doLeft() {
		if (column > 1) {
			column--;
			doBlipSound();
		}
		// Recolors the options even when the column is already at its limit.
		updateSelection();
	}
	
	public void doRight() {
		if (column < 2) {
			column++;
			doBlipSound();
		}
		updateSelection();
	}
	
	public void startTouch() {
	}
	
	public void endTouch() {
		float diffX = startTouchPos.x - endTouchPos.x;
		float diffY = startTouchPos.y - endTouchPos.y;
		
		float absX = 0;
		float absY = 0;
		
		float distance = Vector2.Distance(startTouchPos, endTouchPos);
		
		if (diffX >= 0) {
			absX = diffX;
		}
		else {
			absX = diffX * (-1);
		}
		if (diffY >= 0) {
			absY = diffY;
		}
		else {
			absY = diffY * (-1);
		}
		
		// Swipes of 25 units or less, or mostly vertical ones, do nothing. For example, x going
		// from 100 to 40 gives diffX = 60 > 0, which selects left.
		if (distance > 25) {
			if (diffX > 0 && absX > absY) {
				//LEFT
				doLeft();
			}
			if (diffX < 0 && absX > absY) {
				//RIGHT
				doRight();
			}
		}
	}
	
	public void updateSelection() {
		//HIGHLIGHT SELECTED OPTION
		if (column == 1) {
			texts[0].color = new Vector4(0, 0.5f, 1, 1f);
			texts[1].color = new Vector4(0.35f, 0.35f, 0.35f, 1f);
		}
		if (column == 2) {
			texts[0].color = new Vector4(0.35f, 0.35f, 0.35f, 1f);
			texts[1].color = new Vector4(0, 0.5f, 1, 1f);
		}
	}
	
	public void selected() {
		if (column == 1) {
			accepted();
		}
		if (column == 2) {
			rejected();
		}
	}
	
	public void accepted() {
		Debug.Log("clicked accepted");
		uiMan = GameObject.Find("uiManager").GetComponent<uiManager>();
		int totalCoins = uiMan.getTotalCoins();
		if (totalCoins >= 50) {
			closePanel(true);
			StartCoroutine(uiMan.addCoins(-50));
			target.SendMessage("usePortal");
		}
		else {
			title.text = "Not enough coins!";
		}
	}
	
	public void rejected() {
		Debug.Log("clicked rejected");
		closePanel(true);
	}
	
	public void getSurvivalTarget(GameObject other) {
		target = other;
	}
	
	public void openPanel() {
		doBlipSound();
		title.text = "Pay 50 coins to enter?";
		for(int i=0; i<images.Length; i++) {
			images[i].enabled = true;
		}
		for(int i=0; i<texts.Length; i++) {
			texts[i].enabled = true;
		}
		GameObject.Find("Player").SendMessage("stopPlayer");
		StartCoroutine(setUsingPanel());
	}
	
	IEnumerator setUsingPanel() {
		yield return new WaitForSeconds(0.25f);
		usingPanel = true;
	}
	
	public void closePanel(bool use) {
		usingPanel = false;
		if(use) {
			doBlipSound();
		}
		for(int i=0; i<images.Length; i++) {
			images[i].enabled = false;
		}
		for(int i=0; i<texts.Length; i++) {
			texts[i].enabled = false;
		}
		GameObject.Find("Player").SendMessage("resumePlayer");
		if(target) {
			target.SendMessage("closedPanel");
		}
	}
	
	public void doBlipSound() {	
		GetComponent<AudioSource>().PlayOneShot(blipSound);
	}
}
