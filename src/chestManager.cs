/*
 * Runs a treasure chest that opens on its first interaction, swings its lid and releases coins, a
 * possible key and heart, and then either a weapon the player takes on a second interaction or a
 * quest book. Start picks the weapon index and restores an already-opened state from PlayerPrefs
 * ("chestId" plus the chest number set to 2, or "bossDead" for the boss chest). callEvent handles
 * both interactions: the first starts spawnRewards, or rarely swaps the chest for a bunny, and
 * that coroutine ends in setReward or setQuest. Those coroutines only set the flags open,
 * showReward, showBook, canGrabReward and dropTime, and Update reads these flags every frame to
 * animate the lid and the rising item.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class chestManager : MonoBehaviour
{
	public GameObject[] rewards;
	public chestWeapon[] weapons;
	public GameObject questBook;
	public chestModels[] types;
	public GameObject bottom;
	public GameObject top;
	public Transform chestHinge;
	public AudioClip openSound;
	public AudioClip rewardSound;
	public bool tutorial;
	public bool tutorialHammer;
	public bool bossChest;
	public GameObject bossSpawner;
	public GameObject bunny;
	public GameObject bunnyParticle;
	public bool debugQuests;
	
	private bool open;
	private float goTime;
	/// <summary>
	/// Stays -1 until setReward stores the index of the weapon on display, and Update and callEvent
	/// use it as an index into weapons.
	/// </summary>
	private int dropChoice = -1;
	private bool showReward;
	private float dropTime;
	private bool canGrabReward;
	private bool isGoldChest;
	/// <summary>
	/// Weapon index picked once in Start, so the chest offers the same weapon whenever the reward
	/// is shown.
	/// </summary>
	private int randItem;
	private bool showBook;
	private bool forcingWeapon;
	private bool forcingQuest;
	private RaycastHit hit;
	/// <summary>
	/// Keeps its default of 0 when setupChestId does not run or finds no mazeManager, and that
	/// value still goes into the "chestId" key when the chest opens.
	/// </summary>
	private int chestNum;
	
	public virtual IEnumerator Start ()
	{
		transform.name = "chest";
		randItem = getValidWeapon();
		isGoldChest = false;
		// Resets the chest to look ordinary; gold chests switch later through setGoldChest.
		updateChestType(0);
		yield return new WaitForSeconds(0.25f);
		// The collider stays off until 0.25 s after spawn, so the chest cannot be interacted with
		// before this point.
		GetComponent<BoxCollider>().enabled = true;
		if (!tutorial && !tutorialHammer && !bossChest)
			setupChestId();
		// A boss chest after the boss is dead is shown open with no reward to take, because
		// canGrabReward is false.
		if (bossChest && PlayerPrefs.GetInt("bossDead") > 0)
		{
			open = true;
			canGrabReward = false;
			// Resetting goTime to 0 makes Update animate the lid open again from its current
			// angle.
			goTime = 0f;
		}
	}
	
	public virtual void setupChestId ()
	{
		GameObject getManager = GameObject.Find("mazeManager");
		if (getManager)
			chestNum = getManager.GetComponent<mazeManager>().getChestId();
		else
			return;
		// A stored value of 2 marks a chest that was already looted, and spawnRewards and
		// spawnBunny write that value.
		if (PlayerPrefs.GetInt("chestId" + chestNum.ToString()) == 2)
		{
			open = true;
			canGrabReward = false;
			goTime = 0f;
			if (transform.parent != null)
				transform.parent.transform.BroadcastMessage("activateMapSquare", Color.yellow, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual int getValidWeapon ()
	{
		bool loop = false;
		int randomValue = default(int);
		// Rerolls until the weapon has no playerPref or that pref is above 0, which skips weapons
		// that are not unlocked; boss chests also skip "vision1".
		while (!(loop))
		{
			randomValue = UnityEngine.Random.Range(0, weapons.Length);
			if (weapons[randomValue].playerPref == string.Empty || PlayerPrefs.GetInt(weapons[randomValue].playerPref) > 0)
				if (!bossChest || weapons[randomValue].playerPref != "vision1")
					loop = true;
		}
		return randomValue;
	}
	
	public virtual IEnumerator setGoldChest ()
	{
		// If another script starts this before Start has run, the delay keeps Start's
		// updateChestType(0) and isGoldChest = false from undoing the gold look.
		yield return new WaitForSeconds(0.1f);
		isGoldChest = true;
		updateChestType(1);
	}
	
	public virtual void updateChestType ( int type  )
	{
		// A type with no entry in types leaves the current meshes and materials unchanged.
		if (type < types.Length)
		{
			bottom.GetComponent<MeshFilter>().mesh = types[type].chestBottomModel;
			bottom.GetComponent<Renderer>().material = types[type].chestBottomMaterial;
			top.GetComponent<MeshFilter>().mesh = types[type].chestTopModel;
			top.GetComponent<Renderer>().material = types[type].chestTopMaterial;
		}
	}
	
	public virtual void Update ()
	{
		if (open)
		{
			// goTime is the lerp factor, so the lid reaches 80° once goTime hits 1, which at 1.25
			// per second takes about 0.8 s.
			goTime += Time.deltaTime * 1.25f;
			chestHinge.eulerAngles += new Vector3(Mathf.LerpAngle(chestHinge.eulerAngles.x, 80f, goTime) - chestHinge.eulerAngles.x, 0f, 0f);
		}
		if (showReward)
		{
			dropTime += Time.deltaTime * 0.5f;
			// Lerps the shown weapon up toward a local y of 1.4 by the growing dropTime factor, so
			// it eases in and settles after about 2 s.
			weapons[dropChoice].@object.transform.localPosition += new Vector3(0f, Mathf.Lerp(weapons[dropChoice].@object.transform.localPosition.y, 1.4f, dropTime) - weapons[dropChoice].@object.transform.localPosition.y, 0f);
			// Adds Time.deltaTime * 90 to the yaw, a steady spin of 90° per second.
			weapons[dropChoice].@object.transform.eulerAngles += new Vector3(0f, weapons[dropChoice].@object.transform.eulerAngles.y + Time.deltaTime * 90 - weapons[dropChoice].@object.transform.eulerAngles.y, 0f);
		}
		if (showBook)
		{
			// dropTime is shared with the weapon rise and is reset by setQuest and putAwayItem, so
			// each rise or drop starts slowly.
			dropTime += Time.deltaTime * 0.5f;
			this.questBook.transform.localPosition += new Vector3(0f, Mathf.Lerp(this.questBook.transform.localPosition.y, 1.4f, dropTime) - this.questBook.transform.localPosition.y, 0f);
		}
		else
			if (this.questBook && !showReward)
			{
				// Once the book is put away, and no weapon is showing, it sinks back to a local y
				// of -0.2.
				dropTime += Time.deltaTime * 0.5f;
				this.questBook.transform.localPosition += new Vector3(0f, Mathf.Lerp(this.questBook.transform.localPosition.y, -0.2f, dropTime) - this.questBook.transform.localPosition.y, 0f);
			}
	}
	
	public virtual void autoCallEvent ()
	{
		if (!open)
			callEvent();
	}
	
	public virtual void callEvent ()
	{
		// The first call opens the chest; later calls hand over the weapon or open the quest book.
		if (!open)
		{
			if (transform.parent != null)
				transform.parent.transform.BroadcastMessage("activateMapSquare", Color.yellow, SendMessageOptions.DontRequireReceiver);
			open = true;
			GetComponent<AudioSource>().PlayOneShot(openSound);
			// Range(0, 18) gives 0 to 17, so a bunny replaces the rewards 1 time in 18, and only
			// for a non-gold chest outside the "boss" scene.
			int randBunny = UnityEngine.Random.Range(0, 18);
			if (randBunny == 0 && !isGoldChest && Application.loadedLevelName != "boss")
				if (bunny)
					spawnBunny();
				else
					StartCoroutine(spawnRewards());
			else
				StartCoroutine(spawnRewards());
		}
		else
			if (canGrabReward)
				if (!showBook)
				{
					int randRarity = default(int);
					// Rarity 6 for gold chests and 3 otherwise, passed to the player's
					// weaponsManager with the chosen weapon index.
					if (isGoldChest)
						randRarity = 6;
					else
						randRarity = 3;
					GameObject.Find("Player").GetComponent<weaponsManager>().updateWeaponChoice(dropChoice, randRarity);
					canGrabReward = false;
					for (int i = 0; i < weapons.Length; i++)
						weapons[i].@object.SetActive(false);
					// Disabling the component stops Update, so no animation runs once the weapon
					// is taken.
					this.enabled = false;
				}
				else
					this.questBook.SendMessage("openBook");
	}
	
	public virtual void spawnBunny ()
	{
		// Marks the chest as looted before the chest object is destroyed.
		PlayerPrefs.SetInt("chestId" + chestNum.ToString(), 2);
		GameObject getUI = GameObject.Find("uiManager");
		if (getUI)
			getUI.SendMessage("addExperience", 20, SendMessageOptions.DontRequireReceiver);
		Instantiate(bunny, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.Euler(0f, 0f, 0f));
		Instantiate(bunnyParticle, transform.position, bunnyParticle.transform.rotation);
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public virtual IEnumerator spawnRewards ()
	{
		// The chest is saved as looted at the start, before any coin is spawned.
		PlayerPrefs.SetInt("chestId" + chestNum.ToString(), 2);
		GetComponent<AudioSource>().PlayOneShot(rewardSound);
		if (!bossChest)
		{
			GameObject getUI = GameObject.Find("uiManager");
			if (getUI)
				getUI.SendMessage("addExperience", 20, SendMessageOptions.DontRequireReceiver);
			int randCoins = default(int);
			int getLoot1 = PlayerPrefs.GetInt("looter1") * 5;
			int getLoot2 = PlayerPrefs.GetInt("looter2") * 5;
			int getLoot3 = PlayerPrefs.GetInt("looter3") * 5;
			// Each looter pref level adds 5; for example looter1 = 1 and looter2 = 1 give min =
			// 10, so a normal chest drops Range(15, 21), which is 15 to 20 coins since the int
			// upper bound is excluded.
			int min = getLoot1 + getLoot2 + getLoot3;
			if (isGoldChest)
				randCoins = UnityEngine.Random.Range(15 + min, 31 + min);
			else
				randCoins = UnityEngine.Random.Range(5 + min, 11 + min);
			if (tutorial)
				randCoins = 30;
			if (tutorialHammer)
				randCoins = 0;
			for (int i = 0; i < randCoins; i++)
			{
				GameObject getCoin = Instantiate(rewards[0], transform.position + new Vector3(UnityEngine.Random.Range(- 0.2f, 0.2f), 0.25f, UnityEngine.Random.Range(- 0.15f, 0.15f)), transform.rotation);
				// Stops the coins from colliding with the chest's own box so they can spray out of
				// it.
				Physics.IgnoreCollision(getCoin.GetComponent<BoxCollider>(), GetComponent<BoxCollider>());
				getCoin.GetComponent<Rigidbody>().AddForce((float) UnityEngine.Random.Range(- 50, 50), (float) UnityEngine.Random.Range(100, 200), (float) UnityEngine.Random.Range(- 50, 50));
				yield return new WaitForSeconds(0.05f);
			}
			int randKey = default(int);
			// Gold chests roll 0, which is below any nonzero keyChance, so they always drop a key
			// unless tutorialHammer sets the chance to 0.
			if (isGoldChest)
				randKey = 0;
			else
				randKey = UnityEngine.Random.Range(0, 100);
			int keyChance = 20;
			// Later locksmith levels override earlier ones, so the highest owned level sets the
			// chance: 20, 30, 40 or 50 percent.
			if (PlayerPrefs.GetInt("locksmith1") > 0)
				keyChance = 30;
			if (PlayerPrefs.GetInt("locksmith2") > 0)
				keyChance = 40;
			if (PlayerPrefs.GetInt("locksmith3") > 0)
				keyChance = 50;
			if (tutorialHammer)
				keyChance = 0;
			if (randKey < keyChance)
			{
				GameObject getKey = Instantiate(rewards[1], transform.position, transform.rotation);
				getKey.GetComponent<Rigidbody>().AddForce((float) UnityEngine.Random.Range(- 50, 50), (float) UnityEngine.Random.Range(150, 300), (float) UnityEngine.Random.Range(- 50, 50));
				yield return new WaitForSeconds(0.05f);
			}
			int randHeart = default(int);
			if (isGoldChest)
				randHeart = 0;
			else
				randHeart = UnityEngine.Random.Range(0, 100);
			// Uses the same scheme as the key: gold chests always drop a heart, and healer levels
			// raise the chance from 20 to 50 percent.
			int heartChance = 20;
			if (PlayerPrefs.GetInt("healer1") > 0)
				heartChance = 30;
			if (PlayerPrefs.GetInt("healer2") > 0)
				heartChance = 40;
			if (PlayerPrefs.GetInt("healer3") > 0)
				heartChance = 50;
			if (tutorialHammer)
				heartChance = 0;
			if (randHeart < heartChance)
			{
				GameObject getHeart = Instantiate(rewards[2], transform.position, transform.rotation);
				getHeart.GetComponent<Rigidbody>().AddForce((float) UnityEngine.Random.Range(- 50, 50), (float) UnityEngine.Random.Range(150, 300), (float) UnityEngine.Random.Range(- 50, 50));
				yield return new WaitForSeconds(0.05f);
			}
			if (!tutorial && !tutorialHammer)
			{
				GameObject getQuest = GameObject.Find("questManager");
				if (getQuest)
				{
					bool questActive = getQuest.GetComponent<questManager>().checkQuestActive();
					if (!(questActive))
					{
						// Values run from 0 to 3, and only 0 gives a quest, so a quest appears 1
						// time in 4 when none is active.
						int randQuest = UnityEngine.Random.Range(0, 4);
						if (forcingQuest)
						{
							randQuest = 0;
							Debug.Log("Should be forcing the quest");
						}
						// Checked after forcingQuest, so a forced weapon wins over a forced quest
						// by setting randQuest to 4, and index 2 is rerolled away.
						if (forcingWeapon)
						{
							randQuest = 4;
							Debug.Log("Should be forcing the weapon that is NOT a hammer");
							while (randItem == 2)
								randItem = getValidWeapon();
						}
						if (randQuest == 0)
							StartCoroutine(setQuest());
						else
							StartCoroutine(setReward(randItem));
					}
					else
						StartCoroutine(setReward(randItem));
				}
				else
					StartCoroutine(setReward(randItem));
			}
			else
			{
				// Tutorial chests give fixed weapons: index 0 for the tutorial and index 2 for the
				// hammer tutorial.
				if (tutorial)
					StartCoroutine(setReward(0));
				if (tutorialHammer)
					StartCoroutine(setReward(2));
			}
		}
		else
		{
			// A boss chest drops only the weapon and then tells the boss spawner that it was
			// opened.
			StartCoroutine(setReward(randItem));
			if (this.bossSpawner)
				this.bossSpawner.SendMessage("chestOpened", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual IEnumerator setReward ( int type  )
	{
		Debug.Log("Weapon type chosen: " + type);
		dropChoice = type;
		// Only the chosen weapon object is active, and the 0.25 s wait delays the rise and the
		// grab.
		for (int i = 0; i < weapons.Length; i++)
			if (i == dropChoice)
				weapons[i].@object.SetActive(true);
			else
				weapons[i].@object.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		showReward = true;
		dropTime = 0f;
		canGrabReward = true;
	}
	
	public virtual IEnumerator setQuest ()
	{
		this.questBook.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		showBook = true;
		dropTime = 0f;
		// canGrabReward set here sends the next callEvent to the book's openBook instead of
		// handing over a weapon.
		canGrabReward = true;
	}
	
	/// <summary>
	/// Hides the book, stopping it from being grabbed, and resets dropTime so Update lowers it
	/// smoothly.
	/// </summary>
	public virtual void putAwayItem ()
	{
		showBook = false;
		canGrabReward = false;
		dropTime = 0f;
	}
	
	public virtual void getBossSpawner ( GameObject other  )
	{
		this.bossSpawner = other;
	}
	
	public virtual void beatBoss ()
	{
		// Destroys every weapon object and leaves the chest open with nothing to take.
		if (bossChest)
		{
			showReward = false;
			canGrabReward = false;
			for (int i = 0; i < weapons.Length; i++)
			{
				UnityEngine.Object.Destroy(weapons[i].@object);
				Debug.Log("should have destroyed weapons");
			}
			open = true;
		}
	}
	
	public virtual void forceWeaponSpawn ()
	{
		forcingWeapon = true;
		Debug.Log("Chest forcing weapon spawn!", gameObject);
	}
	
	public virtual void forceQuestSpawn ()
	{
		forcingQuest = true;
		Debug.Log("Chest forcing quest spawn!", gameObject);
	}
}
