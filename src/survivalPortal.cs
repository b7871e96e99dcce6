/*
 * Handles both ends of a pipe that carries the player into and out of the survival room, chosen by
 * exitPipe. The entry pipe broadcasts its x/z position to the survival room so the exit pipe can
 * store it, and registers itself with the banner. callEvent opens that banner, which later sends
 * back usePortal or closedPanel. usePortal acts once per pipe: it starts lowering the shop keeper
 * and moves the player. The entry pipe sends the player to a fixed point, marks the map square and
 * destroys itself after 1.5 seconds. The exit pipe sends the player to the stored position.
 */
using UnityEngine;
using System.Collections;

public class survivalPortal : MonoBehaviour
{
	public bool exitPipe = false;
	public bool forSurvival;
	public AudioClip pipeSound;
	public Transform shopKeeper;
	bool used;
	Vector2 exitPos;
	int targetDir;
	GameObject banner;
	bool usingUI;
	float keeperPos;
	float goTime = 0;
	bool flushKeeper;

	// Use this for initialization
	void Start ()
	{
		if (!exitPipe) {
			GameObject.Find("survivalRoom").BroadcastMessage("getExitPosition", new Vector2(transform.position.x, transform.position.z), SendMessageOptions.RequireReceiver);
			banner = GameObject.Find("Canvas/survivalBanner");
			banner.SendMessage("getSurvivalTarget", gameObject);
		}
		keeperPos = shopKeeper.position.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (flushKeeper) {
			goTime += Time.deltaTime;
			// Lerp from the current height with a growing t eases the keeper toward 2 units below
			// its start height, where it stays once goTime reaches 1.
			float newKeeperY = Mathf.Lerp(shopKeeper.position.y, keeperPos-2f, goTime);
			Vector3 newKeeperPos = shopKeeper.position;
			newKeeperPos.y = newKeeperY;
			shopKeeper.position = newKeeperPos;
		}
	}
	
	public void callEvent() {
		if (!usingUI && banner) {
			banner.SendMessage("openPanel");
			usingUI = true;
		}
	}
	
	IEnumerator closedPanel() {
		yield return new WaitForSeconds(0.25f);
		usingUI = false;
	}
	
	IEnumerator usePortal() {
		if (!used) {
			flushKeeper = true;
			GetComponent<AudioSource>().PlayOneShot(pipeSound);
			GameObject target = GameObject.Find("Player");
			if (target) {
				used = true;
				if (exitPipe) {
					target.SendMessage("moveToPosition", new Vector3(exitPos.x, exitPos.y, targetDir), SendMessageOptions.RequireReceiver);
				}
				else {
					target.SendMessage("moveToPosition", new Vector3(-200, 0, 4), SendMessageOptions.RequireReceiver);
					Color squareColor = new Vector4(0, 0.6f, 0.4f, 1f);
					transform.parent.transform.BroadcastMessage("activateMapSquare", squareColor, SendMessageOptions.RequireReceiver);
				}
			}
		}
		if (!exitPipe) {
			yield return new WaitForSeconds(1.5f);
			Destroy(gameObject);
		}
	}
	
	public void getExitPosition(Vector2 pos) {
		if (exitPipe) {
			Debug.Log("Exit pipe received exit position");
			exitPos = new Vector2(pos.x, pos.y);
		}
	}
	
	public void getPlayerDir(int dir) {
		if (exitPipe) {
			Debug.Log("Exit Pipe received exit direction");
			// Reverses a direction numbered 1 to 4: 1→3, 2→4, 3→1, 4→2.
			int exitDir = dir + 2;
			if (exitDir > 4) {
				exitDir -= 4;
			}
			targetDir = exitDir;
		}
	}
}
