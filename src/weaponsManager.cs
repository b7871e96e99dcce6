/*
 * Tracks which weapon is equipped, how many uses each has, two storage slots, and the counts saved
 * in PlayerPrefs. Start restores the slots and quantities. updateWeaponChoice equips a picked-up
 * weapon and stashes the previous one in a free slot, while callEvent uses whatever is equipped
 * and spends quantity. updateWeapons then syncs the weapon objects, the uiManager display and the
 * saved counts, and pulls a weapon from a slot when nothing is equipped. The Hammer, read at
 * weapons[2], starts a timed run that Update counts down.
 */
using UnityEngine;
using System.Collections;

[System.Serializable()]
public class weaponsManager : MonoBehaviour 
{
	/// <summary>
	/// Indexed by weapon type, as passed to uiManager; Update, startHammer and stopHammer treat
	/// index 2 as the Hammer.
	/// </summary>
	public weapon[] weapons;
	public AudioClip equipSound;
	public bool tutorial;
	private bool hitObj = false;
	/// <summary>
	/// Seconds left in a hammer run: 16, or 4.5 when tutorial is set.
	/// </summary>
	private float hammerTime = 0f;
	private bool usingHammer = false;
	
	/// <summary>
	/// Each slot holds a weapon name and a count; a slot counts as empty when its quantity is 0,
	/// whatever its id.
	/// </summary>
	private storageSlot slot1;
	private storageSlot slot2;
	
	private bool usingTorch = false;
	private float torchCounter = 0f;
	private bool startedAnim = false;
	/// <summary>
	/// Set by switchWeapon just before it calls updateWeaponChoice, so a Hammer taken out of
	/// storage gains no extra use. It is cleared at the end of updateWeaponChoice.
	/// </summary>
	private bool fromSwitch = false;
	/// <summary>
	/// False during a melee cooldown started by resetUse; callEvent does nothing while it is false.
	/// </summary>
	private bool canUse = true;
	
	private int tvosSwitch = 1;
	
	public void Start()
	{
		slot1 = new storageSlot();
		slot2 = new storageSlot();
		
		slot1.quantity = 0;
		slot2.quantity = 0;

		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
		
		slot1.id = PlayerPrefs.GetString("slot1Id");
		slot1.quantity = PlayerPrefs.GetInt("slot1Quantity");
		slot2.id = PlayerPrefs.GetString("slot2Id");
		slot2.quantity = PlayerPrefs.GetInt("slot2Quantity");
		
		// Both slot icons are cleared first, then set again for any weapon whose name matches an
		// occupied slot.
		uiScript.updateSlots(0, -1);
		uiScript.updateSlots(1, -1);
			
		for(var i = 0; i < weapons.Length; i++)
		{						
			if(weapons[i].name == slot1.id && slot1.quantity > 0)
				uiScript.updateSlots(0, i);
			if(weapons[i].name == slot2.id && slot2.quantity > 0)
				uiScript.updateSlots(1, i);
				
			// On level 0 the saved count is zeroed before it is read back, so every weapon starts
			// with none.
			if(PlayerPrefs.GetInt("currentLevel") == 0)
				PlayerPrefs.SetInt(weapons[i].playerPrefs, 0);
				
			if(weapons[i].playerPrefs != string.Empty)
				weapons[i].quantity = PlayerPrefs.GetInt(weapons[i].playerPrefs);
			
			else if(weapons[i].name != "Hammer")
				Debug.LogWarning("No PlayerPrefs set up for: " + weapons[i].name);
			
			// Any weapon with saved stock starts equipped.
			if(weapons[i].quantity > 0)
				weapons[i].equipped = true;
		}
			
		updateWeapons();
	}
	
	public void Update()
	{
		if(usingHammer && weapons[2].equipped)
		{
			hammerTime -= Time.deltaTime;
			
			// startedAnim makes doHammerAnimation broadcast only once, when 2 seconds remain; at 0
			// stopHammer ends the run.
			if(hammerTime <= 2 && !startedAnim)
			{
				startedAnim = true;
				
				BroadcastMessage("doHammerAnimation", SendMessageOptions.DontRequireReceiver);
			}
			
			if(hammerTime <= 0)
				stopHammer();
		}
		
		if(usingTorch)
		{
			torchCounter += Time.deltaTime;
			
			// updateWeapons sets torchCounter to 10, so the next frame already exceeds it and the
			// torch fires at once, then about every 10 seconds.
			if(torchCounter > 10f)
			{
				callEvent();
				
				torchCounter = 0;
			}
				
		}
	}
	
