/*
 * Swings doorHinge about y between its starting angle and an angle 90 degrees lower. openDoor and
 * closeDoor set the direction, restart goTime and play a sound. They also toggle the collider,
 * which is off while the door is open, and Update eases the hinge toward the target on every
 * frame. The door opens at start when autoOpen is set, closes on doStart, and on beatBoss reopens
 * only if it is an exit door.
 */
using System;
using UnityEngine;
[Serializable]
public partial class bossDoor : MonoBehaviour
{
	public GameObject doorHinge;
	public AudioClip openSound;
	public AudioClip closeSound;
	public bool exitDoor;
	public bool autoOpen=true;
	bool open;
	float goTime;
	float openPos;
	float closePos;
	public  void Start()
	{
		closePos = doorHinge.transform.eulerAngles.y;
		openPos = doorHinge.transform.eulerAngles.y-90;
		if(autoOpen)openDoor();
	}
	
	public  void Update()
	{
		if(open)
		{
			goTime+=Time.deltaTime;
			// Lerping from the current angle with a growing t gives a fast start that slows near
			// the end; once goTime reaches 1, LerpAngle returns the target exactly.
			float newPos = Mathf.LerpAngle(doorHinge.transform.eulerAngles.y,openPos,goTime);
			Vector3 newAngle = doorHinge.transform.eulerAngles;
			newAngle.y = newPos;
			doorHinge.transform.eulerAngles = newAngle;
		}else
		{
			goTime+=Time.deltaTime;
			float newPos = Mathf.LerpAngle(doorHinge.transform.eulerAngles.y,closePos,goTime);
			Vector3 newAngle = doorHinge.transform.eulerAngles;
			newAngle.y = newPos;
			doorHinge.transform.eulerAngles = newAngle;
		}
	}
	
	public  void openDoor()
	{
		open = true;
		goTime=0;
		this.GetComponent<AudioSource>().PlayOneShot(openSound);
		this.GetComponent<Collider>().enabled = false;
	}
	
	public  void closeDoor()
	{
		open = false;
		goTime=0;
		this.GetComponent<AudioSource>().PlayOneShot(closeSound);
		this.GetComponent<Collider>().enabled = true;
	}
	
	public  void doStart()
	{
		closeDoor();
	}
	
	public  void beatBoss()
	{
		if(exitDoor)
		{
			openDoor();
		}
	}
}
