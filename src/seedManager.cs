/*
 * Keeps the random seed across scenes. With no seed set, it picks one and precomputes 1000
 * follow-up seeds. Each load of the "game" scene then moves to the next seed and stores it as
 * "lastSeed", or reuses the stored seed once after setSavedSeed.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class seedManager : MonoBehaviour {

	public int seed;
	private Array savedSeeds;

	private int seedStep;

	private bool canSave;
	private bool usingSavedSeed;

	public void Start () {
		DontDestroyOnLoad(gameObject);

		if(seed == 0){
			canSave = true;
			savedSeeds = new Array();
			
			updateSeed(false);
			Random.seed = seed;

			// The list is drawn right after seeding, so every later seed follows from the first
			// one.
			savedSeeds = new Array();
			for(var i = 0; i < 1000; i++){
				var tempSeed = Random.Range(0, 1000000000);
				savedSeeds.Add(tempSeed);
			}
		}
	}
	
	public void OnLevelWasLoaded() {
		if(Application.loadedLevelName == "game"){
			if(PlayerPrefs.GetInt("lastSeed") == 0){
				usingSavedSeed = false;
			}
			if(!usingSavedSeed){
				updateSeed(true);
			}else{
				Random.seed = PlayerPrefs.GetInt("lastSeed");
				Debug.Log("Using Saved Seed: " + PlayerPrefs.GetInt("lastSeed"));
				usingSavedSeed = false;
			}
		}
		if(Application.loadedLevelName == "boss"){
			PlayerPrefs.SetInt("lastSeed", -1);
		}
	}

	public void changeSeed(){
		updateSeed(true);
	}

	public void updateSeed(bool save){
		if(canSave){
			// Steps through the precomputed list; once the list runs out, a fresh seed is drawn
			// instead.
			if(seedStep < savedSeeds.length - 1){
				seedStep++;
				seed = (int)savedSeeds[seedStep];
			}else{
				seed = Random.Range(0, 1000000000);
			}
		}

		Random.seed = seed;
		Debug.Log("Using Seed: " + seed);

		if(save){
			PlayerPrefs.SetInt("lastSeed", seed);
		}
	}

	public void setSavedSeed(){
		usingSavedSeed = true;
	}

	public int getSeed(){
		return seed;
	}
}