	public virtual void playEquipSound()
	{
        GetComponent<AudioSource>().PlayOneShot(equipSound);
	}
	
	public virtual void checkPreviousWeapon()
	{
		for(var i = 0; i < weapons.Length; i++)	
		{
			if(weapons[i].name != "Hammer" && weapons[i].quantity > 0)
			{
				weapons[i].equipped = true;
				updateWeapons();
				return;
			}
		}
		
		updateWeapons();
	}
	
	public virtual void updateWeaponChoice(int type, int quantity)
	{
		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
		
		// If the same weapon already sits in an occupied slot, the pickup is added to that slot
		// and nothing else changes.
		if(checkStorage(weapons[type].name, quantity))
			return;
			
		for(var i = 0; i < weapons.Length; i++)
			if(weapons[i].equipped && i != type)
			{
				weapons[i].equipped = false;
				
				// Other equipped weapons go into a storage slot only when no hammer run is active;
				// otherwise updateWeapons later sets their count to 0.
				if(!usingHammer)
					storeWeapon(i, weapons[i].name, weapons[i].quantity);
			}
		
		weapons[type].equipped = true;	
		
		// A non-Hammer pickup adds its quantity plus three bonus counts from PlayerPrefs; for
		// example, 5 picked up with bonuses 1, 0 and 2 adds 8. A quantity of 0, as switchWeapon
		// passes, adds nothing. A Hammer pickup adds one use unless a run is active or the Hammer
		// came from a slot.
		if(weapons[type].name != "Hammer")
		{
			if(quantity > 0)
			{
				var quantityPref1 = PlayerPrefs.GetInt(weapons[type].quantityPref1);
				var quantityPref2 = PlayerPrefs.GetInt(weapons[type].quantityPref2);
				var quantityPref3 = PlayerPrefs.GetInt(weapons[type].quantityPref3);
				
				weapons[type].quantity += (quantity + quantityPref1 + quantityPref2 + quantityPref3);
			}
		}
		else if(!usingHammer && !fromSwitch)
				weapons[type].quantity++;
		
		playEquipSound();
			
		uiScript.updateWeapon(type, weapons[type].quantity);
			
		if(weapons[type].name == "Hammer")
		{
			// Equipping the Hammer ends any current invincible period and resets the timer, which
			// only counts down once startHammer sets usingHammer.
			weapons[type].@object.SetActive(true);
			
			BroadcastMessage("endInvincible");
			BroadcastMessage("endHammerTime");

			usingHammer = false;
			startedAnim = false;
			
			hammerTime = 16f;

			if(tutorial)
				hammerTime = 4.5f;

		}
		
		if(weapons[type].name == "Torch")
			usingTorch = true;
		else
			usingTorch = false;
		
		updateWeapons();
		
		fromSwitch = false;
	}
	
	/// <summary>
	/// Shows each equipped weapon and refreshes its UI count, and hides each unequipped weapon with
	/// its quantity set to 0, so unequipped stock survives only in a slot. It then saves and, if
	/// nothing is equipped, starts equipNewWeapon.
	/// </summary>
	public virtual void updateWeapons()
	{
		var playerHasWeapon = false;
		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
				
		for(var i = 0; i < weapons.Length; i++)	
		{
			if(weapons[i].equipped)
			{
				playerHasWeapon = true;
	
				// An equipped Hammer hides every other weapon object, but an equipped weapon later
				// in the array is shown again by its own iteration.
				if(weapons[i].name == "Hammer")
				{
					for(var k = 0; k < weapons.Length; k++)	
					{
						if(weapons[k].name != weapons[i].name)
							weapons[k].@object.SetActive(false);
					}
				}
				
				if(weapons[i].name == "Torch")
				{
					usingTorch = true;
					torchCounter = 10f;
				}
				
				uiScript.updateWeapon(i, weapons[i].quantity);
			
				weapons[i].@object.SetActive(true);
			}
			else
			{
				weapons[i].@object.SetActive(false);
				
				weapons[i].quantity = 0;
				
				if(weapons[i].name == "Hammer")
				{
					var playerHasHammer = false;
					
					BroadcastMessage("endInvincible");
					BroadcastMessage("endHammerTime");
					
					usingHammer = false;
					startedAnim = false;
					
					weapons[i].@object.SetActive(false);
					
					// This loop checks every weapon, so the UI weapon display is cleared only when
					// nothing at all is equipped.
					for(var j = 0; j < weapons.Length; j++)
						if(weapons[j].equipped)
							playerHasHammer = true;
							
					if(!playerHasHammer)
						uiScript.updateWeapon(-1, 0);
				}
			}
		}
		
		saveItems();
		
		if(!playerHasWeapon)
			StartCoroutine(equipNewWeapon());
	}
	
