using UnityEngine;

/// <summary>
/// A coin, key or heart lying in the level. When the player touches it, it sends addItem(type) to
/// the uiManager ("coin", "key", "health" or "experience") and removes itself.
/// </summary>
public class itemPickup : MonoBehaviour {

	public string type;

	public virtual void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			GameObject.Find ("uiManager").SendMessage ("addItem", type);
			Destroy (this.gameObject);
		}
	}
}
