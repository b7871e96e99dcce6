/*
 * Throws one coin from coinPos with a random upward push and spin, each time spawnCoin is called.
 */
using System;
using UnityEngine;

[Serializable]
public class coinSpawner : MonoBehaviour
{
	public GameObject coinPrefab;
	public Transform coinPos;
	
	public virtual void spawnCoin ()
	{
		GameObject getCoin = Instantiate(coinPrefab, coinPos.position, transform.rotation);
		getCoin.GetComponent<Rigidbody>().AddForce((float) UnityEngine.Random.Range(- 50, 50), (float) UnityEngine.Random.Range(100, 200), (float) UnityEngine.Random.Range(- 50, 50));
		getCoin.GetComponent<Rigidbody>().angularVelocity = new Vector3((float) UnityEngine.Random.Range(- 50, 50), 0f, (float) UnityEngine.Random.Range(- 100, 100));
	}
}