	public virtual IEnumerator equipNewWeapon()
	{
		// Waits one frame, then takes slot 1 if it holds anything, and slot 2 only when slot 1 is
		// empty.
		yield return null;
		
		if(slot1.quantity == 0)
		{
			if(slot2.quantity > 0)
				switchWeapon(2);
		}
		else
			switchWeapon(1);
	}
	
	public virtual bool checkStorage(string id, int quantity)
	{
		if(slot1.id == id && slot1.quantity > 0)
		{
			// A matching Hammer slot always gains exactly one use, whatever quantity was passed.
			// Returning true tells updateWeaponChoice that the pickup has been absorbed.
			if(slot1.id == "Hammer")
				quantity = 1;
				
			slot1.quantity += quantity;
			PlayerPrefs.SetInt("slot1Quantity", slot1.quantity);
			
			playEquipSound();
			return true;
		}
		else if(slot2.id == id && slot2.quantity > 0)
		{
			if(slot2.id == "Hammer")
				quantity = 1;
				
			slot2.quantity += quantity;
			PlayerPrefs.SetInt("slot2Quantity", slot2.quantity);
				
			playEquipSound();
			return true;
		}
		else
			return false;
	}
	
	public virtual void storeWeapon(int type, string id, int quantity)
	{
		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
		
		var hasTraveler1 = PlayerPrefs.GetInt("traveler1");
		var hasTraveler2 = PlayerPrefs.GetInt("traveler2");
		
		// A slot is usable only when its traveler pref is above 0 and the slot is empty. Slot 1 is
		// tried first, and if neither slot qualifies nothing is stored.
		if(hasTraveler1 > 0 && slot1.quantity == 0)
		{							
			slot1.id = id;
			slot1.quantity = quantity;
			
			uiScript.updateSlots(0, type);
							
			PlayerPrefs.SetString("slot1Id", id);
			PlayerPrefs.SetInt("slot1Quantity", quantity);
		
			Debug.Log("Filled slot 1 with: " + id + " " + quantity);
		}
		else if(hasTraveler2 > 0 && slot2.quantity == 0)
		{
			slot2.id = id;
			slot2.quantity = quantity;
			
			uiScript.updateSlots(1, type);
							
			PlayerPrefs.SetString("slot2Id", id);
			PlayerPrefs.SetInt("slot2Quantity", quantity);
		
			Debug.Log("Filled slot 2 with: " + id + " " + quantity);
		}
	}
	
	public virtual void tvosWeaponSwitch()
	{
		var hasTraveler1 = PlayerPrefs.GetInt("traveler1");
		var hasTraveler2 = PlayerPrefs.GetInt("traveler2");
		
		// With only traveler1 unlocked this always pulls slot 1. With both unlocked, successive
		// calls alternate between slot 1 and slot 2; with only traveler2, nothing happens.
		if(hasTraveler1 > 0 && hasTraveler2 == 0)
			switchWeapon(1);
				
		if(hasTraveler1 > 0 && hasTraveler2 > 0)
		{
			if(tvosSwitch == 1)
			{				
				switchWeapon(1);
				
				tvosSwitch = 2;
			}
			else
			{
				switchWeapon(2);
		
				tvosSwitch = 1;
			}
		}
	}
	
