/*
 * Flies a slime ball from its spawn point to a target over half a second, growing from 0.1 to full
 * scale, then leaves a splat and a particle and destroys itself.
 */
using UnityEngine;

public class slimeBall : MonoBehaviour {

	public GameObject splat;
	public GameObject splatParticle;

	private Vector3 targetPos;
	private Vector3 startPos;
	private float goTime;

	void Start() {
		startPos = transform.position;
		transform.localScale = Vector3.one * 0.1f;
	}

	void Update() {
		// A zero targetPos means none was set yet, so the ball waits.
		if (targetPos != Vector3.zero) {
			goTime += Time.deltaTime * 2f;
			transform.position = Vector3.Lerp (startPos, targetPos, goTime);
			transform.localScale = Vector3.Lerp (Vector3.one * 0.1f, Vector3.one, goTime);
			if (goTime >= 1) {
				spawnSplat ();
			}
		}
	}

	public virtual void getTargetPos(Vector3 other) {
		targetPos = other;
	}

	public virtual void spawnSplat() {
		Instantiate (splat, targetPos, Quaternion.Euler (0, 0, 0));
		Instantiate (splatParticle, targetPos, Quaternion.Euler (0, 0, 0));
		Destroy (this.gameObject);
	}
}
