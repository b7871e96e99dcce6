/*
 * Serializable per-biome settings for light color and intensity, camera and fog colors, and a
 * weather object.
 */
using UnityEngine;

[System.Serializable]
public class biomeColor  {
	public string name;
	public Color color = Color.white;
	public float intensity = 3.0f;
	public Color cameraColor = Color.black;
    public Color fogColor = Color.black;
	public GameObject weatherObject;
}
