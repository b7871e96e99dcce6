/*
 * Starts the first survival wave when the player enters, then removes itself.
 */
using UnityEngine;

public class survivalTrigger : MonoBehaviour
{
	public GameObject manager;
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			manager.SendMessage("startWave");
			Destroy(gameObject);
		}
	}
}
