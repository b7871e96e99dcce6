using UnityEngine;

[System.Serializable]
public class dirColor{
	public int type;
	public float intensity = 1.0f;
	public Color color = Color.white;
}
