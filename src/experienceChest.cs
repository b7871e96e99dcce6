/*
 * Reward chest sequence: the chest lowers into view, the player taps it until it shakes open, then
 * it scatters coins and a heart and hands off to the shop. showChest starts the descent and shows
 * the UI. Update drives all motion each frame from the showingChest, shake and open flags.
 * addShake builds shakeIntensity per tap and starts openChest at the threshold, which then runs
 * spawnCoins. Coins, health and the next shop scene are written to PlayerPrefs before goToShop is
 * sent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class experienceChest : MonoBehaviour {

	public GameObject coin;
	public GameObject heart;

	public Transform chestHinge;
	public GameObject model;

	public AudioClip hitSound;
    public AudioClip coinSound;
    public AudioClip completeSound;

    public Text coinText;
    public Image coinIcon;
    public Text completeText;

    public GameObject fader;
	public GameObject rainbow;
	public Text tapText;

	public GameObject expManager;

	bool showingChest;

	float goTime;
	float openGoTime;

	bool open;

	bool shake;
	float shakeIntensity;

	Vector3 shakePos;
	Vector3 endShake;
	float shakeInterval;

	Vector3 origPos;

	float shakeSpeed = 60;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Taps count only while the chest is shown and still closed.
		if(Input.GetMouseButtonDown(0) && showingChest && !open)
		{
			addShake();
			GetComponent<AudioSource>().PlayOneShot(hitSound);
		}

		if(showingChest)
		{
			// Lerping from the current position with a growing factor gives an ease-out that
			// reaches y = -1.5 once goTime hits 1, after about 1.7 seconds.
			goTime += Time.deltaTime * 0.6f;

			float getPos = Mathf.Lerp(transform.position.y, -1.5f, goTime);
			Vector3 pos = transform.position;
			pos.y = getPos;
			transform.position = pos;
		}

		if(open)
		{
			// At 1.25 per second, the lid reaches 80 degrees and the chest reaches z = 4 after 0.8
			// seconds.
			openGoTime += Time.deltaTime * 1.25f;

			float getRot = Mathf.LerpAngle(chestHinge.eulerAngles.x, 80, openGoTime);
			Vector3 hingeRot = chestHinge.eulerAngles;
			hingeRot.x = getRot;
			chestHinge.eulerAngles = hingeRot;

			float getZPos = Mathf.Lerp(transform.position.z, 4, openGoTime);
			Vector3 openPos = transform.position;
			openPos.z = getZPos;
			transform.position = openPos;
		}
		else
		{
			// While the chest is closed, the lid lifts in proportion to the shake; an intensity of
			// 0.15 gives 12 degrees.
			float getShakeXRot = shakeIntensity * 80;
			Vector3 shakeRot = chestHinge.eulerAngles;
			shakeRot.x = getShakeXRot;
			chestHinge.eulerAngles = shakeRot;
		}

		if(shake && !open)
		{
			// Intensity decays by 0.1 per second, so slow taps may never reach the opening
			// threshold.
			shakeIntensity -= Time.deltaTime / 10;
			if(shakeIntensity <= 0)
				shake = false;

			// At 60 units per second, the interval of 1 runs out about 60 times a second, and each
			// time a new random offset is picked within the current intensity.
			shakeInterval -= Time.deltaTime * shakeSpeed;
			if(shakeInterval < 0)
			{
				shakeInterval = 1;
				endShake = new Vector3(Random.Range(-shakeIntensity, shakeIntensity), Random.Range(-shakeIntensity, shakeIntensity), Random.Range(-shakeIntensity, shakeIntensity));
			}
			
			shakePos = Vector3.Lerp(shakePos, endShake, shakeSpeed * Time.deltaTime);
		}
		else
		{
			shakePos = Vector3.zero;
		}

		model.transform.localPosition = origPos + shakePos;
	}

	public virtual IEnumerator showChest () {
		showingChest = true;
        completeText.enabled = false;
        coinText.enabled = true;
        coinIcon.enabled = true;
        coinText.text = PlayerPrefs.GetInt("coins").ToString();
        yield return new WaitForSeconds(0.5f);
		tapText.enabled = true;
	}

	public virtual IEnumerator openChest () {
		open = true;

		rainbow.SendMessage("useRainbow");
		GetComponent<AudioSource>().PlayOneShot(completeSound);

		Vector3 chestPos = transform.position;
		chestPos.z = 2.5f;
		transform.position = chestPos;

		yield return new WaitForSeconds(0.25f);
		StartCoroutine(spawnCoins());

        GameObject getBoard = GameObject.Find("AndroidLeaderboard");
        if (getBoard) getBoard.SendMessage("submitEvent", "expChest", SendMessageOptions.DontRequireReceiver);

    }

	public virtual void addShake () {
		tapText.enabled = false;
        if(!open)
		{
			shake = true;
			// Three quick taps give 0.075, 0.15 and 0.225; the third crosses 0.2 and opens the
			// chest.
			shakeIntensity += 0.075f;

			if(shakeIntensity >= 0.2f)
				StartCoroutine(openChest());
		}
	}

	public virtual IEnumerator spawnCoins () {

        GetComponent<AudioSource>().PlayOneShot(coinSound);

		int playerCoins = PlayerPrefs.GetInt("coins");
		coinText.text = playerCoins.ToString();

		// The coin count is 20 plus the player level; at level 5 that is 25 coins, released 0.025
		// seconds apart.
		int coinBonus = 20;
        coinBonus += PlayerPrefs.GetInt("playerLevel");

        for(int i=0; i<coinBonus; i++)
        {
            GameObject getCoin = Instantiate(coin, transform.position + new Vector3(Random.Range(-0.25f, 0.25f), 0, Random.Range(-0.1f, 0.1f)), transform.rotation);
            getCoin.GetComponent<Rigidbody>().AddForce(Random.Range(-75, 75), Random.Range(150, 300), Random.Range(-75, 75));
            getCoin.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-50, 50), 0, Random.Range(-100, 100));

            if (i < coinBonus)
            {
                playerCoins++;
                coinText.text = playerCoins.ToString();
            }

            yield return new WaitForSeconds(0.025f);
        }

		GameObject getHeart = Instantiate(heart, transform.position + new Vector3(Random.Range(-0.25f, 0.25f), 0, Random.Range(-0.1f, 0.1f)), transform.rotation);
		getHeart.GetComponent<Rigidbody>().AddForce(Random.Range(-75, 75), Random.Range(150, 300), Random.Range(-75, 75));
		getHeart.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-50, 50), 0, Random.Range(-100, 100));

		// The heart also restores one point of saved health.
		int curHealth = PlayerPrefs.GetInt("currentHealth");
		curHealth ++;
		PlayerPrefs.SetInt("currentHealth", curHealth);

        PlayerPrefs.SetInt("coins", playerCoins);

        int getBoss = PlayerPrefs.GetInt("bossNext");

        // A bossNext of 0 sends the shop on to the normal game scene; any other value sends it to
        // the boss scene.
        if (getBoss == 0)
            PlayerPrefs.SetString("shopLoadScene", "game");
        else
            PlayerPrefs.SetString("shopLoadScene", "boss");

        yield return new WaitForSeconds(1f);
        expManager.SendMessage("goToShop",SendMessageOptions.DontRequireReceiver);
    }
}
