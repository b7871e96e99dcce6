/*
 * Casts rays left and right from this object and reports a side open when the nearest hit is over
 * 1.5 units away or tagged Door or InvisibleWall; a ray that hits nothing counts as closed.
 */
using System;
using UnityEngine;

[Serializable]
public class cornerCheck : MonoBehaviour
{
	public virtual  bool checkLeft()
	{
		RaycastHit hit = default(RaycastHit);
		return Physics.Raycast(this.transform.position, (-this.transform.right), out hit) && (hit.distance > 1.5f || hit.transform.tag == "Door" || hit.collider.tag == "InvisibleWall");
	}
	public virtual  bool checkRight()
	{
		RaycastHit hit = default(RaycastHit);
		return Physics.Raycast(this.transform.position, this.transform.right, out hit) && (hit.distance > 1.5f || hit.transform.tag == "Door" || hit.collider.tag == "InvisibleWall");
	}
	public virtual void  Main()
	{
	}
}
