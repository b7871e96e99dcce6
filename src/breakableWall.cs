using UnityEngine;

/// <summary>
/// A cracked wall in front of a dead end. The mace, a bomb or the hammer sends breakWall: the wall
/// is removed, so the player can walk in.
/// </summary>
public class breakableWall : MonoBehaviour {

	public virtual void breakWall(){
		Destroy (this.gameObject);
	}
}
