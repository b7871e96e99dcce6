/*
 * Swings a hammer about its x axis and damages whatever its trigger touches. startHammerTime turns
 * on the collider, sound and swing; endHammerTime stops them and spawns hammerBreak at
 * particlePos. While idle, the hammer rests at -20 degrees.
 */
using UnityEngine;

public class hammerAnimator : MonoBehaviour {
	public AudioSource hammerSound;
	public GameObject hammerBreak; // instantiate on hit
	public Transform particlePos;
	
	/// timer
	private float goTime;
	private bool goingDown  =  true;
	
	/// states
	private bool animate;
	
	public void  Start (){
	float x;
	var euler  =  transform.eulerAngles;
	x  =  0;
	euler.x  =  x;
	transform.eulerAngles  =  euler;
	
	goingDown  =  true;
	}

	public void  Update (){
	
		if (animate){
		
			// At 7 per second, goTime reaches 1 in about 0.14 s, so each stroke, down or up, takes
			// that long before the direction flips and goTime resets to 0.
			goTime += Time.deltaTime*7;
			
			if (goingDown){
				var x  =  Mathf.Lerp(0, -90, goTime);
				var euler  =  transform.eulerAngles;
				euler.x  =  x;
				transform.eulerAngles  =  euler;
				
				if (goTime >= 1){
					goingDown = false;
					goTime = 0;
				}
			}else{
				var x  =  Mathf.LerpAngle(-90, 0, goTime);
				var euler  =  transform.eulerAngles;
				euler.x  =  x;
				transform.eulerAngles  =  euler;
				
				if (goTime >= 1){
					goingDown = true;
					goTime = 0;
				}
			}
		
		}else{
			var x  =  -20f;
			var euler  =  transform.eulerAngles;
			euler.x  =  x;
			transform.eulerAngles  =  euler;
		}
	}
	
	public void  OnTriggerStay (Collider other){
		
	// Enemies and walls are hit only on the down stroke, while bosses below are hit on either
	// stroke, on every physics step they stay inside the trigger.
	if (other.tag == "Enemy" && goingDown){
		enemyBehaviour script  =  other.transform.GetComponent<enemyBehaviour>();
		script.gotHit(100);
		GameObject player  =  GameObject.Find("Player");
		player.BroadcastMessage("doCameraShake", 0.5f);
	
	}
	
	if (other.tag  ==  "Boss"){
		bossManager bossScript  =  other.transform.GetComponent<bossManager>();
		bossScript.gotHit(3);
		GameObject player  =  GameObject.Find("Player");
		player.BroadcastMessage("doCameraShake", 0.5f);
	
	}
	
	if (other.tag == "Terrain" || other.tag == "Door"){
		if (goingDown)
			other.transform.BroadcastMessage("breakWall", SendMessageOptions.DontRequireReceiver);
	}

}
	
	/// Get ready for action
	public void  startHammerTime (){
		animate  =  true;
		// goingDown is not reset here, so a swing stopped during the up stroke resumes going up.
		goTime = 0;
		hammerSound.Play();
		GetComponent<Collider>().enabled = true;
	}
	
	/// turn activity off
	public void  endHammerTime (){
		animate = false;
		goTime = 0;
		hammerSound.Stop();
		Instantiate(hammerBreak, particlePos.position, hammerBreak.transform.rotation);
		GetComponent<Collider>().enabled = false;
	}
	
}
