/*
 * Runs a paged item shop. Start reads saved progress from PlayerPrefs, builds one card per
 * shopItems entry inside shopContainer and restores the last page. After that, Update eases the
 * container toward the page's target x and turns quick horizontal drags into page changes.
 * scrollPos, newPos and goTime are shared by the scroll methods and Update, and slot numbers
 * passed in by UI calls become array indices through scrollPos. Selecting goes through
 * showItemInfo; buying stores an owned flag and the new coin total, then refreshes every card,
 * while coin changes animate in coroutines that hold canBuy false until they finish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class shopManager : MonoBehaviour {

	/// <summary>
	/// Array order fixes where each item appears: item i sits in slot i % 3 of page i / 3, since
	/// pages hold itemLength cards.
	/// </summary>
	public shopItem[] shopItems;
	/// <summary>
	/// Template cloned once per item; it needs children named name, price, icon, sign, purchased
	/// and background.
	/// </summary>
	public RectTransform shopCard;
	public RectTransform shopContainer;
	public GameObject leftArrow,rightArrow;
	public bool debug,debugLevel;
	public UnityEngine.UI.Text playerCoins,description;
	public coinSpawner spawner;
	public AudioClip coinSound;
	public Sprite lockImage;
	public UnityEngine.UI.Image buyOutline;
	public UnityEngine.UI.Text buyText;
	public UnityEngine.UI.Image priceCoin;
	public UnityEngine.UI.Text priceText;
	public UnityEngine.UI.Text continueButton;
	public GameObject fader;
	public GameObject shopKeeper;
	public UnityEngine.UI.Text beginText;
	public AudioClip buttonSound;

	//iap
	public GameObject getCoinsObj;
	public UnityEngine.UI.Text adText;
	public UnityEngine.UI.Image adIcon;
	public GameObject adButton;
	public UnityEngine.UI.Text removeText;
	public UnityEngine.UI.Image removeIcon;
	public UnityEngine.UI.Image removeButton;
	public UnityEngine.UI.Text epicButton;
	public UnityEngine.UI.Text chestButton;
	public UnityEngine.UI.Text coinText;
	public UnityEngine.UI.Text rateText;
	public Sprite replaceAdIcon;

	/// <summary>
	/// Optional; every message to it uses DontRequireReceiver, so a receiver without the matching
	/// method raises no error.
	/// </summary>
	public GameObject tvosShop;

	/// <summary>
	/// Saved playerLevel plus one; compared against each item's requiredLevel.
	/// </summary>
	private int playerLevel;
	/// <summary>
	/// Running balance shown on screen; the coin coroutines change it one unit at a time and save
	/// it when they end.
	/// </summary>
	private int coinAmount;
	/// <summary>
	/// Horizontal distance in local units between neighbouring cards, and the unit used in page
	/// offsets.
	/// </summary>
	private float scrollScale = 200.0f;
	/// <summary>
	/// newPos is the x the container eases toward; goTime is the Lerp factor, reset to 0 when the
	/// page changes.
	/// </summary>
	private float newPos,goTime;
	/// <summary>
	/// Zero-based page index, saved under "scrollPos" so the shop reopens on the same page.
	/// </summary>
	private int scrollPos;
	/// <summary>
	/// Card objects in shopItems order; index i in both arrays must name the same item.
	/// </summary>
	private UnityScript.Lang.Array itemArray;
	/// <summary>
	/// False while a coin coroutine runs; purchaseItem ignores calls during that time.
	/// </summary>
	private bool canBuy = true;
	private string lastItemSelected;
	/// <summary>
	/// Card currently growing to the selected scale, or null when nothing is selected.
	/// </summary>
	private RectTransform scaledShopCard;
	private float scaleTime;
	private Vector2 startTouchPos,endTouchPos;
	private bool isTouching;
	private float touchCount;
	/// <summary>
	/// Set by any purchase; setNewScene uses it to choose the shopkeeper's reaction.
	/// </summary>
	private bool boughtItem;
	/// <summary>
	/// False until the first showItemInfo call, which only sets it, so the call made during Start
	/// neither hides beginText nor plays a sound.
	/// </summary>
	private bool showDesc;
	/// <summary>
	/// Cards per page, kept as float so the division in getScrollLimit is not truncated.
	/// </summary>
	private float itemLength = 3;
	private float startChange;


	private GameObject androidIAP;

	/// <summary>
	/// Order matters: scrollPos and playerLevel are read before the cards are built, because
	/// updateShoppingList compares levels and updateScroll derives newPos from scrollPos. Running
	/// as a coroutine lets a first visit wait 0.25 s before showing the first item.
	/// </summary>
	IEnumerator Start () {
		androidIAP = GameObject.Find("iapManagerAndroid");

		//set timescale to 1 to ensure animations play
		Time.timeScale = 1;

		//update "continue game" button to match level
		string getLocalLanguage = Application.systemLanguage.ToString();
		// Index 0 is continue, 1 is game over and 2 is back to the menu; each language branch
		// replaces the whole array in that order, and any other language keeps English.
		string[] languageText = {"PLAY >","FINISH >","MENU >"};
		if(getLocalLanguage == "French"){
			languageText = new string[]{"JOUER >","FINI >","MENU >"};
		}
		if(getLocalLanguage == "German"){
			languageText = new string[]{"LOS >","FERTIG >","MENU >"};
		}
		if(getLocalLanguage == "Spanish"){
			languageText = new string[]{"JUGAR >","TERMINAR >","MENU >"};
		}
		if(getLocalLanguage == "Italian"){
			languageText = new string[]{"GIOCA >","FINIRE >","MENU >"};
		}

		string getLevel = PlayerPrefs.GetString("shopLoadScene");
		// If the stored scene is none of game, boss or menu, the button keeps its text from the
		// scene.
		if(getLevel == "game" || getLevel == "boss"){
			if(PlayerPrefs.GetInt("isGameOver") == 0){
				continueButton.text = languageText[0];
			}
			else{
				continueButton.text = languageText[1];
			}
		}
		if(getLevel == "menu"){
			continueButton.text = languageText[2];
		}

		//update scroll position
		scrollPos = PlayerPrefs.GetInt("scrollPos");

		if(tvosShop){
			tvosShop.SendMessage("scrollStatus",scrollPos,SendMessageOptions.DontRequireReceiver);
		}

		//update Newpos
		newPos = shopContainer.localPosition.x;

		//update player level
		playerLevel = PlayerPrefs.GetInt("playerLevel")+1;

		//add shopping list
		addShoppingList ();

		//update arrows
		updateArrows ();

		//update shop location
		updateScroll ();

		//set player coins
		int getCoins = PlayerPrefs.GetInt("coins");
		// From here on coinAmount, not the saved value, drives the on-screen count.
		coinAmount = getCoins;
		playerCoins.text = getCoins.ToString ();

		//check first time
		int firstTime = PlayerPrefs.GetInt("firstShopTime");
		// A stored 0, also returned when the key was never written, marks the first visit; the
		// flag is then set so this branch runs once.
		if(firstTime == 0){
			beginText.enabled = false;
			yield return new WaitForSeconds(0.25f);
			showItemInfo(shopItems[0].id);
			PlayerPrefs.SetInt("firstShopTime",1);
		}

		//check ads on load
		GameObject getAds = GameObject.Find("adManager");
		// With no adManager in the scene, the ad button is dimmed to 25% alpha and disabled;
		// otherwise the manager is sent checkShopStatus with this object.
		if(!getAds){
			adText.color = new Color(adText.color.r,adText.color.g,adText.color.b,0.25f);
			adIcon.color = new Color(adIcon.color.r,adIcon.color.g,adIcon.color.b,0.25f);
			adButton.SetActive(false);
		}
		else{
			getAds.SendMessage("checkShopStatus",this.gameObject);
		}

		//tvos arrow check
		tvosArrowStatus();

		yield break;
	}

	// Update is called once per frame
	void Update () {
		// goTime grows by 2 per second and Lerp clamps it to 1, so the container reaches newPos
		// within about 0.5 s. Each frame lerps from the current position, which gives an easing
		// motion. With goTime already 1, as updateScroll sets it, the move completes on the next
		// frame.
		goTime += Time.deltaTime*2.0f;
		shopContainer.localPosition = new Vector3(Mathf.Lerp(shopContainer.localPosition.x,newPos,goTime),shopContainer.localPosition.y,shopContainer.localPosition.z);

		//scale
		if(scaledShopCard){
			// scaleTime reaches 1 after about a third of a second, so the selected card settles at
			// 0.85 × 0.85 × 0.75.
			scaleTime += Time.deltaTime*3;
			scaledShopCard.localScale = Vector3.Lerp(scaledShopCard.localScale,new Vector3(0.85f,0.85f,0.75f),scaleTime);
		}

		//android only
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Leaves at once, skipping setNewScene's fade, shopkeeper reaction and bossNext
			// handling.
			Application.LoadLevel("menu");
		}

		//drag
		if(Input.GetMouseButtonDown(0)){
			startTouch();
		}

		// Sampled every frame while held, including the press frame, so endTouch always has a
		// position from this press.
		if(Input.GetMouseButton(0)){
			endTouchPos = Input.mousePosition;
		}

		if(Input.GetMouseButtonUp(0)){
			endTouch();
		}

		// touchCount measures how long the current press has lasted.
		if(isTouching == true){
			touchCount += Time.deltaTime;
		}
	}

	//drag touch
	public void startTouch(){
		startTouchPos = Input.mousePosition;
		isTouching = true;
	}

	/// <summary>
	/// A swipe counts only when the horizontal distance exceeds 25 pixels and the press lasted
	/// under 0.33 s. Dragging leftward gives a positive difference and moves to the next page.
	/// Example: start x 400, end x 300 within 0.2 s gives distance 100 and horizontalDrag 100, so
	/// scrollRight runs. A tap or slow drag does nothing here.
	/// </summary>
	public void endTouch(){
		float horizontalDrag = startTouchPos.x - endTouchPos.x;
		float swipeDistance = Vector2.Distance(new Vector2(startTouchPos.x,0),new Vector2(endTouchPos.x,0));
		if(swipeDistance > 25 && touchCount < 0.33f){
			if(horizontalDrag > 0){
				scrollRight();
			}
			if(horizontalDrag < 0){
				scrollLeft();
			}
		}

		// Cleared whether or not the press counted as a swipe.
		isTouching = false;
		touchCount = 0;
	}

	//add shopping list
	public void addShoppingList(){
		Debug.Log("add shopping list called");
		// Refilled in shopItems order so that index i matches shopItems[i].
		itemArray = new UnityScript.Lang.Array();
		for(int i = 0; i < shopItems.Length; i++){
			RectTransform thisCard = Instantiate(shopCard,shopCard.transform.position + new Vector3(0,0,100),Quaternion.Euler(0,0,0));
			itemArray.Add(thisCard.gameObject);
			thisCard.SetParent(shopContainer,false);
			// With SetParent(…, false) the card keeps its local values, then x is overwritten to
			// space cards scrollScale apart, e.g. card 4 at 800. Three cards per page make a page
			// 600 wide, the same step used in newPos.
			thisCard.localPosition = new Vector3((i*scrollScale)-startChange,thisCard.localPosition.y,thisCard.localPosition.z);
			// Naming the card after the item id lets showItemInfo find it with Find(id) and lets
			// updateConnection match it.
			thisCard.name = shopItems[i].id;
			updateShoppingList(i);
		}
	}

	//update list info when purchase
	public void updateShoppingList(int i){

		GameObject card = itemArray[i] as GameObject;
		Transform thisName = card.transform.Find("name");
		Transform thisPrice = card.transform.Find("price");
		Transform thisIcon = card.transform.Find("icon");
		Transform signButton = card.transform.Find("sign");
		Transform getPurchased = card.transform.Find("purchased");

		// The icon is transparent unless the locked branch below gives it the lock sprite at full
		// alpha.
		thisIcon.GetComponent<UnityEngine.UI.Image>().color = new Vector4(thisIcon.GetComponent<UnityEngine.UI.Image>().color.r,thisIcon.GetComponent<UnityEngine.UI.Image>().color.g,thisIcon.GetComponent<UnityEngine.UI.Image>().color.b,0);
		thisName.GetComponent<UnityEngine.UI.Text>().text = shopItems[i].name;
		thisPrice.GetComponent<UnityEngine.UI.Text>().text = shopItems[i].price.ToString();
		// Cards are unlocked or locked by level; the owned check after this block then overrides
		// the price and sign of either state.
		if(shopItems[i].requiredLevel <= playerLevel){
			//set item as unlocked
			if(!shopItems[i].spawned){
				// The spawned flag keeps the model from being created again, since this method
				// reruns after every purchase and coin gain.
				shopItems[i].spawned = true;
				GameObject model = Instantiate(shopItems[i].model,card.transform.position,Quaternion.Euler(270,0,0));
				// Parented to the card so the model moves with the container while scrolling.
				model.transform.parent = card.transform;
				model.transform.localPosition = new Vector3(0,-60,100);
			}
			// checkPurchase reads the saved coins, not coinAmount. Unaffordable prices turn red,
			// affordable ones dark grey; the sign is yellow either way.
			if(!checkPurchase(shopItems[i].price)){
                signButton.GetComponent<UnityEngine.UI.Image>().color = Color.yellow;
                thisPrice.GetComponent<UnityEngine.UI.Text>().color = Color.red;
            }
			else{
                signButton.GetComponent<UnityEngine.UI.Image>().color = Color.yellow;
                thisPrice.GetComponent<UnityEngine.UI.Text>().color = new Vector4(0.25f,0.25f,0.25f,1);
            }
		}
		else{
			//set item as locked
			thisName.GetComponent<UnityEngine.UI.Text>().color = new Vector4(thisName.GetComponent<UnityEngine.UI.Text>().color.r,thisName.GetComponent<UnityEngine.UI.Text>().color.g,thisName.GetComponent<UnityEngine.UI.Text>().color.b,0.5f); 
			thisName.GetComponent<UnityEngine.UI.Text>().text = shopItems[i].name;
			thisPrice.GetComponent<UnityEngine.UI.Text>().color = new Vector4(thisPrice.GetComponent<UnityEngine.UI.Text>().color.r,thisPrice.GetComponent<UnityEngine.UI.Text>().color.g,thisPrice.GetComponent<UnityEngine.UI.Text>().color.b,0.5f); 
			thisIcon.GetComponent<UnityEngine.UI.Image>().sprite = lockImage;
			thisIcon.GetComponent<UnityEngine.UI.Image>().color = new Vector4(thisIcon.GetComponent<UnityEngine.UI.Image>().color.r,thisIcon.GetComponent<UnityEngine.UI.Image>().color.g,thisIcon.GetComponent<UnityEngine.UI.Image>().color.b,1);
			signButton.GetComponent<UnityEngine.UI.Image>().color = new Vector4(0.5f,0,0,1); //red
			thisPrice.GetComponent<UnityEngine.UI.Text>().color = Color.red;
			// Locked cards show the required level in place of the price, e.g. "Lvl 5".
			thisPrice.GetComponent<UnityEngine.UI.Text>().text = "Lvl "+shopItems[i].requiredLevel;
		}

		// Any positive value stored under the item's id counts as owned; purchaseItem stores 1.
		if(PlayerPrefs.GetInt(shopItems[i].id) > 0){
			getPurchased.GetComponent<UnityEngine.UI.Text>().enabled = true;
			thisPrice.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
			signButton.GetComponent<UnityEngine.UI.Image>().enabled = false;
		}
	}

	//scroll to new panels
	public void scrollRight(){
		// The page only advances below the limit; arrows and tvos status are refreshed either way.
		int scrollLimit = getScrollLimit();
		if(scrollPos < scrollLimit){
			scrollPos += 1;
			if(tvosShop){
				tvosShop.SendMessage("scrollStatus",scrollPos,SendMessageOptions.DontRequireReceiver);
			}
			PlayerPrefs.SetInt("scrollPos",scrollPos);
			// Example: scrollPos 2 gives -(2 × 200 × 3) - 200 = -1400; each page is 600 units
			// further left, with a fixed -200 shift on all pages.
			newPos = -(scrollPos*scrollScale*itemLength) - scrollScale;
			// Resetting goTime makes Update glide to the new page instead of snapping.
			goTime = 0;
		}
		updateArrows();
		//tvos
		tvosArrowStatus();
	}

	public void scrollLeft(){
		if(scrollPos > 0){
			scrollPos -= 1;
			if(tvosShop){
				tvosShop.SendMessage("scrollStatus",scrollPos,SendMessageOptions.DontRequireReceiver);
			}
			PlayerPrefs.SetInt("scrollPos",scrollPos);
			// Same formula as scrollRight; scrollPos 0 gives -200.
			newPos = -(scrollPos*scrollScale*itemLength) - scrollScale;
			goTime = 0;
		}
		updateArrows();
		//tvos
		tvosArrowStatus();
	}

	//get first position based on last visit
	public void updateScroll(){
		// Same offset as the scroll methods, but goTime 1 makes the saved page appear at once on
		// entry.
		newPos = -(scrollPos*scrollScale*itemLength) - scrollScale;
		goTime = 1;
	}

	//get scroll limit
	public int getScrollLimit(){
		// Returns the last page index. Example: 7 items give 7/3 = 2.33, plus 0.33 = 2.67, which
		// rounds to 3, minus 1 = 2 (pages 0–2). 6 items give 2.33, which rounds to 2, so the limit
		// is 1. With no items the result is -1, so the right arrow stays hidden.
		int getLimit = Mathf.FloorToInt(Mathf.Round((shopItems.Length/itemLength) + 0.33f))-1;
		return getLimit;
	}

	//update arrows
	public void updateArrows(){
		if(scrollPos <= 0){
			leftArrow.SetActive(false);
		}
		else{
			leftArrow.SetActive(true);
		}

		if(scrollPos >= getScrollLimit()){
			rightArrow.SetActive(false);
		}
		else{
			rightArrow.SetActive(true);
		}
		// Every page change clears the selection, hiding the description and buy panel of a card
		// that may now be off-screen.
		showItemInfo(string.Empty);
	}
	
	//update items
	public void clickedItem(int num){
		// A page holds itemLength cards, so card num of the page is item num + scrollPos*itemLength.
		if(num + (scrollPos*(int)itemLength) < shopItems.Length){
			// Example: slot 2 on page 1 is item 2 + 1 × 3 = 5; slots past the end of a short last
			// page are ignored.
			showItemInfo(shopItems[num + (scrollPos*(int)itemLength)].id);
		}
		else{
			return;
		}
	}

	//try to purchase item
	public void clickedPurchase(int num){
		// Buys only when all three hold: saved coins at least the price, level reached, and no
		// owned flag stored.
		if(checkPurchase(shopItems[num + (scrollPos*(int)itemLength)].price) && shopItems[num + (scrollPos*(int)itemLength)].requiredLevel <= playerLevel && PlayerPrefs.GetInt(shopItems[num + (scrollPos*(int)itemLength)].id) == 0){
			purchaseItem(shopItems[num + (scrollPos*(int)itemLength)].id);
		}
	}

	//check if player can buy
	public bool checkPurchase(int price){
		// An equal balance is enough: 100 coins and price 100 return true.
		int getCoins = PlayerPrefs.GetInt("coins");
		if(getCoins >= price){
			return true;
		}
		else{
			return false;
		}
	}

	//press purchase button on panel
	public void pressedPurchaseButton(){
		// No price, level or ownership test runs here; showItemInfo enables the buy outline and
		// text only for items that pass those tests.
		purchaseItem(lastItemSelected);
	}

	//check tvos arrows
	public void tvosArrowStatus(){
		// Reports true only when past the first page; the right edge is not reported here.
		if(tvosShop){
			//check to see if arrows should be active
			if(scrollPos > 0){
				tvosShop.SendMessage("arrowStatus",true,SendMessageOptions.DontRequireReceiver);
			}
			else{
				tvosShop.SendMessage("arrowStatus",false,SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	//actually purchase item
	public void purchaseItem(string id){
		// While a coin animation runs, the call is dropped, not queued.
		if(canBuy == true){
			boughtItem = true;

			// Plain SendMessage, so the shopkeeper's parent needs a doHappy receiver or Unity logs
			// an error.
			shopKeeper.transform.parent.SendMessage("doHappy");

			Debug.Log("Item Purchased: " +id);
			for(int i = 0; i < shopItems.Length; i++){
				// Only the first item with a matching id is bought.
				if(id == shopItems[i].id){
					// The owned flag is written first so the card refresh and showItemInfo below
					// already treat the item as owned.
					PlayerPrefs.SetInt(shopItems[i].id,1);
					StartCoroutine(removeCoins(shopItems[i].price));
					// Saves the final balance at once from coinAmount. removeCoins has not lowered
					// it yet, because it pauses at its first coin before any decrement. Example:
					// 500 coins and price 120 save 380 now, while the display counts down over the
					// next frames.
					PlayerPrefs.SetInt("coins",coinAmount-shopItems[i].price);
					for(int j = 0; j < shopItems.Length; j++){
						updateShoppingList(j);
					}
					showItemInfo(shopItems[i].id);
					// Only the first item with a matching id is bought.
					break;
				}
			}

			GameObject getAndroid = GameObject.Find("AndroidLeaderboard");
			if(getAndroid){
				getAndroid.SendMessage("submitEvent","buyPerk",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	//show item information
	public void showItemInfo(string id){
		if(tvosShop){
			tvosShop.SendMessage("scrollStatus",scrollPos,SendMessageOptions.DontRequireReceiver);
		}
		//reset last selected
		if(scaledShopCard){
			// The previously selected card snaps back to 0.75 before a new one starts growing.
			scaledShopCard.localScale = new Vector3(0.75f,0.75f,0.75f);
			scaledShopCard = null;
		}
		if(showDesc == true){
			beginText.enabled = false;
			// The click sound is played only for a real selection, not for the clears made on page
			// changes.
			if(id != string.Empty){
				GetComponent<AudioSource>().PlayOneShot(buttonSound);
			}
		}
		else{
			showDesc = true;
		}

		//turn off all buttons etc if passed empty string
		if(id == string.Empty){
			// With no card named by an empty id, updateConnection dims every card.
			updateConnection(string.Empty);
			buyOutline.enabled = false;
			buyText.enabled = false;
			priceCoin.enabled = false;
			priceText.enabled = false;
			description.text = string.Empty; 
		}
		else{
			//android only - track event
			GameObject getAndroid = GameObject.Find("AndroidLeaderboard");
			if(getAndroid){
				getAndroid.SendMessage("submitEvent","clickShopItem",SendMessageOptions.DontRequireReceiver);
			}

			//set last item
			lastItemSelected = id;

			//updatedesc
			string getDesc = null;

			// The matching item is found by id; the loop stops early only for owned items.
			for(int i = 0; i < shopItems.Length; i++){
				if(id == shopItems[i].id){

					//update last selected
					RectTransform findCard = shopContainer.transform.Find(id) as RectTransform;
					// If no card has that name, the grow animation is skipped but the panel is
					// still filled.
					if(findCard){
						scaledShopCard = findCard;
						scaleTime = 0;
					}

					updateConnection(id);
					//decide language
					string getLanguage = Application.systemLanguage.ToString();
					getDesc = shopItems[i].description;
					if(getLanguage == "French"){
						getDesc = shopItems[i].frenchDesc;
					}
					if(getLanguage == "German"){
						getDesc = shopItems[i].germanDesc;
					}
					if(getLanguage == "Spanish"){
						getDesc = shopItems[i].spanishDesc;
					}
					if(getLanguage == "Italian"){
						getDesc = shopItems[i].italianDesc;
					}
					// A localized description left empty falls back to the English one.
					if(getDesc == string.Empty){
						getDesc = shopItems[i].description;
					}

					// Owned items show only their description, with no price or buy controls.
					if(PlayerPrefs.GetInt(shopItems[i].id) > 0){
						buyOutline.enabled = false;
						buyText.enabled = false;
						priceCoin.enabled = false;
						priceText.enabled = false;
						description.text = getDesc;
						break;
					}
					else if(checkPurchase(shopItems[i].price) && shopItems[i].requiredLevel <= playerLevel){
						// Affordable and unlocked: buy controls are shown with a yellow price.
						buyOutline.enabled = true;
						buyText.enabled = true;
						priceCoin.enabled = true;
						priceText.enabled = true;
						priceText.color = Color.yellow;
						priceText.text = shopItems[i].price.ToString();
						description.text = getDesc;
					}
					else{
						// Too expensive or locked: the price turns red and the buy outline stays
						// hidden.
						buyOutline.enabled = false;
						buyText.enabled = false;
						priceCoin.enabled = true;
						priceText.enabled = true;
						priceText.color = Color.red;
						priceText.text = shopItems[i].price.ToString();
						// The "Unlocks at level" text is added only while the level is not reached.
						description.text = getDesc;
						// Example: requiredLevel 8 appends " Unlocks at level 8.".
						if(shopItems[i].requiredLevel > playerLevel)
							description.text += " Unlocks at level " + shopItems[i].requiredLevel +".";
					}
				}
			}
		}
	}

	//stroke connection
	public void updateConnection(string id){
		// The loop runs over shopItems.Length but reads itemArray, so both must be the same
		// length. The matching card gets a white background and all others dark grey.
		for(int i = 0; i < shopItems.Length; i++){

			GameObject card = itemArray[i] as GameObject;
			Transform thisBack = card.transform.Find("background");

			if(card.name == id){
				thisBack.GetComponent<UnityEngine.UI.Image>().color = Color.white;
			}
			else{
				thisBack.GetComponent<UnityEngine.UI.Image>().color = new Vector4(0.25f,0.25f,0.25f,1);
			}
		}
	}

	//remove coins
	public IEnumerator removeCoins(int amount){
		// Coins are spawned, one per frame, only while i is below both 50 and a quarter of the
		// amount; the remaining decrements then finish within a single frame. Example: 100 gives
		// 25 coins over 25 frames, then the other 75 at once; 400 stops at 50 spawned coins.
		GetComponent<AudioSource>().PlayOneShot(coinSound);
		canBuy = false;
		for(int i = 0; i < amount; i++){
			if(i < 50 && i < amount * 1.0f / 4.0f){
				spawner.spawnCoin();
				yield return typeof(WaitForEndOfFrame);
			}
			coinAmount -= 1;
			playerCoins.text = coinAmount.ToString();
		}
		// For a purchase this saves the same figure purchaseItem already stored.
		PlayerPrefs.SetInt("coins",coinAmount);
		playerCoins.text = coinAmount.ToString();
		canBuy = true;
	}

	//add coins
	public IEnumerator addCoins(int amount){
		// Mirrors removeCoins, counting up; canBuy stays false until the total is saved.
		GetComponent<AudioSource>().PlayOneShot(coinSound);
		canBuy = false;
		for(int i = 0; i < amount; i++){
			if(i < 50 && i < amount * 1.0f / 4.0f){
				spawner.spawnCoin();
				yield return typeof(WaitForEndOfFrame);
			}
			coinAmount += 1;
			playerCoins.text = coinAmount.ToString();
		}
		PlayerPrefs.SetInt("coins",coinAmount);
		playerCoins.text = coinAmount.ToString();
		// Cards are refreshed after the save because newly affordable items change their price
		// colour.
		for(int i = 0; i < shopItems.Length; i++){
			updateShoppingList(i);
		}
		canBuy = true;
	}

	//leave shop
	public void sceneLevelLoad(){
		StartCoroutine(setNewScene());
	}

	public IEnumerator setNewScene(){
		// With nothing bought, doMad is broadcast to the shopkeeper's parent and all its children.
		if(boughtItem == false){
			shopKeeper.transform.parent.BroadcastMessage("doMad");
		}
		fader.transform.SendMessage("doFadeOut");
		// Waits 1.05 s after starting the fade before loading the next scene.
		yield return new WaitForSeconds(1.05f);
		if(PlayerPrefs.GetInt("isGameOver") == 0){
			string getLevel = PlayerPrefs.GetString("shopLoadScene");
			// A set bossNext flag is cleared and sends play to the boss scene instead of the saved
			// one; game over always goes to the menu.
			if(PlayerPrefs.GetInt("bossNext") == 0){
				Application.LoadLevel(getLevel);
			}
			else{
				PlayerPrefs.SetInt("bossNext",0);
				Application.LoadLevel("boss");
			}
		}
		else{
			Application.LoadLevel("menu");
		}
	}

	//open and close IAP panel
	public void openCoinPanel(){
		//update for remove ads
		if(PlayerPrefs.GetInt("dsrmvd1") > 0){
			// Once this stored flag is positive, the remove-ads entry becomes invisible and
			// unclickable, and the ad button gets new text and icon.
			removeText.color = new Color(removeText.color.r,removeText.color.g,removeText.color.b,0);
			removeIcon.color = new Color(removeIcon.color.r,removeIcon.color.g,removeIcon.color.b,0);
			removeButton.raycastTarget = false;
			adText.text = "FREE COINS\nGet 100 Coins!";
			adIcon.sprite = replaceAdIcon;
		}

		getCoinsObj.SetActive(true);
		GetComponent<AudioSource>().PlayOneShot(buttonSound);

		GameObject getAndroid = GameObject.Find("AndroidLeaderboard");
		if(getAndroid){
			getAndroid.SendMessage("submitEvent","openIAP",SendMessageOptions.DontRequireReceiver);
		}
	}
	public void closeCoinPanel(){
		getCoinsObj.SetActive(false);
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
	}

	//watch an ad
	public void watchAdForCoins(){
		// In both branches the ad button is dimmed and disabled after the press.
		GameObject thisAd = GameObject.Find("adManager");
		StartCoroutine(textAnimation(adText));
		if(thisAd){
			adText.color = new Color(adText.color.r,adText.color.g,adText.color.b,0.25f);
			adIcon.color = new Color(adIcon.color.r,adIcon.color.g,adIcon.color.b,0.25f);
			adButton.SetActive(false);
			GameObject getAndroid = GameObject.Find("AndroidLeaderboard");
			if(getAndroid){
				getAndroid.SendMessage("submitEvent","watchCoinAd",SendMessageOptions.DontRequireReceiver);
			}
			// Broadcast to the adManager object and its children, passing this object as the
			// argument.
			thisAd.BroadcastMessage("ForceRewardedAd",this.gameObject);
			GetComponent<AudioSource>().PlayOneShot(buttonSound);
		}
		else{
			adText.color = new Color(adText.color.r,adText.color.g,adText.color.b,0.25f);
			adIcon.color = new Color(adIcon.color.r,adIcon.color.g,adIcon.color.b,0.25f);
			adButton.SetActive(false);
		}
	}

	//iap
	public void buyCoinSack(){
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
		StartCoroutine(textAnimation(coinText));
		// androidIAP is looked up by name in Start; plain SendMessage needs a receiver there.
		androidIAP.SendMessage("purchaseCoinSack");
		GameObject getAndroid = GameObject.Find("AndroidLeaderboard");
		if(getAndroid){
			getAndroid.SendMessage("submitEvent","1000coins",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void buyCoinChest(){
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
		StartCoroutine(textAnimation(chestButton));
		androidIAP.SendMessage("purchaseCoinChest");
		GameObject getAndroid = GameObject.Find("AndroidLeaderboard");
		if(getAndroid){
			getAndroid.SendMessage("submitEvent","5000coins",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void buyEpicWeapons(){
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
		StartCoroutine(textAnimation(epicButton));
		androidIAP.SendMessage("purchaseEpicWeapons");
	}
	public void buyRemoveAds(){
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
		StartCoroutine(textAnimation(removeText));
		androidIAP.SendMessage("purchaseRemoveAds");
		// Reopens the panel after 0.1 s so openCoinPanel reads the stored flag again and hides the
		// remove-ads entry if it is set.
		StartCoroutine(refreshPanel());
	}
	public IEnumerator refreshPanel(){
		yield return new WaitForSeconds(0.1f);
		openCoinPanel();
	}

	//rate app
	public void rateApp(){
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
		StartCoroutine(textAnimation(rateText));
		// Opens the app's store listing through a market URL.
		Application.OpenURL("market://details?id=com.example.hammerbomb");
	}

	//return ad status
	public void returnShopStatus(bool state){
		// Only false changes anything, dimming and disabling the ad button; true leaves it as it
		// is.
		if(state == false){
			adText.color = new Color(adText.color.r,adText.color.g,adText.color.b,0.25f);
			adIcon.color = new Color(adIcon.color.r,adIcon.color.g,adIcon.color.b,0.25f);
			adButton.SetActive(false);
		}
	}

	//add coins when finished ad
	public IEnumerator adFinished(){
		// Closes the panel, waits 0.25 s, then adds 100 coins through addCoins, which also
		// refreshes the cards.
		Debug.Log("Ad Finished! Should add coins now");
		closeCoinPanel();
		yield return new WaitForSeconds(0.25f);
		StartCoroutine(addCoins(100));
		yield break;
	}

	//add coins via IAP
	public void iapAddCoins(int amount){
		// While the count runs, canBuy blocks purchases.
		StartCoroutine(addCoins(amount));
	}

	//text flash animation for buttons
	public IEnumerator textAnimation(UnityEngine.UI.Text txt){
		// The text dims to 25% for 0.1 s, then returns to the alpha captured here.
		float origAlpha = txt.color.a;
		txt.color = new Color(txt.color.r,txt.color.g,txt.color.b,0.25f);
		yield return new WaitForSeconds(0.1f);
		txt.color = new Color(txt.color.r,txt.color.g,txt.color.b,origAlpha);
		yield break;
	}
}
