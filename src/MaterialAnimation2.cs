using UnityEngine;

public class MaterialAnimation2 : MonoBehaviour
{
	public float scrollSpeed = 0.5F;
	//bool for left and right
	public bool u = false;
	//bool for up and down
	public bool v = false;
	//bool for camera view
	public bool smart = true;
	private Material cachedMaterial;
	private float offset = 0.0F;

	void  Start ()
	{
		//cache current material
		cachedMaterial = GetComponent<Renderer>().material;
	}

	void Update ()
	{
		// pause and play scrolling material based on play settings on component
		bool enable = true;
		// The modulo applies only to each frame's step, so offset itself keeps growing; the
		// texture's wrap mode is what makes it repeat.
		offset += (Time.smoothDeltaTime * scrollSpeed) % 1.0F;
		if (u == enable && v == enable) {
			cachedMaterial.SetTextureOffset("_MainTex", new Vector2(offset, offset));
		} else if (u == enable){
			cachedMaterial.SetTextureOffset("_MainTex", new Vector2(offset, 0));
		} else if (v == enable) {
			cachedMaterial.SetTextureOffset("_MainTex", new Vector2(0, offset));
		}
	}
	
	/// <summary>
	/// Unity only calls these visibility callbacks while a renderer is on this object; disabling
	/// stops Update but not these callbacks.
	/// </summary>
	void OnBecameVisible()
	{
		if (smart)
			enabled = true;
	}
	
	void OnBecameInvisible()
	{
		if (smart)
			enabled = false;
	}
}
