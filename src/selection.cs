/*
 * Serializable data holders: one pairs a playerPref string with an object, the other groups chest
 * bottom and top meshes and materials.
 */
using UnityEngine;

[System.Serializable]
public class chestWeapon {
	public string playerPref;
	public GameObject @object;
}

[System.Serializable]
public class chestModels {
	public Mesh chestBottomModel;
	public Mesh chestTopModel;
	public Material chestBottomMaterial;
	public Material chestTopMaterial;
}
