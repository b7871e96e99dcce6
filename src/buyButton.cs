/*
 * Forwards a purchase press to the shopManager component on the object named shopManager.
 */
using UnityEngine;

[System.Serializable]
public class buyButton : MonoBehaviour {

	public virtual void  purchaseItem (){
		shopManager test = GameObject.Find("shopManager").GetComponent<shopManager>();
		test.pressedPurchaseButton();
	}
}
