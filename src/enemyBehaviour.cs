/*
 * Drives a maze enemy that moves on a grid. Whenever it is idle, it casts rays along its four
 * local axes, picks a random open direction and then animates a one-unit step or a turn of 90 or
 * 180 degrees over the following frames. Coroutines set shared fields (goTime, start/end,
 * startAngle/endAngle, dir) after an optional delay and clear canMove; Update then interpolates
 * movement, turning, hopping and kickback from those fields. Damage arrives as messages (gotHit,
 * noXpGotHit, gotFrozen, setFire) and ends in a death coroutine that hides the models and destroys
 * the object after its sound. The normal and frozen deaths also drop rewards and save the kill in
 * PlayerPrefs. Flags such as toad, bunny, forBoss, tutorial and questItem change the spawn rules,
 * damage rules and rewards.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class enemyBehaviour : MonoBehaviour
{
  /// <summary>
  /// Hit points; gotHit and noXpGotHit subtract from them, and a value of zero or less starts a
  /// death.
  /// </summary>
  public int health = 1;
  /// <summary>
  /// Steps per second: Update adds deltaTime*speed to goTime and a step or turn ends when goTime
  /// reaches 1, so a speed of 3 gives about 0.33 s per step.
  /// </summary>
  public float speed = 3f;
  /// <summary>
  /// World positions that a step interpolates between; Update reads only their x and z.
  /// </summary>
  private Vector3 start;
  private Vector3 end;
  /// <summary>
  /// Euler angles that a turn interpolates between; when the two are equal, the facing holds still.
  /// </summary>
  private Vector3 startAngle;
  private Vector3 endAngle;
  private float goTime;
  /// <summary>
  /// Facing as 1 to 4: yaw 90, 180, 270 and 360, moving toward +x, -z, -x and +z. It starts at 4.
  /// </summary>
  private int dir = 4;
  /// <summary>
  /// True when the current step or turn has finished and a new choice may be made. It starts false,
  /// so the enemy first idles through one empty step of 1/speed seconds before it chooses.
  /// </summary>
  private bool canMove;
  private bool isTurning;
  private GameObject target;
  private bool aggro;
  private RaycastHit leftHit;
  private RaycastHit rightHit;
  private RaycastHit upHit;
  private RaycastHit downHit;
  /// <summary>
  /// Set after any turn so that the next choice goes forward when the way ahead is open, which
  /// keeps the enemy from turning in place again and again.
  /// </summary>
  private bool forceForward;
  /// <summary>
  /// Cleared while a chosen coroutine waits out its delay, so that chooseRandomDirection does not
  /// start again every frame.
  /// </summary>
  private bool canChoose = true;
  public GameObject modelHinge;
  public Renderer[] models;
  public float bounceHeight;
  public float moveDelay;
  public float turnDelay;
  public GameObject deathParticle;
  public GameObject xpPopup;
  public AudioClip deathSound;
  public AudioClip seePlayerSound;
  public AudioClip onMoveSound;
  public AudioClip onTurnSound;
  public AudioClip onStopSound;
  private AudioSource audioSrc;
  private bool seesPlayer;
  public Material frozenMaterial;
  private bool frozen;
  public GameObject frozenParticle;
  public AudioClip frozenSound;
  /// <summary>
  /// Seconds a frozen enemy lasts before it shatters by itself.
  /// </summary>
  private float frozenCounter = 5f;
  public GameObject fireParticle;
  private bool onFire;
  public AudioClip burnSound;
  /// <summary>
  /// Countdown to the next burn tick. It starts at 0, so the first tick lands on the first frame
  /// after setFire.
  /// </summary>
  private float fireCounter;
  public bool questItem;
  public string questId;
  public GameObject mapIcon;
  public GameObject[] extraObjects;
  public GameObject coinDrop;
  public GameObject heartDrop;
  public Material enemyHit;
  /// <summary>
  /// Gates all movement. Start sets it for bosses and bunnies, startControl sets it on request, and
  /// for toads Update sets it each frame by distance.
  /// </summary>
  private bool canControl;
  public GameObject projectile;
  private bool kickingBack;
  private float kickTime;
  public Animator objAnimator;
  public float projHeight;
  public float projSpeed = 200f;
  /// <summary>
  /// While true, Update skips movement, the frozen countdown and burn ticks.
  /// </summary>
  private bool stopForProjectile;
  public bool tutorial;
  public bool forBoss;
  public bool toad;
  public bool bunny;
  /// <summary>
  /// Cleared by noXpGotHit so that spawnRewards drops nothing.
  /// </summary>
  private bool canReward = true;
  /// <summary>
  /// Object that receives enemyDefeated on a normal or frozen death; it is set through
  /// sendDeathMessage.
  /// </summary>
  private GameObject returnTarget;
  /// <summary>
  /// Id from mazeManager that forms the PlayerPrefs key; it stays 0 when setupEnemyId is not run or
  /// finds no manager.
  /// </summary>
  int enemyNum;
  public virtual void  Start ()
  {
  audioSrc = GetComponent<AudioSource>();
  if(!forBoss && !bunny)
  {
  	if(!tutorial)
  	{
  // An ordinary maze enemy that spawns within 8 units of the player is removed at once. If no
  // Player is found, dist stays 0 and the enemy is destroyed as well.
  target = GameObject.Find("Player");
  float dist = 0f;
  if(target!=null)dist = Vector3.Distance(transform.position, target.transform.position);
  if(dist < 8f)Destroy(gameObject);
  	}
  else
  	dir = 2;
  }
  else
   canControl = true;
  // A tutorial enemy faces yaw 180 (dir 2); all others keep the default dir 4.
  if(dir == 1)startAngle = new Vector3(0,90,0);
  if(dir == 2)startAngle = new Vector3(0,180,0);
  if(dir == 3)startAngle = new Vector3(0,270,0);
  if(dir == 4)startAngle = new Vector3(0,360,0);
  transform.eulerAngles = startAngle;
  start = transform.position;
  end = transform.position;
  // Both angle fields are read back from the transform, so they hold what Unity reports rather
  // than the vector that was assigned.
  startAngle = transform.eulerAngles;
  endAngle = transform.eulerAngles;
  if(!forBoss && !tutorial && !questItem)setupEnemyId();
  	// Toads need target in Update for their distance check.
  	if(toad)target = GameObject.Find("Player");
  }
  
  /// <summary>
  /// Takes the next id from mazeManager and hides the enemy if that id is stored as 2, the value
  /// doDeath and doFrozenDeath write after a kill, so defeated enemies stay gone.
  /// </summary>
  public virtual void  setupEnemyId ()
  {
  	GameObject mManager = GameObject.Find("mazeManager");
  	if(mManager)enemyNum = mManager.GetComponent<mazeManager>().getEnemyId();
  	else return;
  	if(PlayerPrefs.GetInt("enemyId"+enemyNum)==2)gameObject.SetActive(false);
  }
  
  public virtual void  Update ()
  {
  	
  	// A toad is active only while it is within 50 units of the player.
  	if(toad)
  	{
  		float dist = Vector3.Distance(transform.position, target.transform.position);
  		if(dist < 50f)canControl = true;
  		else canControl = false;
  	}
  
  if(!stopForProjectile)
  {
  if(!frozen)
  {
      if(canControl)
      {
      	if(!kickingBack)
      	{
  // A choice is made only when the enemy is idle and no chosen coroutine is pending.
  if(canMove && !aggro && canChoose)chooseRandomDirection();
  if(!canMove)
  {
    goTime += Time.deltaTime * speed;
    if(!isTurning)
    {
      // Lerp clamps goTime to 1, so the last frame lands exactly on end. x and z are set
      // separately, and y is left to the hop.
      float myX = Mathf.Lerp(start.x, end.x, goTime);
      Vector3 stepPosX = transform.position;
      stepPosX.x = myX;
      transform.position = stepPosX;
      float myZ = Mathf.Lerp(start.z, end.z, goTime);
      Vector3 stepPosZ = transform.position;
      stepPosZ.z = myZ;
      transform.position = stepPosZ;
      if(bounceHeight > 0)
      {
      // The hop follows half a sine wave: 0 at both ends and bounceHeight/10 at goTime 0.5, so a
      // bounceHeight of 5 peaks at 0.5 units. It sets y outright rather than adding to it.
      float calcY = Mathf.Sin(goTime * Mathf.PI) * bounceHeight / 10f;
      Vector3 hopPos = transform.position;
      hopPos.y = calcY;
      transform.position = hopPos;
      }
    }
    // This also runs during steps; there startAngle equals endAngle, so the facing holds.
    transform.eulerAngles = Vector3.Lerp(startAngle, endAngle, goTime);
    if(goTime >= 1)
    {
      isTurning = false;
      canMove = true;
      canChoose = true;
      doOnStopSound();
    }
  }
      	}
      	else
      	{
	   // Kickback only hops and does not move sideways. y = sin(kickTime*8π)*0.2 over the first
	   // 0.125 s, peaking at 0.2 at 0.0625 s; after that the enemy waits until a full second has
	   // passed.
	   kickTime += Time.deltaTime;
	   if (kickTime < 0.125f)
	    {
	    float calcY = Mathf.Sin(kickTime * 8 * Mathf.PI) * 2 / 10f;
	      Vector3 hopPos = transform.position;
	      hopPos.y = calcY;
	      transform.position = hopPos;
	    }
	    if(kickTime >= 1)
	    {
	      kickingBack = false;
	      isTurning = false;
	      canMove = true;
	      canChoose = true;
	      doOnStopSound();
	    }
      	}
      }
}
else
{
	// A frozen enemy shatters after frozenCounter seconds. Setting the counter to 100 keeps the
	// countdown from starting the death again while the coroutine runs.
	frozenCounter -= Time.deltaTime;
	if(frozenCounter <= 0)
	{
	frozenCounter = 100f;
		StartCoroutine(doFrozenDeath());
	}
}
	
	// Burn ticks run even when the enemy is frozen or has no control, though gotHit ignores frozen
	// enemies that are not toads.
	if(onFire)
	{
		fireCounter -= Time.deltaTime;
	if(fireCounter <= 0)
		{
			fireCounter = 1f;
			gotHit(1);
		}
	}
  }
  }

  /// <summary>
  /// With nothing open, it retries next frame; after a turn, it goes forward if it can. With the
  /// way ahead open, it picks among forward and each open side; with only the sides open, it turns;
  /// a dead end turns it around. Each action runs as a coroutine that clears canMove later.
  /// </summary>
  public virtual void  chooseRandomDirection ()
  {
    canChoose = false;
    allDirections dirs = getAllDirections();
    int choice = 0;
    int coinToss = 0;
    if((!dirs.left) && (!dirs.right) && (!dirs.up) && (!dirs.down))canChoose = true;
    else if(forceForward && dirs.up)StartCoroutine(moveForward());
    else if(!dirs.left && !dirs.right && dirs.up)StartCoroutine(moveForward());
    else if(dirs.up)
    {
    if(dirs.left && dirs.right)
    {
      // Range(0,3) gives 0, 1 or 2, one third each.
      choice = UnityEngine.Random.Range(0,3);
      if(choice == 0)StartCoroutine(turnLeft());
      if(choice == 1)StartCoroutine(turnRight());
      if(choice == 2)StartCoroutine(moveForward());
    }
    else
    {
      // Only one side is open here, so at most one of these two blocks runs, as a 50/50 choice
      // with forward.
      if(dirs.left)
      {
        coinToss = UnityEngine.Random.Range(0,2);
        if(coinToss == 0)StartCoroutine(moveForward());
        else StartCoroutine(turnLeft());
      }
      if(dirs.right)
      {
        coinToss = UnityEngine.Random.Range(0,2);
        if(coinToss == 0)StartCoroutine(moveForward());
        else StartCoroutine(turnRight());
      }
    }
    }
    else if((!dirs.up && dirs.left) || (!dirs.up && dirs.right))
    {
    if(dirs.left && dirs.right)
    {
      coinToss = UnityEngine.Random.Range(0,2);
      if(coinToss == 0)StartCoroutine(turnLeft());
      else StartCoroutine(turnRight());
    }
    else
    {
      if(dirs.left)StartCoroutine(turnLeft());
      if(dirs.right)StartCoroutine(turnRight());
    }
    }
    else if((!dirs.left) && (!dirs.right) && (!dirs.up) && (dirs.down))StartCoroutine(moveBackward());
  }

  /// <summary>
  /// Casts one unbounded ray from the centre along each local axis. A direction is open when the
  /// first hit is more than 1.5 units away or is the player. It is closed again by a Trap or
  /// checkConnection object within 1.5 units, or by a Torch at any range. A ray that hits nothing
  /// leaves the direction closed.
  /// </summary>
  public virtual allDirections getAllDirections()
  {
    allDirections dirs = new allDirections();
    
    if(Physics.Raycast(transform.position, -transform.right, out leftHit))
    {
      if(leftHit.distance > 1.5f)dirs.left = true;
      if(leftHit.transform.tag == "Player")dirs.left = true;
      if(leftHit.transform.tag == "Trap" && leftHit.distance < 1.5f)dirs.left = false;
      if(leftHit.transform.name == "checkConnection" && leftHit.distance < 1.5f)dirs.left = false;
      if(leftHit.transform.tag == "Torch")dirs.left = false;
    }

    if(Physics.Raycast(transform.position, transform.right, out rightHit))
    {
      if(rightHit.distance > 1.5f)dirs.right = true;
      if(rightHit.transform.tag == "Player")dirs.right = true;
      if(rightHit.transform.tag == "Trap" && rightHit.distance < 1.5f)dirs.right = false;
      if(rightHit.transform.name == "checkConnection" && rightHit.distance < 1.5f)dirs.right = false;
      if(rightHit.transform.tag == "Torch")dirs.right = false;
    }

    if(Physics.Raycast(transform.position, transform.forward, out upHit))
    {
      if(upHit.distance > 1.5f)dirs.up = true;
      // Seeing the player ahead plays the alert sound and, if a projectile is set, starts
      // doProjectile once per sighting. seesPlayer is cleared when the forward ray hits anything
      // else.
      if(upHit.transform.tag == "Player")
      {
        if(!seesPlayer)
        {
          seesPlayer = true;
          doSeePlayerSound();
          if(projectile)StartCoroutine(doProjectile());
        }
        dirs.up = true;
      }
      else seesPlayer = false;
      if(upHit.transform.tag == "Trap" && upHit.distance < 1.5f)dirs.up = false;
      if(upHit.transform.name == "checkConnection" && upHit.distance < 1.5f)dirs.up = false;
      if(upHit.transform.tag == "Torch")dirs.up = false;
    }

    if(Physics.Raycast(transform.position, -transform.forward, out downHit))
    {
      if(downHit.distance > 1.5f)dirs.down = true;
      if(downHit.transform.tag == "Player")dirs.down = true;
      if(downHit.transform.tag == "Trap" && downHit.distance < 1.5f)dirs.down = false;
      if(downHit.transform.name == "checkConnection" && downHit.distance < 1.5f)dirs.down = false;
      if(downHit.transform.tag == "Torch")dirs.down = false;
    }
    
    return dirs;
  }

  /// <summary>
  /// After turnDelay, it sets up a 90-degree turn from dir's fixed yaw and wraps dir: from dir 1
  /// the yaw goes from 90 to 0, and dir 0 wraps to 4. Dir 4 uses 360 rather than 0, so a left turn
  /// sweeps from 360 to 270 instead of going the long way from 0.
  /// </summary>
  public virtual IEnumerator turnLeft ()
  {
    if(turnDelay > 0)yield return new WaitForSeconds(turnDelay);
    doOnTurnSound();
    forceForward = true;
    goTime = 0;
    setStartAngle();
    endAngle -= new Vector3(0,90,0);
    dir--;
    if(dir > 4)dir -= 4;
    if(dir < 1)dir += 4;
    isTurning = true;
    canMove = false;
  }

  /// <summary>
  /// Mirror of turnLeft: from dir 4 the yaw goes from 360 to 450, which matches dir 1's 90, and dir
  /// 5 wraps to 1.
  /// </summary>
  public virtual IEnumerator turnRight ()
  {
    if(turnDelay > 0)yield return new WaitForSeconds(turnDelay);
    doOnTurnSound();
    forceForward = true;
    goTime = 0;
    setStartAngle();
    endAngle += new Vector3(0,90,0);
    dir++;
    if(dir > 4)dir -= 4;
    if(dir < 1)dir += 4;
    isTurning = true;
    canMove = false;
  }

  /// <summary>
  /// After moveDelay, it sets a one-unit step along dir. Setting startAngle to endAngle keeps the
  /// rotation lerp still.
  /// </summary>
  public virtual IEnumerator moveForward ()
  {
    if(moveDelay > 0)yield return new WaitForSeconds(moveDelay);
    doOnMoveSound();
    forceForward = false;
    goTime = 0;
    start = transform.position;
    end = transform.position;
    startAngle = endAngle;
    if(dir == 1)end += new Vector3(1,transform.position.y,0);
    if(dir == 2)end += new Vector3(0,transform.position.y,-1);
    if(dir == 3)end += new Vector3(-1,transform.position.y,0);
    if(dir == 4)end += new Vector3(0,transform.position.y,1);
    isTurning = false;
    canMove = false;
  }

  /// <summary>
  /// Same step as moveForward, but immediate, and end is not reset to the current position first,
  /// so the unit offset is added to whatever end already holds.
  /// </summary>
  public virtual void  kickForward ()
  {
    doOnMoveSound();
    forceForward = false;
    goTime = 0;
    start = transform.position;
    startAngle = endAngle;
    if(dir == 1)end += new Vector3(1,transform.position.y,0);
    if(dir == 2)end += new Vector3(0,transform.position.y,-1);
    if(dir == 3)end += new Vector3(-1,transform.position.y,0);
    if(dir == 4)end += new Vector3(0,transform.position.y,1);
    isTurning = false;
    canMove = false;
  }

  /// <summary>
  /// Turns 180 degrees in place with dir advanced by 2; for example, dir 3 becomes 5 and wraps to
  /// 1. forceForward makes the next choice walk out.
  /// </summary>
  public virtual IEnumerator moveBackward ()
  {
    if(moveDelay > 0)yield return new WaitForSeconds(moveDelay);
    doOnMoveSound();
    forceForward = true;
    goTime = 0;
    setStartAngle();
    endAngle += new Vector3(0,180,0);
    dir += 2;
    if(dir > 4)dir -= 4;
    if(dir < 1)dir += 4;
    isTurning = true;
    canMove = false;
  }

  /// <summary>
  /// Snaps both angles to dir's fixed yaw before a turn adds its offset, discarding values such as
  /// 450 that earlier turns left behind.
  /// </summary>
  public virtual void  setStartAngle ()
  {
    if(dir == 1)startAngle = new Vector3(0,90,0);
    if(dir == 2)startAngle = new Vector3(0,180,0);
    if(dir == 3)startAngle = new Vector3(0,270,0);
    if(dir == 4)startAngle = new Vector3(0,360,0);
    endAngle = startAngle;
  }

  /// <summary>
  /// Rewarding damage path: ordinary enemies lose health and either die with experience, or get
  /// kicked back, play deathSound as a hit sound and flash. Quest items and frozen enemies are
  /// skipped here.
  /// </summary>
  public virtual void  gotHit (int amount)
  {
  	if(!questItem && !frozen && !toad)
  	{
    health -= amount;
    if(health <= 0)
    {
      addExperience();
      StartCoroutine(doDeath());
    }
    else
    {
      doKickback();
      GetComponent<AudioSource>().PlayOneShot(deathSound);
      StartCoroutine(hitAnimation());
    }
    }
    // Toads take damage only here, and every hit also sprays 25 coins.
    if(toad)
  	{
  	health -= amount;
  	if(health <= 0)
    {
      addExperience();
      StartCoroutine(doDeath());
    }
    else
    {
      GetComponent<AudioSource>().PlayOneShot(deathSound);
      StartCoroutine(hitAnimation());
    }
  		StartCoroutine(spawnSpecialCoins());
  	}
  }
  
  /// <summary>
  /// Swaps every model to enemyHit for 0.15 s, then restores each original material by index.
  /// </summary>
  public virtual IEnumerator hitAnimation()
  {
    UnityScript.Lang.Array origMats = new UnityScript.Lang.Array();
    for(int i = 0; i < models.Length; i++)
    {
      origMats.Add(models[i].GetComponent<Renderer>().material);
      models[i].GetComponent<Renderer>().material = enemyHit;
    }
    yield return new WaitForSeconds(0.15f);
    for(int i = 0; i < models.Length; i++)
    {
      models[i].GetComponent<Renderer>().material = (Material)origMats[i];
    }
  }

  /// <summary>
  /// Starts the kickback branch of Update, which suspends steering for 1 s and blocks contact
  /// damage and noXpGotHit in the meantime.
  /// </summary>
  public virtual void  doKickback ()
  {
    kickingBack = true;
    kickTime = 0;
  }

  /// <summary>
  /// Counts a kill in PlayerPrefs and sends 15 experience to uiManager; bosses give neither.
  /// </summary>
  public virtual void  addExperience ()
  {
    if(!forBoss)
    {
      int enemyTotal = PlayerPrefs.GetInt("enemiesKilled");
      PlayerPrefs.SetInt("enemiesKilled", enemyTotal+1);
      
      GameObject uiManager = GameObject.Find("uiManager");
      uiManager.SendMessage("addExperience",15,SendMessageOptions.DontRequireReceiver);
    }
  }

  /// <summary>
  /// A non-bunny hurts a player it touches, unless it is kicking back, is a quest item, or the
  /// collider is named bunny; if it is frozen, the touch shatters it instead. A bunny deals 10
  /// damage to any collider tagged Enemy.
  /// </summary>
  public virtual void  OnTriggerEnter ( Collider other  )
  {
  	if(!bunny)
  	{
    if(!kickingBack && other.tag == "Player" && !questItem)
    {
    	if(!frozen)
    	{
    		if(other.transform.name != "bunny" && other.transform.name != "bunny(Clone)")other.BroadcastMessage("gotHit");
    	}
    	else StartCoroutine(doFrozenDeath());
   } 
   }
   else if(other.tag == "Enemy")
   {
   	Debug.Log("Bunny should have killed enemy: "+other.transform.name, other);
   	other.SendMessage("gotHit",10,SendMessageOptions.DontRequireReceiver);
   }
  }
  /// <summary>
  /// Damage without experience: an ordinary enemy that dies here drops nothing, because canReward
  /// is cleared. A quest item takes the quest death, or the normal gotHit if it is a toad. Nothing
  /// happens during kickback.
  /// </summary>
  public virtual void  noXpGotHit (int amount  )
  {
  	if(!kickingBack)
  	{
  	if(!questItem)
  	{
    if(!frozen)
    {
      health -= amount;
      if(health <= 0)
      {
        canReward = false;
        StartCoroutine(doDeath());
      }
    }
    }
    else if(!toad)StartCoroutine(doQuestDeath());
   	else gotHit(1);
   
  	}
  }
  /// <summary>
  /// The first call freezes the enemy: the animator stops, the models take frozenMaterial, and the
  /// tag is cleared so tag checks no longer match it. A second call shatters it. Quest items ignore
  /// freezing.
  /// </summary>
  public virtual void  gotFrozen ()
  {
  	if(!questItem)
  	{
    if(!frozen)
    {
      frozen = true;
      if(objAnimator)objAnimator.speed = 0;
      for(int i = 0; i < models.Length; i++)
      {models[i].gameObject.GetComponent<Renderer>().material = frozenMaterial;}
      transform.tag = "Untagged";
    }
    else StartCoroutine(doFrozenDeath());
  }
  }

  /// <summary>
  /// Reports questId to the quest manager and removes the enemy without experience, rewards or a
  /// saved kill.
  /// </summary>
  public virtual IEnumerator doQuestDeath ()
  {
    if(mapIcon)Destroy(mapIcon);
    canControl = false;
    destroyExtraObjects();
    doQuest(questId);
    Instantiate(deathParticle, transform.position, Quaternion.Euler(270,0,0));
    if(deathSound)audioSrc.PlayOneShot(deathSound);
    for(int i = 0; i < models.Length; i++)
    {models[i].enabled = false;}
    BroadcastMessage("turnOffShadow",SendMessageOptions.DontRequireReceiver);
    GetComponent<Collider>().enabled = false;
    // The object is kept alive, hidden and without a collider, until the death sound ends.
    yield return new WaitForSeconds((deathSound ? deathSound.length : 0) + 0.05f);
    Destroy(gameObject);
  }

  /// <summary>
  /// Hides the enemy and drops rewards. After deathSound plus 0.05 s, it saves the kill under its
  /// id and notifies returnTarget before destroying itself.
  /// </summary>
  public virtual IEnumerator doDeath ()
  {
    if(mapIcon)Destroy(mapIcon);
    canControl = false;
    destroyExtraObjects();
    Instantiate(deathParticle, transform.position, Quaternion.Euler(270,0,0));
    if(deathSound)audioSrc.PlayOneShot(deathSound);
    if(burnSound && onFire)audioSrc.PlayOneShot(burnSound);
    for(int i = 0; i < models.Length; i++)
    {models[i].enabled = false;}
    spawnRewards();
    BroadcastMessage("turnOffShadow",SendMessageOptions.DontRequireReceiver);
    GetComponent<Collider>().enabled = false;
    yield return new WaitForSeconds((deathSound ? deathSound.length : 0) + 0.05f);
    PlayerPrefs.SetInt("enemyId"+enemyNum,2);
    if(returnTarget)returnTarget.SendMessage("enemyDefeated",SendMessageOptions.DontRequireReceiver);
    Destroy(gameObject);
  }
  
  /// <summary>
  /// Frozen version of doDeath. It grants experience itself, because none of its callers do, and
  /// submits the 10-enemy achievement once at least 10 kills are saved.
  /// </summary>
  public virtual IEnumerator doFrozenDeath ()
  {
    if(mapIcon)Destroy(mapIcon);
    canControl = false;
    destroyExtraObjects();
    addExperience();
    Instantiate(frozenParticle, transform.position, Quaternion.Euler(270,0,0));
    if(frozenSound)audioSrc.PlayOneShot(frozenSound);
    for(int i = 0; i < models.Length; i++)
    {models[i].enabled = false;}
    spawnRewards();
    BroadcastMessage("turnOffShadow",SendMessageOptions.DontRequireReceiver);
    GetComponent<Collider>().enabled = false;
    // addExperience above has already counted this kill in enemiesKilled.
    int enemyTotal = PlayerPrefs.GetInt("enemiesKilled");
    if(enemyTotal >= 10)
    {
    	GameObject getAch = GameObject.Find("AndroidLeaderboard");
    	if(getAch)getAch.SendMessage("submitAchievement","10enemies");
    }
    yield return new WaitForSeconds((frozenSound ? frozenSound.length : 0) + 0.05f);
    PlayerPrefs.SetInt("enemyId"+enemyNum,2);
    if(returnTarget)returnTarget.SendMessage("enemyDefeated",SendMessageOptions.DontRequireReceiver);
    Destroy(gameObject);
  }
  
  /// <summary>
  /// Coins: a 50% chance of 3 to 5, since Range(3,6) excludes 6. Hearts: Range(0,100) gives 0 to 99
  /// and values 0 to 20 pass, so 21%. Each drop is flung with a random upward force.
  /// </summary>
  public virtual void  spawnRewards ()
  {
  	if(canReward)
  	{
  	if(coinDrop)
  	{
  		int checkDrop = UnityEngine.Random.Range(0,2);
  		if(checkDrop == 0) //50% chance of dropping
  		{
  		int coins = UnityEngine.Random.Range(3,6);
  		for(int i = 0; i < coins; i++)
  		{
  		GameObject getCoin = Instantiate(coinDrop, transform.position, coinDrop.transform.rotation);
  		getCoin.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50,50),UnityEngine.Random.Range(100,200),UnityEngine.Random.Range(-50,50));
  		}
  		}
  	}
  	if(heartDrop)
  	{
  		int dropChance = UnityEngine.Random.Range(0,100);
  		if(dropChance <= 20)
  		{
  		GameObject getHeart = Instantiate(heartDrop, transform.position, coinDrop.transform.rotation);
  		getHeart.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50,50),UnityEngine.Random.Range(100,200),UnityEngine.Random.Range(-50,50));
  		}
  	}
  	}
  }
  
  /// <summary>
  /// Sprays 25 coins, one every 0.025 s, about 0.6 s in all.
  /// </summary>
  public virtual IEnumerator spawnSpecialCoins ()
  {
  					Instantiate(deathParticle, transform.position, Quaternion.Euler(270,0,0));
  			    for(int i = 0; i < 25; i++)
            {
            	GameObject getCoin = Instantiate(coinDrop, transform.position, coinDrop.transform.rotation);
  						getCoin.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50,50),UnityEngine.Random.Range(100,200),UnityEngine.Random.Range(-50,50));
            yield return new WaitForSeconds(0.025f);
            }
  }
  /// <summary>
  /// Destroys the linked objects that should vanish with the enemy.
  /// </summary>
  public virtual void  destroyExtraObjects ()
  {
    for(int i = 0; i < extraObjects.Length; i++)
    {Destroy(extraObjects[i]);}
  }
  
  /// <summary>
  /// Broadcasts the quest id to every component under questManager, if that object exists.
  /// </summary>
  public virtual void  doQuest ( string id  )
  {
    GameObject qManager = GameObject.Find("questManager");
    if(qManager)qManager.BroadcastMessage("checkQuestTask",id);
  }

  /// <summary>
  /// Starts the one-second burn ticks in Update and parents a fire effect to the enemy so it
  /// follows it; quest items cannot burn.
  /// </summary>
  public virtual void  setFire ()
  {
    if(!questItem)
    {
      onFire = true;
      GameObject firePart = Instantiate(fireParticle, transform.position, Quaternion.Euler(270,0,0));
      firePart.transform.parent = transform;
    }
  }

  public virtual void  doOnMoveSound ()
  {
    if(onMoveSound)audioSrc.PlayOneShot(onMoveSound);
  }

  public virtual void  doOnTurnSound ()
  {
    if(onTurnSound)audioSrc.PlayOneShot(onTurnSound);
  }

  public virtual void  doSeePlayerSound ()
  {
    if(seePlayerSound)audioSrc.PlayOneShot(seePlayerSound);
  }
  
  public virtual void  doOnStopSound ()
  {
    if(onStopSound)audioSrc.PlayOneShot(onStopSound);
  }

  public virtual void  showRadar ()
  {
    if(mapIcon)mapIcon.SetActive(true);
  }

  public virtual void  hideRadar ()
  {
    if(mapIcon)mapIcon.SetActive(false);
  }
  
  /// <summary>
  /// Lets an enemy that spawned without control start walking.
  /// </summary>
  public virtual void  startControl ()
{canControl = true;}

	/// <summary>
	/// Holds the enemy still for a 1 s wind-up, fires one projectile from one unit ahead if it
	/// still has control, then holds for another 0.5 s. The force is forward*projSpeed, plus
	/// up*projHeight when that is positive.
	/// </summary>
	public virtual IEnumerator doProjectile()
	{
		stopForProjectile = true;
		yield return new WaitForSeconds(1f);
		if(canControl)
		{
		GameObject getProj = Instantiate(projectile, transform.position + transform.forward, projectile.transform.rotation);
		getProj.GetComponent<Rigidbody>().AddForce(transform.forward * projSpeed);
		if(projHeight > 0)getProj.GetComponent<Rigidbody>().AddForce(transform.up * projHeight);
		yield return new WaitForSeconds(0.5f);
		}
		stopForProjectile = false;
	}
  
  /// <summary>
  /// Makes this enemy part of a boss fight: forBoss stops addExperience from counting it, and other
  /// receives enemyDefeated when it dies a normal or frozen death.
  /// </summary>
  public virtual void  sendDeathMessage ( GameObject other  )
  {
    forBoss = true;
    returnTarget = other;
  }
}
