/*
 * Level exit: while the level runs, Update adds one to the stored dungeonTime for each second that
 * passes. callEvent stops that timer, saves UI content, triggers the player's exit and the end
 * fade, clears per-level keys and reports the exit to the leaderboard object. After one more
 * second it resets the seed and boss flags and loads the experience scene, and unlockMap marks the
 * exit's map square green once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class exitManager : MonoBehaviour {
	
	bool setMap;
	
	float counter;
	
	bool countTime = true;
	
	void Start() {
	}
	
	void Update() {
		if(countTime) {
			counter += Time.deltaTime;	
			if(counter >= 1) {
				var getTime = PlayerPrefs.GetFloat("dungeonTime");
				PlayerPrefs.SetFloat("dungeonTime", getTime+1);
				counter = 0;
			}
		}
	}

    IEnumerator callEvent() {
        GameObject getUI = GameObject.Find("uiManager");

        if (getUI) {
        	getUI.SendMessage("saveContent", SendMessageOptions.DontRequireReceiver);
        }
		countTime = false;
        GameObject getPlayer = GameObject.Find("Player");
        getPlayer.SendMessage("doExit");
        GameObject getFader = GameObject.Find("Canvas");
        getFader.BroadcastMessage("endLevelFade");
		// Clears ids 1 to 99 for each of the four key kinds; ids outside that range are left in
		// place.
		for(var i=1;i < 100;i++) {
			PlayerPrefs.DeleteKey("crystalId"+i);
			PlayerPrefs.DeleteKey("enemyId"+i);	
			PlayerPrefs.DeleteKey("soldierId"+i);
			PlayerPrefs.DeleteKey("chestId"+i);
		}
        GameObject getBoard = GameObject.Find("AndroidLeaderboard");
        if (getBoard)
        {
        	getBoard.SendMessage("submitEvent", "exitLevel", SendMessageOptions.DontRequireReceiver);
        }
		yield return new WaitForSeconds(1);
		PlayerPrefs.SetInt("lastSeed", 0);
		PlayerPrefs.SetInt("bossDead", 0);
        Application.LoadLevel("experience");
    }
	
	void unlockMap () {
		if(!setMap) {
			setMap = true;
			if(transform.parent.transform.parent.transform.parent.transform != null) {
				transform.parent.transform.parent.transform.parent.transform.SendMessage("activateMapSquare", Color.green,SendMessageOptions.DontRequireReceiver);
			}	
		}
	}
}
