/*
 * At start, swaps the object's mesh and material for the first skin entry when the stored
 * "usingEpicWeapons" value is exactly 1; otherwise both stay unchanged.
 */
using UnityEngine;

[System.Serializable]
public class skin
{
	public string name;
	public Mesh mesh;
	public Material material;
}

[System.Serializable]
public class skinManager : MonoBehaviour
{
	public skin[] skins;

	// Use this for initialization
	public virtual void Start ()
	{
		int epicWeapons = PlayerPrefs.GetInt("usingEpicWeapons");
		if(epicWeapons == 1)
		{
			//Apply EPIC UPGRADE
			GetComponent<MeshFilter>().mesh = skins[0].mesh;
			GetComponent<Renderer>().material = skins[0].material;
		}
	}
}
