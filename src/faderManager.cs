/*
 * Drives the alpha of a UI Image to fade the screen: each request sets a flag and sometimes a
 * starting alpha, and Update then moves alpha by Time.deltaTime per second until it reaches its
 * target and clears the flag. A blood fader answers only the death, reverse and hurt requests,
 * while a plain fader handles fade in and out; the exit flag alone gates endLevelFade. Start grabs
 * the Image, optionally fades in after a delay, then runs a watchdog that reloads the game scene
 * if no fade-in has happened within three seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[Serializable]
public class faderManager : MonoBehaviour
{
	public bool bloodFader;
	public bool autoFadeIn;
	public float delay;
	public bool exitFader;
	private bool fadingIn;
	private bool fadingOut;
	private bool deathFade;
	private bool reverseFade;
	private bool hurtFade;
	private bool gameLoaded;
	private Image img;

	public virtual IEnumerator Start()
	{
		img = this.GetComponent<Image>();
		if (autoFadeIn)
		{
			// A zero or negative delay skips the wait, so the fade starts at once.
			if (!(delay <= 0))
			{
				yield return new WaitForSeconds(delay);
			}
			doFadeIn();
		}
		// The watchdog starts whether or not autoFadeIn is set.
		StartCoroutine_Auto(checkImpossible());
	}

	public virtual void Update()
	{
		// Several flags can be active at once; each branch moves alpha by Time.deltaTime, so a
		// full 0-to-1 fade takes about one second.
		if (this.fadingIn)
		{
			var color = this.img.color;
			color.a = this.img.color.a - Time.deltaTime;
			img.color = color;
			if (this.img.color.a <= 0.0f)
			{
				var clampedColor = this.img.color;
				clampedColor.a = 0;
				this.img.color = clampedColor;
				fadingIn = false;
			}
		}
		if (this.fadingOut)
		{
			var color = this.img.color;
			color.a = this.img.color.a + Time.deltaTime;
			this.img.color = color;
			if (this.img.color.a >= 1f)
			{
				var clampedColor = this.img.color;
				clampedColor.a = 1f;
				this.img.color = clampedColor;
				fadingOut = false;
			}
		}
		if (this.deathFade)
		{
			var color = this.img.color;
			color.a = this.img.color.a - Time.deltaTime;
			this.img.color = color;
			// Death fade stops at half opacity; from 1 it takes about half a second to reach 0.5.
			if (this.img.color.a <= 0.5f)
			{
				var clampedColor = this.img.color;
				clampedColor.a = 0.5f;
				this.img.color = clampedColor;
				deathFade = false;
			}
		}
		if (this.reverseFade)
		{
			var color = this.img.color;
			color.a = this.img.color.a - Time.deltaTime;
			this.img.color = color;
			if (this.img.color.a <= 0.0f)
			{
				var clampedColor = this.img.color;
				clampedColor.a = 0;
				this.img.color = clampedColor;
				reverseFade = false;
			}
		}
		// Hurt fade is handled last so its early returns cannot skip the other fades.
		if (!this.hurtFade)
		{
			return;
		}
		var hurtColor = this.img.color;
		hurtColor.a = this.img.color.a - Time.deltaTime;
		this.img.color = hurtColor;
		if (this.img.color.a > 0.0f)
		{
			return;
		}
		var clampedHurtColor = this.img.color;
		clampedHurtColor.a = 0;
		this.img.color = clampedHurtColor;
		hurtFade = false;
	}

	public virtual void doFadeIn()
	{
		if (bloodFader)
		{
			return;
		}
		gameLoaded = true;
		fadingIn = true;
		// gameLoaded is set before the Image check, so a call that arrives before Start has found
		// the Image still cancels the watchdog's reload.
		if (!this.img)
		{
			return;
		}
		this.img.color = (Color) new Vector4(0.0f, 0.0f, 0.0f, 1f);
	}

	public virtual void doFadeOut()
	{
		if (bloodFader)
		{
			return;
		}
		fadingOut = true;
		this.img.color = (Color) new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
		checkMusicFade();
	}

	public virtual void doDeathFade()
	{
		if (!bloodFader)
		{
			return;
		}
		deathFade = true;
		var color = this.img.color;
		color.a = 1f;
		this.img.color = color;
	}

	public virtual void reverseDeathFade()
	{
		if (!bloodFader)
		{
			return;
		}
		// Clearing deathFade stops it from holding alpha at 0.5, so the reverse fade can carry
		// alpha down to zero.
		deathFade = false;
		reverseFade = true;
	}

	public virtual void endLevelFade()
	{
		if (!exitFader)
		{
			return;
		}
		// Unlike doFadeOut, alpha is not reset to 0 here, so the fade continues from the current
		// alpha.
		fadingOut = true;
		checkMusicFade();
	}

	public virtual void hurtAnimation()
	{
		if (!bloodFader)
		{
			return;
		}
		hurtFade = true;
		var color = this.img.color;
		color.a = 0.5f;
		this.img.color = color;
	}

	/// <summary>
	/// Fades out for one second, then back in; the fade-out ends when the fade-in starts.
	/// </summary>
	public virtual IEnumerator fadeInAndOut()
	{
		if (!bloodFader)
		{
			fadingOut = true;
			yield return new WaitForSeconds(1f);
			fadingOut = false;
			fadingIn = true;
		}
	}

	public virtual void checkMusicFade()
	{
		GameObject musicObj = GameObject.Find("musicManager");
		if (!musicObj)
		{
		}
		else
		{
			musicObj.SendMessage("fadeMusic");
		}
	}

	public virtual IEnumerator checkImpossible()
	{
		yield return new WaitForSeconds(3f);
		if (!(Application.loadedLevelName == "game") || gameLoaded || bloodFader)
		{
			yield break;
		}
		PlayerPrefs.SetInt("lastSeed", 0);
		Application.LoadLevel("game");
	}
}
