/*
 * When sent spawnEnemy with a wave number, plays a start sound and particles for 2 seconds. It
 * then creates enemies[type-1] at spawnTarget and broadcasts the survival manager to the new enemy
 * so its death can be reported.
 */
using UnityEngine;
using System.Collections;

public class survivalSpawner : MonoBehaviour
{
	public Transform spawnTarget;
	public GameObject[] enemies;
	public GameObject survivalManager;
	public ParticleSystem particle;
	public AudioClip spawnSound;
	public AudioClip startSpawnSound;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	IEnumerator spawnEnemy(int type) {
		GetComponent<AudioSource>().PlayOneShot(startSpawnSound);
		particle.Play();
		yield return new WaitForSeconds(2);
		particle.Stop();
		GetComponent<AudioSource>().PlayOneShot(spawnSound);
		GameObject getEnemy = Instantiate(enemies[type-1], spawnTarget.position, Quaternion.Euler(0, 0, 0));
		getEnemy.BroadcastMessage("sendDeathMessage", this.survivalManager);
	}
}
