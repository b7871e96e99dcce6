/*
 * Yeti boss loop: once startBoss enables control, Update rotates the boss over 2.5 seconds to the
 * yaw chosen by the last turn. doAttack then picks a close swipe or a long-range snowball by
 * distance to the player. When the attack ends, chooseTurn takes the next turn from whichever ray
 * last saw the player, which restarts the rotation. beatBoss clears control, and that halts
 * rotation, the player rays and new projectiles and hitboxes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class yetiBehaviour : MonoBehaviour {

    /// <summary>
    /// Facing index 0 to 3, each step 90 degrees of yaw; turns wrap it within that range, and it
    /// also indexes spawnPos.
    /// </summary>
    public int dir;
    public Animator bossAnimator;
    public GameObject projectile;
	public GameObject spawnParticle;
	public Transform[] spawnPos;
	public Collider swipeCollider;
	public AudioClip swipeSound;
	public AudioClip snowballSound;

    private float goTime;
    private bool canMove;
	private bool canControl;
    private float oldPos;
    private float newPos;
	private bool attacking;
	private bool firstTime = true;
	private GameObject target;
	private bool lastLeft;
	private bool lastRight;
	private bool lastForward = true;
	private int lastDir;
	
    // Use this for initialization
    void Start () {
		for(var i=0; i < spawnPos.Length;i++){
			// Detached so the snowball spawn points keep their world positions while the boss
			// rotates.
			spawnPos[i].parent = null;
		}
		target = GameObject.Find("Player");
        if(dir == 0)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
        }
        if (dir == 1)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);
        }
        if (dir == 2)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180, transform.eulerAngles.z);
        }
        if (dir == 3)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 270, transform.eulerAngles.z);
        }
		lastDir = dir;
	}

    // Update is called once per frame
    void Update () {
		if(canControl){
	        if (!canMove && !attacking)	{
	            //rotating
	
	            goTime += Time.deltaTime / 2.5f;
	            float newAngle = Mathf.LerpAngle(oldPos, newPos, goTime);
	            transform.eulerAngles = new Vector3(transform.eulerAngles.x, newAngle, transform.eulerAngles.z);
	
	            if (goTime > 1.0f) {
	                canMove = true;
	                // canMove stays true until chooseTurn resets it, so this branch starts one
	                // attack per turn.
	                StartCoroutine(doAttack());
	            }
	        }
			// Rays start one unit below the pivot; later checks win when several see the player,
			// and exactly one of the three flags is left true.
			RaycastHit leftHit = new RaycastHit();
			if(Physics.Raycast(transform.position - new Vector3(0, 1.0f, 0), -transform.forward, out leftHit)) {
				if(leftHit.transform.tag == "Player") {
					lastLeft = true;
					lastRight = false;
					lastForward = false;
				}
			}
	
			RaycastHit rightHit = new RaycastHit();
			if (Physics.Raycast(transform.position - new Vector3(0, 1.0f, 0), transform.forward, out rightHit)) {
				if(rightHit.transform.tag == "Player") {
					lastLeft = false;
					lastRight = true;
					lastForward = false;
				}
			}
	
			RaycastHit frontHit = new RaycastHit();
			if (Physics.Raycast(transform.position - new Vector3(0, 1.0f, 0), -transform.right, out frontHit)) {
				if(frontHit.transform.tag == "Player") {
					lastLeft = false;
					lastRight = false;
					lastForward = true;
				}
			}
		}
    }

    /// <summary>
    /// Left takes priority, then right, then forward; since one flag is always true, one of the
    /// three always runs.
    /// </summary>
    public void chooseTurn()
    {
        if (lastLeft)
        {
            turnLeft();
        }
        else if (lastRight)
        {
            turnRight();
        }
		else if (lastForward)
		{
			attackOnly();
		}
    }
	
    void turnRight()
    {
        canMove = false;
        dir += 1;
        if (dir > 3)
        {
            dir -= 4;
        }
		lastDir = dir;
        setNewPos();
    }

    void turnLeft()
    {
        canMove = false;
        dir -= 1;
        if (dir < 0)
        {
            dir += 4;
        }
        setNewPos();
    }
	
	/// <summary>
	/// Same start and end angle, so the boss holds still for the 2.5-second rotation time before
	/// attacking again.
	/// </summary>
	void attackOnly()
	{
		canMove = false;
		oldPos = transform.eulerAngles.y;
        newPos = transform.eulerAngles.y;	
        goTime = 0;
	}

    void setNewPos()
    {
        oldPos = transform.eulerAngles.y;
        // Mathf.LerpAngle takes the shorter way, so going from dir 0 to 3 (0 to 270 degrees) turns
        // 90 degrees backwards rather than 270 forwards.
        newPos = 90 * dir;	
        goTime = 0;
    }
	
	void startBoss() {
		canControl = true;
	}
	
	IEnumerator doAttack() {
		if(canControl) {
	 		float distance = Vector3.Distance(transform.position, target.transform.position);
			Debug.Log("Distance: " + distance);
	 		attacking = true;
	 		// Closer than 3 units uses the swipe; each branch holds its animator bool for 0.25
	 		// seconds and waits 3 seconds in all for the swipe, or 2.75 for snowballs, before
	 		// turning.
	 		if(distance < 3) {
				//close attack
				StartCoroutine(enableSwordCollider());
	 			bossAnimator.SetBool("swipeAttack", true);
	 			yield return new WaitForSeconds(0.25f);
	 			bossAnimator.SetBool("swipeAttack", false);
	 			yield return new WaitForSeconds(2.75f);
	 		}
	 		else {
				//long attack
				StartCoroutine(spawnProjectiles());
	 			bossAnimator.SetBool("snowballAttack", true);
	 			yield return new WaitForSeconds(0.25f);
	 			bossAnimator.SetBool("snowballAttack", false);
	 			yield return new WaitForSeconds(2.5f);
	 		}
			attacking = false;
			chooseTurn();
		}
	}
	
	//sword
	IEnumerator enableSwordCollider() {
		// Swing timing: the sound plays at 0.35 seconds and the hitbox is live from 0.5 to 0.625
		// seconds, skipped if the boss was beaten meanwhile.
		yield return new WaitForSeconds(0.35f);
		GetComponent<AudioSource>().PlayOneShot(swipeSound);
		yield return new WaitForSeconds(0.15f);
		if(canControl) {
			swipeCollider.enabled = true;
			yield return new WaitForSeconds(0.125f);
			swipeCollider.enabled = false;	
		}
	}
	
	//projectiles
	IEnumerator spawnProjectiles() {
		yield return new WaitForSeconds(0.75f);
		// dir is read after the 0.75-second delay, and spawnPos needs an entry for every dir value
		// from 0 to 3.
		var spawnDir = dir;
		if(canControl) {
			Instantiate(spawnParticle, spawnPos[spawnDir].position, Quaternion.Euler(-90, 0, 0));
			Instantiate(projectile,spawnPos[spawnDir].position, Quaternion.Euler(0, 0, 0));
			GetComponent<AudioSource>().PlayOneShot(snowballSound);
			target.BroadcastMessage("doCameraShake", 1.0f, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//events
	
	void beatBoss() {
		canControl = false;
	}
}
