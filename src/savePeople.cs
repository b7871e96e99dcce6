/*
 * Runs a rescuable soldier. At Start it shows one randomly chosen model and looks up a soldier id
 * from "mazeManager". A PlayerPrefs value of 2 under "soldierId" plus that id marks the soldier as
 * already saved, and then every model is hidden. callEvent rescues once: it records the save,
 * updates counters and XP, and notifies quests. Update removes a saved soldier once the player's
 * floored yaw equals its own.
 */
using System;
using UnityEngine;

[Serializable]
public class people
{
	public GameObject obj;

	public Animator anim;
}

[Serializable]
public class savePeople : MonoBehaviour
{
	public GameObject helpText;

	public people[] peopleModels;

	public GameObject xpPopup;

	public AudioClip saveSound;

	private bool saved;

	private GameObject target;

	private GameObject activeObj;

	private Animator activeAnim;

	private int soldierNum;

	public virtual void Start()
	{
		// With an empty array Range returns 0 and the loop does nothing, leaving activeObj and
		// activeAnim null.
		int chosen = UnityEngine.Random.Range(0, this.peopleModels.Length);
		for (int i = 0; i < this.peopleModels.Length; i++)
		{
			if (i == chosen)
			{
				this.peopleModels[i].obj.SetActive(true);
				this.activeObj = this.peopleModels[i].obj;
				this.activeAnim = this.peopleModels[i].anim;
			}
			else
			{
				this.peopleModels[i].obj.SetActive(false);
			}
		}
		this.target = GameObject.Find("Player");
		this.setupSoldierId();
	}

	/// <summary>
	/// Without "mazeManager", soldierNum stays 0 and the saved-state check is skipped.
	/// </summary>
	public virtual void setupSoldierId()
	{
		GameObject getManager = GameObject.Find("mazeManager");
		if (getManager)
		{
			this.soldierNum = getManager.GetComponent<mazeManager>().getSoldierId();
		}
		else
		{
			return;
		}
		string key = "soldierId" + this.soldierNum.ToString();
		if (PlayerPrefs.GetInt(key) == 2)
		{
			for (int i = 0; i < this.peopleModels.Length; i++)
			{
				this.peopleModels[i].obj.SetActive(false);
			}
			this.saved = true;
		}
	}

	public virtual void Update()
	{
		// Floors both yaws, so 90.4 and 90.9 match; the soldier vanishes only when the player
		// faces the same whole-degree direction.
		if (this.saved && Mathf.FloorToInt(this.target.transform.eulerAngles.y) == Mathf.FloorToInt(this.transform.eulerAngles.y))
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// The saved flag makes every step below run at most once per instance, including the
	/// PlayerPrefs increments.
	/// </summary>
	public virtual void callEvent()
	{
		if (!this.saved)
		{
			if (this.helpText)
			{
				this.helpText.SetActive(false);
			}
			PlayerPrefs.SetInt("soldierId" + this.soldierNum.ToString(), 2);
			this.GetComponent<AudioSource>().PlayOneShot(this.saveSound);
			this.transform.parent.transform.BroadcastMessage("activateMapSquare", Color.magenta, SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.SetInt("familySaved", PlayerPrefs.GetInt("familySaved") + 1);
			this.saved = true;
			this.activeAnim.SetBool("saved", true);
			GameObject getUI = GameObject.Find("uiManager");
			getUI.SendMessage("addExperience", 30, SendMessageOptions.DontRequireReceiver);
			GameObject xp = UnityEngine.Object.Instantiate(this.xpPopup, this.transform.position + new Vector3(0f, 1f, 0f), Quaternion.Euler(0f, 0f, 0f));
			xp.SendMessage("getAmount", 30);
			int savedCount = PlayerPrefs.GetInt("achSoldiersSaved");
			savedCount++;
			PlayerPrefs.SetInt("achSoldiersSaved", savedCount);
			// The count only grows, so every save from the fifth on submits the achievement again.
			if (savedCount >= 5)
			{
				GameObject getBoard = GameObject.Find("AndroidLeaderboard");
				if (getBoard) getBoard.SendMessage("submitAchievement", "5soldiers");
			}
			this.doQuest();
		}
	}

	public virtual void doQuest()
	{
		GameObject getManager = GameObject.Find("questManager");
		if (getManager)
		{
			getManager.BroadcastMessage("checkQuestTask", "soldier");
		}
	}

	public virtual void Main()
	{
	}
}
