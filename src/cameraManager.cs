/*
 * Moves the camera locally by adding a random shake offset and a sideways scrape offset to its
 * starting position each frame. doCameraShake turns shaking on for a given number of seconds. The
 * scrape methods set a target of -0.25, 0.25 or 0 and restart the easing toward it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class cameraManager : MonoBehaviour
{
	public float shakeIntensity;

	public float shakeSpeed;

	public Vector3 specialPos;

	private bool isShaking;

	private Vector3 shakePos;

	private Vector3 endShake;

	private float shakeInterval;

	private Vector3 origPos;

	private float scrapeTarget;

	private float scrapePos;

	private float scrapeTime;

	public cameraManager()
	{
		this.shakeIntensity = 1f;
		this.shakeSpeed = 35f;
		this.specialPos = Vector3.zero;
	}

	public virtual void Start()
	{
		this.origPos = this.transform.localPosition;
	}

	public virtual void Update()
	{
		if (this.isShaking)
		{
			// shakeInterval starts at 1 and drops by shakeSpeed per second, so with 35 a new
			// random target is picked about every 0.029 seconds.
			this.shakeInterval -= Time.deltaTime * this.shakeSpeed;
			if (this.shakeInterval < 0)
			{
				this.shakeInterval = 1;
				this.endShake = new Vector3(UnityEngine.Random.Range(-this.shakeIntensity, this.shakeIntensity), UnityEngine.Random.Range(-this.shakeIntensity, this.shakeIntensity), UnityEngine.Random.Range(-this.shakeIntensity, this.shakeIntensity));
			}
			// Eases toward the current target instead of jumping; at 60 fps the factor is 35 ×
			// 0.0167 ≈ 0.58.
			this.shakePos = Vector3.Lerp(this.shakePos, this.endShake, this.shakeSpeed * Time.deltaTime);
		}
		else
		{
			this.shakePos = Vector3.zero;
		}
		this.transform.localPosition = this.origPos + this.shakePos + new Vector3(this.scrapePos, 0f, 0f);
		// The lerp factor grows by 2 per second, so the scrape reaches its target within 0.5
		// seconds of scrapeLeft, scrapeRight or cancelScrape resetting scrapeTime.
		this.scrapeTime += Time.deltaTime * 2;
		this.scrapePos = Mathf.Lerp(this.scrapePos, this.scrapeTarget, this.scrapeTime);
	}

	public virtual IEnumerator doCameraShake(float amount)
	{
		this.isShaking = true;
		yield return new WaitForSeconds(amount);
		this.isShaking = false;
	}

	public virtual void scrapeLeft()
	{
		this.scrapeTarget = -0.25f;
		this.scrapeTime = 0f;
	}

	public virtual void scrapeRight()
	{
		this.scrapeTarget = 0.25f;
		this.scrapeTime = 0f;
	}

	public virtual void cancelScrape()
	{
		this.scrapeTarget = 0f;
		this.scrapeTime = 0f;
	}

	public virtual void Main()
	{
	}
}
