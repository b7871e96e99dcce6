/*
 * Drives a three-wave survival encounter. startWave advances the wave counter and spawns
 * currentWave+1 enemies, one every 3 seconds. enemyDefeated counts them down, and at zero
 * completedWave shows a message and, after 3 seconds, starts the next wave. The call after wave 3
 * opens every jail door instead of spawning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class survivalManager : MonoBehaviour
{

	public GameObject[] jailDoors;
	public GameObject[] spawners;
	public Text waveText;
	public AudioClip newWaveSound;
	int currentWave = 0;
	GameObject[] allEnemies;
	int enemiesLeft;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void startWave() {
		currentWave++;
		// Waves 1, 2 and 3 spawn 2, 3 and 4 enemies.
		if (currentWave < 4) {
			StartCoroutine(spawnEnemies(currentWave+1));
			StartCoroutine(showNewWave());
		}
		else {
			finishSurvival();
			StartCoroutine(showCompleted("All waves completed!"));
		}
	}
	
	IEnumerator completedWave() {
		if (currentWave < 3) {
			StartCoroutine(showCompleted("Wave " + currentWave + " complete!"));
			yield return new WaitForSeconds(3);
		}
		startWave();
	}
	
	IEnumerator spawnEnemies(int amount) {
		enemiesLeft = amount;
		allEnemies = new GameObject[amount];
		for (int i=0; i<amount; i++) {
			yield return new WaitForSeconds(3);
			// The integer Random.Range excludes its upper bound, so only spawners 0 and 1 are
			// picked.
			int randSpawner = Random.Range(0, 2);
			spawners[randSpawner].SendMessage("spawnEnemy", currentWave);
		}
	}
	
	public void enemyDefeated() {
		enemiesLeft--;
		if (enemiesLeft <= 0) {
			StartCoroutine(completedWave());
		}
	}
	
	IEnumerator showNewWave() {
		doWaveSound();
		waveText.text = "Wave " + currentWave + "/3";
		waveText.enabled = true;
		yield return new WaitForSeconds(2);
		waveText.enabled = false;
	}
	
	IEnumerator showCompleted(string desc) {
		doWaveSound();
		waveText.text = desc;
		waveText.enabled = true;
		yield return new WaitForSeconds(2);
		waveText.enabled = false;
	}
	
	public void doWaveSound() {	
		GetComponent<AudioSource>().PlayOneShot(newWaveSound);
	}
	
	public void finishSurvival() {
		for(int i=0; i<jailDoors.Length; i++) {
			jailDoors[i].SendMessage("openDoor");
		}
	}
}