	/// <summary>
	/// Moves the slot's count onto the weapon whose name matches, empties the slot and its saved
	/// keys, then equips the weapon with quantity 0 so no bonus is added. The weapon it replaces
	/// may go straight into the emptied slot. If no name matches, nothing changes.
	/// </summary>
	public virtual void switchWeapon(int slotNum)
	{
		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
		
		for(var i = 0; i < weapons.Length; i++)
		{
			if(slotNum == 1 && weapons[i].name == slot1.id)
			{
				slot1.id = string.Empty;
				
				weapons[i].quantity = slot1.quantity;
				
				slot1.quantity = 0;

				uiScript.updateSlots(0, -1);
				
				PlayerPrefs.SetString("slot1Id", string.Empty);
				PlayerPrefs.SetInt("slot1Quantity", 0);
				
				fromSwitch = true;
				
				updateWeaponChoice(i, 0);
				break;
			}
			else if(slotNum == 2 && weapons[i].name == slot2.id)
			{
				slot2.id = string.Empty;
				
				weapons[i].quantity = slot2.quantity;
				
				slot2.quantity = 0;
				
				uiScript.updateSlots(1, -1);
				
				PlayerPrefs.SetString("slot2Id", string.Empty);
				PlayerPrefs.SetInt("slot2Quantity", 0);
				
				fromSwitch = true;
				
				updateWeaponChoice(i, 0);
				break;
			}
		}
	}
	
	public virtual void callEvent()
	{	
        if (canUse)
        {
            // Nothing fires during a melee cooldown or an active hammer run.
            if (usingHammer)
                return;

            uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
            for (var i = 0; i < weapons.Length; i++)
            {

                if (weapons[i].equipped)
                {
                    if (weapons[i].animation)
                    {
                        weapons[i].@object.BroadcastMessage("doAnimation");

                        // Melee cooldowns are 0.35 s for Dagger and Shortsword, 0.425 s for
                        // Longsword, and 0.5 s for Mace.
                        if (weapons[i].name == "Dagger")
                            StartCoroutine(resetUse(0.35f));

                        if (weapons[i].name == "Shortsword")
                            StartCoroutine(resetUse(0.35f));

                        if (weapons[i].name == "Longsword")
                            StartCoroutine(resetUse(0.425f));

                        if (weapons[i].name == "Mace")
                            StartCoroutine(resetUse(0.5f));
                    }

                    if (weapons[i].name == "Bow" || weapons[i].name == "Crossbow")
                    {
                        BroadcastMessage("slowPlayer");
                        weapons[i].@object.BroadcastMessage("usedBow");
                    }

                    if (weapons[i].name == "Bomb")
                        StartCoroutine(sendBombMessage());

                    // Starting a hammer run returns before any use is spent; stopHammer spends it
                    // when the timer ends.
                    if (weapons[i].name == "Hammer" && !usingHammer)
                    {
                        startHammer();
                        saveItems();
                        return;
                    }

                    if (weapons[i].projectile != null)
                    {
                        // Projectiles spawn at projectilePosition and are pushed along this
                        // object's forward axis with a force scaled by velocity.
                        var weaponObject = Instantiate(weapons[i].projectile, weapons[i].projectilePosition.position, weapons[i].projectilePosition.rotation);
                        var rigidBody = weaponObject.GetComponent<Rigidbody>();

                        if (rigidBody)
                            rigidBody.AddForce(transform.forward * weapons[i].velocity);
                    }

                    GetComponent<AudioSource>().PlayOneShot(weapons[i].sound);

                    // Weapons flagged quantityOnHit are not spent here.
                    if (!weapons[i].quantityOnHit)
                        weapons[i].quantity--;

                    uiScript.updateWeapon(i, weapons[i].quantity);

                    // Running out unequips the weapon, and updateWeapons may then pull a
                    // replacement from storage.
                    if (weapons[i].quantity <= 0)
                    {
                        weapons[i].quantity = 0;

                        weapons[i].equipped = false;

                        updateWeapons();
                    }
                    else
                    {
                        // A Bomb with stock left is hidden for 0.2 seconds by resetItem, then
                        // shown again if it is still equipped.
                        if (weapons[i].name == "Bomb")
                            StartCoroutine(resetItem(i));
                    }
                }
            }

            saveItems();
        }
	}
	
