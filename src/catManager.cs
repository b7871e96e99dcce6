/*
 * Gives a once-a-day coin reward when the cat is pressed. Start compares today's date number with
 * the stored dailyTime and shows the dollar texture if a reward is due. catPressed then stores the
 * date, asks shopManager to add 100 coins and bursts 25 physics coins; otherwise it plays a
 * refusal sound.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class catManager : MonoBehaviour {

	public Transform cat;
	public ParticleSystemRenderer zParticle;
	public Texture dollarSign;
	public Texture zSign;
	public GameObject coin;
	public AudioClip coinSound;
	public AudioClip dontTouch;
	private bool canUse;
	private int timeInt;

	public virtual void  Start (){
		int firstTime = PlayerPrefs.GetInt("firstTimePlaying");
		// Before firstTimePlaying is set, no reward can be claimed.
		if(firstTime > 0){
			Debug.Log("Checking date");
			// Dropping the time and the slashes leaves year, month and day digits as one integer,
			// so a later day always gives a larger number.
			string tim = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			int dex = tim.IndexOf(" ");
			tim = tim.Substring(0,dex);
			tim = tim.Replace("/", string.Empty);
			timeInt = UnityBuiltins.parseInt(tim);
			int checkTime = PlayerPrefs.GetInt("dailyTime");
			if(timeInt > checkTime){
				canUse = true;
			}else{
				canUse = false;
			}

			if(canUse){
				zParticle.material.mainTexture = dollarSign;
			}
		}else{
			canUse = false;
		}
	}

	public virtual void  catPressed (){
		if(canUse){
			// Saving today's number blocks further claims until the date number grows.
			PlayerPrefs.SetInt("dailyTime", timeInt);
			canUse = false;
			GameObject.Find("shopManager").SendMessage("iapAddCoins", 100);
			doParticle();
		}else{
			GetComponent<AudioSource>().PlayOneShot(dontTouch);
		}
	}

	public virtual void  doParticle (){
		
		GetComponent<AudioSource>().PlayOneShot(coinSound);
		
		zParticle.material.mainTexture = zSign;
		
		for(var i = 0; i < 25; i++){
			GameObject spawned = Instantiate(coin, cat.position, transform.rotation);
			// The integer Random.Range excludes its upper bound, so each coin gets an upward push
			// of 100 to 199 plus a sideways spread.
			spawned.GetComponent<Rigidbody>().AddForce(Random.Range(-50,50), Random.Range(100, 200), Random.Range(-50,50));
			spawned.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-50,50), 0, Random.Range(-100,100));
		}
	}
}
