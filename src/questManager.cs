using UnityEngine;
using System.Collections;

[System.Serializable]
public class quest
{
	public string id;
	public string description;
	public AudioClip questSound;
	public int quantity;
	public bool specialSpawn;
	public string requiredTaskId;
	/// <summary>
	/// At most one quest is meant to be active; lookups stop at the first active entry.
	/// </summary>
	internal bool active;
}

[System.Serializable]
public class questManager : MonoBehaviour
{
	/// <summary>
	/// Every lookup scans this array for the first entry with active set.
	/// </summary>
	public quest[] quests;
	public AudioClip startSound;
	public AudioClip completedSound;
	public int debugQuest = -1;

	/// <summary>
	/// Shared progress count for the single active quest, reset whenever a quest starts or
	/// completes.
	/// </summary>
	private int questCounter;
	private bool questActive;
	private int progressTotal;

	// Use this for initialization
	public virtual void Start ()
	{
		// Persists across scene loads so the active quest and its progress carry into later
		// levels.
		DontDestroyOnLoad(gameObject);
	}

	public virtual IEnumerator OnLevelWasLoaded (int lvl)
	{
		//Delete active quest when starting new game
		if(Application.loadedLevelName == "menu") deleteQuest();
		// The one-second wait lets the new level set itself up before a special-spawn quest asks
		// the maze for a cell.
		yield return new WaitForSeconds(1);
		checkForSpawn();
	}

	public virtual void checkQuestTask ( string taskId )
	{
		// The loop breaks at the first active quest whether or not the task matched, so only that
		// quest is ever advanced.
		for(int i = 0; i < quests.Length; i++)
		{
			//if this quest is active
			if(quests[i].active)
			{
				//and matches the task you just did
				if(taskId == quests[i].requiredTaskId)
				{
					//increase the counter
					questCounter ++;
					
					//if you're done with this quest
					if(questCounter >= quests[i].quantity)
					{
						//finish this
						StartCoroutine(questComplete(i));
					}
				}
				//If already in this quest do not do any other
				break;
			}
		}
	}

	public virtual bool checkQuestActive ()
	{
		return questActive;
	}

	public virtual string getQuestId ()
	{
		string ret = string.Empty;
		for(int i = 0; i < quests.Length; i++)
		{	
			if(quests[i].active)
			{
				ret = quests[i].id;
				break;
			}
		}
		return ret;
	}

	public virtual string getQuestInfo ()
	{
		if(questActive)
		{
			for(int i = 0; i < quests.Length; i++)
			{
				if(quests[i].active) return ("Active Quest:\n" + quests[i].description);
			}
		}
		return string.Empty;
	}

	public virtual int getProgress ()
	{
		return (questCounter);
	}

	public virtual int getProgressTotal ()
	{
		if(questActive)
		{
			for(int i = 0; i < quests.Length; i++)
			{
				if(quests[i].active) return (quests[i].quantity);
			}
		}
		return 0;
	}

	public virtual IEnumerator questComplete ( int questNum )
	{
		//deactivate quest
		quests[questNum].active = false;
		// Clearing active and the counter before the one-second wait means a task reported
		// meanwhile cannot complete the quest twice.
		questCounter = 0;

		//remove quest ui (BROADCAST)
		GameObject.Find("Canvas").BroadcastMessage("showCompleteQuest", SendMessageOptions.DontRequireReceiver);

		//quest start sound
		GetComponent<AudioSource>().PlayOneShot(startSound);

		//let know that you are ready for the next task
		questActive = false;
		questCounter = 0;

		//GLOBAL STATS
		PlayerPrefs.SetInt("completedQuest",PlayerPrefs.GetInt("completedQuest")+1);
		
		yield return new WaitForSeconds(1);
		//quest completed sound
		GetComponent<AudioSource>().PlayOneShot(completedSound);
		
		//Add xp: each completed quest adds a fixed 30 experience
		GameObject getUI = GameObject.Find("uiManager");
		//Safety block
		if(getUI)
		getUI.SendMessage("addExperience", 30, SendMessageOptions.DontRequireReceiver);
	}

	public virtual IEnumerator startNewQuest ()
	{
		// A second call while a quest is running does nothing.
		if(!questActive)
		{
			//start new quest
			questActive = true;

			//reset progress
			questCounter = 0;
			
			//start a random quest
			int randQuest = Random.Range(0,quests.Length);
			quests[randQuest].active = true;

			GetComponent<AudioSource>().PlayOneShot(startSound);

			yield return new WaitForSeconds(1);

			//show quest text
			GameObject.Find("Canvas").BroadcastMessage("showQuest", quests[randQuest].description, SendMessageOptions.DontRequireReceiver);

			//specific sound
			if(quests[randQuest].questSound) GetComponent<AudioSource>().PlayOneShot(quests[randQuest].questSound);

			//EXCEPTION
			//if is a quest of generating monsters, do it NOW
			checkForSpawn();
		}
	}

	/// <summary>
	/// Called on level load and when a quest starts, so a special-spawn quest gets a cell in every
	/// new maze.
	/// </summary>
	public virtual void checkForSpawn ()
	{
		if(questActive)
		{
			for(int i = 0; i < quests.Length; i++)
			{
				//special spawn on random cells
				if(quests[i].active && quests[i].specialSpawn)
				{
					//MAKES CELL MANAGER SELECT A RANDOM CELL FOR SPAWN
					GameObject getMaze = GameObject.Find("mazeManager");
					if(getMaze) getMaze.BroadcastMessage("setRandomQuestCell");
					break;
				}
			}
		}
	}

	//ONLY IN CASE OF NEW GAME WIPE THIS
	public virtual void deleteQuest ()
	{
		//if is not seeded
		if(PlayerPrefs.GetInt("lastSeed") == 0)
		{
			Debug.Log("Wiping active quest.");
			for(int i = 0; i < quests.Length; i++)
			{
				quests[i].active = false;
				questCounter = 0;
				questActive = false;
				progressTotal = 0;
			}
		}
	}
}
