/*
 * Spinning crystal pickup that counts itself toward the UI total and restores its collected state
 * from PlayerPrefs. When collected, it saves that state, grants experience, and updates the map,
 * UI and quests. Start runs as a coroutine: it waits briefly, registers the crystal, enables its
 * collider, then fetches its id a frame later. The used flag links setupCrystalId and callEvent,
 * so a crystal collected in this session or a saved one never pays out twice.
 */
using UnityEngine;
using System.Collections;

public class crystalPickup : MonoBehaviour {

	public AudioClip crystalSound;
	public GameObject crystalModel;

	public GameObject cell;
	public GameObject particle;

	public GameObject xpPopup;

	Renderer rend;

	bool used;
	int crystalNum;
	
	public virtual IEnumerator Start () {
		rend = crystalModel.GetComponent<Renderer>();

		yield return new WaitForSeconds(0.25f);
		GameObject.Find("uiManager").GetComponent<uiManager>().addTotalCrystal();

        SphereCollider getCol = GetComponent<SphereCollider>();
        getCol.enabled = true;

        // Every crystal adds itself to the total before any saved one is counted as found.
        yield return null;
        setupCrystalId();
    }

    public virtual void setupCrystalId()
    {
        GameObject mazeM = GameObject.Find("mazeManager");
        if(mazeM)
            crystalNum = mazeM.GetComponent<mazeManager>().getCrystalId();
        else
            return;

        // A stored 2 marks a crystal collected earlier; it is hidden and counted without the UI
        // popup.
        if (PlayerPrefs.GetInt("crystalId"+crystalNum) == 2)
        {
            crystalModel.SetActive(false);
            used = true;
            cell.BroadcastMessage("activateMapSquare", Color.white, SendMessageOptions.DontRequireReceiver);

            GameObject uiM = GameObject.Find("uiManager");
            uiM.SendMessage("gotCrystalnoUI");
        }
    }

    public virtual void Update () {
		Vector3 rot = transform.eulerAngles;
		// Spins 90 degrees per second around the vertical axis.
		rot.y = transform.eulerAngles.y + Time.deltaTime * 90;
		transform.eulerAngles = rot;
	}

	public virtual void callEvent () {
        if (!used)
        {
            PlayerPrefs.SetInt("crystalId" + crystalNum, 2);
            // The bonus is 5 per academic level; levels 1, 2 and 0 give 15, so with the base 10
            // the reward is 25 experience.
            int academicLevel1 = PlayerPrefs.GetInt("academic1") * 5;
            int academicLevel2 = PlayerPrefs.GetInt("academic2") * 5;
            int academicLevel3 = PlayerPrefs.GetInt("academic3") * 5;
            int totalEXP = academicLevel1 + academicLevel2 + academicLevel3;
            int foundCrystals = PlayerPrefs.GetInt("crystalsFound");
            PlayerPrefs.SetInt("crystalsFound", foundCrystals + 1);

            GameObject uiM = GameObject.Find("uiManager");
            uiM.SendMessage("addExperience", 10 + totalEXP, SendMessageOptions.DontRequireReceiver);
            uiM.SendMessage("gotCrystal");

            rend.enabled = false;
            doQuest();

            GetComponent<AudioSource>().PlayOneShot(crystalSound);
            Instantiate(particle, transform.position, transform.rotation);
            used = true;
            cell.BroadcastMessage("activateMapSquare", Color.white, SendMessageOptions.DontRequireReceiver);
            
        }
	}

	public virtual void doQuest () {
		GameObject getQuest = GameObject.Find("questManager");
		if(getQuest) getQuest.BroadcastMessage("checkQuestTask", "crystal");
	}
}
