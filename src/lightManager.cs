/*
 * Sets the colour and intensity of the attached light, the camera background and the fog for an
 * area type. It also turns a directional light on or off for that type. Torch mode overrides the
 * main light until refreshLight, and "hammer time" cycles the light through hammerColors. lastType
 * records the last area so the torch and hammer-time modes can restore it.
 */
using System;
using UnityEngine;

[Serializable]
public class lightManager : MonoBehaviour
{
	public biomeColor[] biomeColors;

	public dirColor[] directionalColors;

	public Color[] hammerColors;

	public Light dirLight;

	public Camera cam;

	private float speed;

	private int curColor;

	private float goTime;

	private bool usingRainbow;

	/// <summary>
	/// Index into biomeColors remembered by updateLight, read back by refreshLight and
	/// endHammerTime.
	/// </summary>
	private int lastType;

	private bool usingTorch;

	public lightManager()
	{
		this.speed = 16f;
	}

	public virtual void Update()
	{
		if (this.usingRainbow)
		{
			// goTime rises 16 per second, so each colour in hammerColors holds for about 0.0625
			// seconds before the index moves on.
			this.goTime = this.goTime + Time.deltaTime * this.speed;
			this.GetComponent<Light>().color = Vector4.Lerp(this.GetComponent<Light>().color, this.hammerColors[this.curColor], this.goTime);
			// At the end of a step the index wraps to 0 after the last colour, so the cycle
			// repeats until endHammerTime.
			if (!(this.goTime < 1f))
			{
				this.goTime = 0;
				this.curColor++;
				if (this.curColor >= this.hammerColors.Length)
				{
					this.curColor = 0;
				}
			}
		}
	}

	/// <summary>
	/// type is a direct index into biomeColors, while directionalColors is searched by its type
	/// field.
	/// </summary>
	public virtual void updateLight(int type)
	{
		UnityEngine.Debug.Log("updated type: " + type);
		if (this.biomeColors[type].weatherObject)
		{
			this.biomeColors[type].weatherObject.SetActive(true);
		}
		this.lastType = type;
		// While the torch is lit, only the weather object, lastType and the directional light
		// change here; refreshLight applies the rest later.
		if (!this.usingTorch)
		{
			this.GetComponent<Light>().color = this.biomeColors[type].color;
			this.GetComponent<Light>().intensity = this.biomeColors[type].intensity;
			if (this.cam)
			{
				this.cam.backgroundColor = this.biomeColors[type].cameraColor;
			}
			RenderSettings.fogColor = this.biomeColors[type].fogColor;
		}
		if (this.dirLight)
		{
			bool found = false;
			// Every entry is checked, so if two entries share a type, the later one's colour and
			// intensity stay.
			for (int i = 0; i < this.directionalColors.Length; i++)
			{
				if (this.directionalColors[i].type == type)
				{
					this.dirLight.color = this.directionalColors[i].color;
					this.dirLight.intensity = this.directionalColors[i].intensity;
					found = true;
				}
			}
			// An area with no directional entry gets its directional light switched off rather
			// than keeping the previous area's setting.
			if (!found)
			{
				this.dirLight.enabled = false;
			}
			else
			{
				this.dirLight.enabled = true;
			}
		}
	}

	/// <summary>
	/// Range stays at 16 after the torch is put away, because refreshLight restores only colour,
	/// intensity, camera background and fog.
	/// </summary>
	public virtual void setTorchLight()
	{
		this.usingTorch = true;
		this.GetComponent<Light>().range = 16f;
		this.GetComponent<Light>().intensity = 5f;
		this.GetComponent<Light>().color = new Vector4(1f, 0.5f, 0f, 1f);
	}

	public virtual void refreshLight()
	{
		this.usingTorch = false;
		this.GetComponent<Light>().color = this.biomeColors[this.lastType].color;
		this.GetComponent<Light>().intensity = this.biomeColors[this.lastType].intensity;
		// The area may have changed while the torch was lit, and updateLight then left these.
		if (this.cam)
		{
			this.cam.backgroundColor = this.biomeColors[this.lastType].cameraColor;
		}
		RenderSettings.fogColor = this.biomeColors[this.lastType].fogColor;
	}

	public virtual void startHammerTime()
	{
		this.usingRainbow = true;
		this.curColor = 0;
		this.goTime = 0;
	}

	public virtual void endHammerTime()
	{
		this.usingRainbow = false;
		this.curColor = 0;
		this.goTime = 0;
		// Reapplies the last area's colours, which the rainbow had overwritten, unless the torch
		// is lit.
		this.updateLight(this.lastType);
	}

	public virtual void Main()
	{
	}
}
