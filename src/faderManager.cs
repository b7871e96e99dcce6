using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Full-screen fader: black fades for scene changes, or blood and hurt overlays when bloodFader is
/// set; each doX method starts one alpha ramp that Update advances.
/// </summary>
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

	/// <summary>
	/// A coroutine Start, so an inspector delay can hold the screen before the first fade-in.
	/// </summary>
	public virtual IEnumerator Start()
	{
		img = ((Component) this).GetComponent<Image>();
		if (autoFadeIn)
		{
			if (!(delay <= 0))
			{
				yield return (object) new WaitForSeconds(delay);
			}
			doFadeIn();
		}
		// Runs even without autoFadeIn, so the game scene is reloaded if nothing calls doFadeIn
		// within three seconds.
		StartCoroutine_Auto(checkImpossible());
	}

	public virtual void Update()
	{
		// Every ramp moves alpha by Time.deltaTime, so a full 1-to-0 fade takes about one second.
		if (this.fadingIn)
		{
			float a;
			var color = ((Graphic)this.img).color;
			ref float local = ref color.a;
			double num = (double) (a = ((Graphic)this.img).color.a - Time.deltaTime);
			local = (float) num;
			img.color = color;
			// Clamp so the overshoot below zero never stays on the colour.
			if ((double) ((Graphic)this.img).color.a <= 0.0)
			{
				float num2;
				var color2 = ((Graphic)this.img).color;
				ref float local2 = ref color2.a;
				var num3 = (double) (num2 = 0);
				local2 = (float) num3;
				((Graphic)this.img).color = color2;
				fadingIn = false;
			}
		}
		if (this.fadingOut)
		{
			float a2;
			var color3 = ((Graphic)this.img).color;
			ref float local3 = ref color3.a;
			double num4 = (double) (a2 = ((Graphic)this.img).color.a + Time.deltaTime);
			local3 = (float) num4;
			((Graphic)this.img).color = color3;
			if ((double) ((Graphic)this.img).color.a >= 1.0)
			{
				float num5;
				var color4 = ((Graphic)this.img).color;
				ref float local4 = ref color4.a;
				var num6 = (double) (num5 = 1f);
				local4 = (float) num6;
				((Graphic)this.img).color = color4;
				fadingOut = false;
			}
		}
		if (this.deathFade)
		{
			float a3;
			var color5 = ((Graphic)this.img).color;
			ref float local5 = ref color5.a;
			double num7 = (double) (a3 = ((Graphic)this.img).color.a - Time.deltaTime);
			local5 = (float) num7;
			((Graphic)this.img).color = color5;
			// The death overlay stops at half alpha, leaving the blood visible until
			// reverseDeathFade.
			if ((double) ((Graphic)this.img).color.a <= 0.5)
			{
				float num8;
				var color6 = ((Graphic)this.img).color;
				ref float local6 = ref color6.a;
				var num9 = (double) (num8 = 0.5f);
				local6 = (float) num9;
				((Graphic)this.img).color = color6;
				deathFade = false;
			}
		}
		// Continues down from wherever deathFade left alpha, normally 0.5, to zero.
		if (this.reverseFade)
		{
			float a4;
			var color7 = ((Graphic)this.img).color;
			ref float local7 = ref color7.a;
			double num10 = (double) (a4 = ((Graphic)this.img).color.a - Time.deltaTime);
			local7 = (float) num10;
			((Graphic)this.img).color = color7;
			if ((double) ((Graphic)this.img).color.a <= 0.0)
			{
				float num11;
				var color8 = ((Graphic)this.img).color;
				ref float local8 = ref color8.a;
				var num12 = (double) (num11 = 0);
				local8 = (float) num12;
				((Graphic)this.img).color = color8;
				reverseFade = false;
			}
		}
		if (!this.hurtFade)
		{
			return;
		}
		float a5;
		var color9 = ((Graphic)this.img).color;
		ref float local9 = ref color9.a;
		double num13 = (double) (a5 = ((Graphic)this.img).color.a - Time.deltaTime);
		local9 = (float) num13;
		((Graphic)this.img).color = color9;
		if ((double) ((Graphic)this.img).color.a > 0.0)
		{
			return;
		}
		float num14;
		var color10 = ((Graphic)this.img).color;
		ref float local10 = ref color10.a;
		var num15 = (double) (num14 = 0);
		local10 = (float) num15;
		((Graphic)this.img).color = color10;
		hurtFade = false;
	}

	public virtual void doFadeIn()
	{
		// Blood faders ignore black fades; the blood methods below ignore non-blood faders the
		// same way.
		if (bloodFader)
		{
			return;
		}
		// Set before the null check so checkImpossible sees the level as loaded even when no Image
		// is present.
		gameLoaded = true;
		fadingIn = true;
		if (!((UnityEngine.Object) this.img))
		{
			return;
		}
		((Graphic) this.img).color = (Color) new Vector4(0.0f, 0.0f, 0.0f, 1f);
	}

	public virtual void doFadeOut()
	{
		if (bloodFader)
		{
			return;
		}
		fadingOut = true;
		((Graphic) this.img).color = (Color) new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
		checkMusicFade();
	}

	public virtual void doDeathFade()
	{
		if (!bloodFader)
		{
			return;
		}
		deathFade = true;
		float num;
		var color = ((Graphic)this.img).color;
		ref float local = ref color.a;
		var num2 = (double) (num = 1f);
		local = (float) num2;
		((Graphic)this.img).color = color;
	}

	public virtual void reverseDeathFade()
	{
		if (!bloodFader)
		{
			return;
		}
		deathFade = false;
		reverseFade = true;
	}

	/// <summary>
	/// Unlike doFadeOut, alpha is not reset, so the fade-out ramps up from the current alpha.
	/// </summary>
	public virtual void endLevelFade()
	{
		if (!exitFader)
		{
			return;
		}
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
		float num;
		var color = ((Graphic)this.img).color;
		ref float local = ref color.a;
		var num2 = (double) (num = 0.5f);
		local = (float) num2;
		((Graphic)this.img).color = color;
	}

	/// <summary>
	/// Fades out for one second, then back in; the fade-out ends when the fade-in starts.
	/// </summary>
	public virtual IEnumerator fadeInAndOut()
	{
		if (!bloodFader)
		{
			fadingOut = true;
			yield return (object) new WaitForSeconds(1f);
			fadingOut = false;
			fadingIn = true;
		}
	}

	public virtual void checkMusicFade()
	{
		GameObject gameObject = GameObject.Find("musicManager");
		if (!((UnityEngine.Object) gameObject))
		{
		}
		else
		{
			gameObject.SendMessage("fadeMusic");
		}
	}

	/// <summary>
	/// Watchdog: a game scene whose fader was never faded in within 3 s is reloaded with a cleared
	/// seed.
	/// </summary>
	public virtual IEnumerator checkImpossible()
	{
		yield return (object) new WaitForSeconds(3f);
		if (!(Application.loadedLevelName == "game") || gameLoaded || bloodFader)
		{
			yield break;
		}
		// Zero seed makes the reload start fresh rather than reuse the saved seed.
		PlayerPrefs.SetInt("lastSeed", 0);
		Application.LoadLevel("game");
	}
}
