/*
 * Locked door that opens by spending a saved key. Failing that, once thief1 is set, it opens
 * through the player's dagger lock attempt. callEvent decides the outcome, openDoor starts the
 * swing, and Update turns the hinge toward its open angle.
 */
using UnityEngine;

public class jailDoor : MonoBehaviour {

	public GameObject doorHinge;

	public AudioClip openSound;
	public AudioClip lockedSound;

	bool opened;

	float goTime;
	float openPos;

	
	// Use this for initialization
	public virtual void Start () {
		// The open angle is fixed at start, 90 degrees below the hinge's starting yaw.
		openPos = doorHinge.transform.eulerAngles.y - 90;	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(opened)
		{
			goTime += Time.deltaTime;

			// goTime grows by one per second, so the hinge eases in and finishes the swing after
			// one second.
			float getDoorPos = Mathf.LerpAngle(doorHinge.transform.eulerAngles.y, openPos, goTime);
			Vector3 doorRot = doorHinge.transform.eulerAngles;
			doorRot.y = getDoorPos;
			doorHinge.transform.eulerAngles = doorRot;
		}
	}

	public virtual void callEvent () {
		if(!opened)
		{
			int getKeyCount = PlayerPrefs.GetInt("keys");

			if(getKeyCount > 0)
			{
				openDoor();
				getKeyCount --;
				PlayerPrefs.SetInt("keys", getKeyCount);
                StartCoroutine(GameObject.Find("uiManager").GetComponent<uiManager>().addKeys(0));
            }
			else
			{
                
                int getKillThieves = PlayerPrefs.GetInt("thief1");
                if (getKillThieves > 0)
                {
                    GameObject player = GameObject.Find("Player");
                    if (player)
                    {
                        weaponsManager weaponsM = player.GetComponent<weaponsManager>();
                        if (weaponsM)
                        {
                            // A successful dagger attempt opens the door without using a key, and
                            // returning early skips the locked sound.
                            bool getLock = weaponsM.tryDaggerLock();

                            if (getLock)
                            {
                                openDoor();
                                return;
                            }
                        }
                    }
                }

                GetComponent<AudioSource>().PlayOneShot(lockedSound);

            }
		}
	}

	public virtual void openDoor () {
		// Setting opened makes later callEvent calls do nothing and starts the swing in Update.
		opened = true;
		GetComponent<Collider>().enabled = false;
		GetComponent<AudioSource>().PlayOneShot(openSound);
	}
}