	public virtual IEnumerator resetUse(float delay)
	{
		canUse = false;
		
		yield return new WaitForSeconds(delay);
		
		canUse = true;
	}
	
	/// <summary>
	/// Spends one use of each weapon named id, with the same run-out handling as callEvent.
	/// </summary>
	public virtual void reduceQuantity(string id)
	{
		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
		
		for(var i = 0; i < weapons.Length; i++)
		{
			if(weapons[i].name == id)
			{				
				weapons[i].quantity--;
		
				uiScript.updateWeapon(i, weapons[i].quantity);

				if(weapons[i].quantity <= 0)
				{
					weapons[i].quantity = 0;

					weapons[i].equipped = false;
					
					updateWeapons();
				}
				else
				{
					if(weapons[i].name == "Bomb")
						StartCoroutine(resetItem(i));
				}
			}
		}

		saveItems();
	}
	
	public virtual void startHammer()
	{
		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
		
		usingHammer = true;
		
		BroadcastMessage("startInvincible");
		BroadcastMessage("startHammerTime");
		
		hammerTime = 16f;

		if(tutorial)	
			hammerTime = 4.5f;

		uiScript.updateWeapon(2, -1);
	}
	
	public virtual void stopHammer()
	{
		hammerTime = 0;
		
		// Each finished run spends one Hammer use. With uses left it stays equipped, and both
		// branches refresh through updateWeapons.
		weapons[2].quantity--;
		
		BroadcastMessage("endInvincible");
		BroadcastMessage("endHammerTime");
		
		usingHammer = false;
		startedAnim = false;
		
		if(weapons[2].quantity <= 0)
		{
			weapons[2].equipped = false;
			
			updateWeapons();
		}
		else
			updateWeapons();
	}
	
	public virtual IEnumerator sendBombMessage()
	{
		yield return null;
		
		BroadcastMessage("stopForBomb");
	}
	
	public virtual void pickUpArrow()
	{
		uiManager uiScript = GameObject.Find("uiManager").GetComponent<uiManager>();
		
		for(var i = 0; i < weapons.Length; i++)	
		{			
			if(weapons[i].equipped)
			{						
				if(weapons[i].name == "Bow" || weapons[i].name == "Crossbow")
				{
					playEquipSound();
					
					weapons[i].quantity++;
					
					uiScript.updateWeapon(i, weapons[i].quantity);
				
					saveItems();
				
					break;
				}
			}
		}				
	}
	
	public virtual void saveItems()
	{
		// Weapons with an empty playerPrefs key are skipped.
		for(var i = 0; i < weapons.Length; i++)
        {
            if (weapons[i].playerPrefs != string.Empty)
            {
                PlayerPrefs.SetInt(weapons[i].playerPrefs, weapons[i].quantity);
            }
        }
	}

	public virtual void deleteItems()
	{
		// Zeroes the saved counts only; in-memory quantities are left as they are.
		for(var i = 0; i < weapons.Length; i++)	
			if(weapons[i].playerPrefs != string.Empty)
				PlayerPrefs.SetInt(weapons[i].playerPrefs, 0);
	}

	public virtual IEnumerator resetItem(int type)
	{
		weapons[type].@object.SetActive(false);
		
		yield return new WaitForSeconds(0.2f);
		
		if(weapons[type].equipped)
			weapons[type].@object.SetActive(true);
	}
	
	public virtual bool tryDaggerLock()
	{
		Debug.Log("Try Lock Called");
		
		for(var i=0; i < weapons.Length; i++)
		{
			// Returns true whenever a Dagger is equipped, even if the cooldown blocks callEvent.
			if(weapons[i].equipped && weapons[i].name == "Dagger")
			{
				callEvent();
				return true;
			}
		}
		
		Debug.Log("Returning False");
		return false;
	}
	
	public virtual void breakHammer()
	{
		// Zeroing the timer makes the next Update call stopHammer, as long as weapons[2] is still
		// equipped.
		if(usingHammer)
			hammerTime = 0;
	}
}
