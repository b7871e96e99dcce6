/*
 * Medusa boss that, once startBoss enables control, keeps turning right in three-second quarter
 * steps and attacks after every turn except the first. Each attack is a coin flip between spitting
 * a minion at the spawn target for the new facing and throwing a stone. Minions fill the slots of
 * enemyLimit, which caps how many are alive, and a full array falls back to a stone. While an
 * attack runs, the turn ease pauses for one second. beatBoss stops control and destroys the
 * minions still held.
 */
using UnityEngine;
using System.Collections;

public class medusaBehaviour : MonoBehaviour
{
    public int dir;

    public Animator bossAnimator;

    /// <summary>
    /// Slots for live minions. A destroyed one tests false under Unity's object check, which frees
    /// its slot.
    /// </summary>
    public GameObject[] enemyLimit;

    /// <summary>
    /// Indexed by dir, so it needs one target for each of the four facings.
    /// </summary>
    public Transform[] spawnTargets;

    public GameObject enemyPrefab;

    public GameObject projectile;

    public Transform spawnPos;

    public Transform particlePos;

    public GameObject spitParticle;

    public AudioClip spitSound;

    public AudioClip stoneSound;

    private float goTime;

    /// <summary>
    /// True at start, so the first controlled frame begins a turn.
    /// </summary>
    private bool canMove = true;

    private bool canControl;

    private float oldPos;

    private float newPos;

    private bool attacking;

    private bool firstTime = true;

    public virtual void Start()
    {
        var i = 0;
        for (; i < spawnTargets.Length; i++)
        {
            // Detached so the targets keep their world positions while the boss rotates.
            spawnTargets[i].parent = null;
        }
        if (dir == 0)
        {
            var angle = 0;
            var euler = transform.eulerAngles;
            euler.y = angle;
            transform.eulerAngles = euler;
        }
        if (dir == 1)
        {
            var angle = 90;
            var euler = transform.eulerAngles;
            euler.y = angle;
            transform.eulerAngles = euler;
        }
        if (dir == 2)
        {
            var angle = 180;
            var euler = transform.eulerAngles;
            euler.y = angle;
            transform.eulerAngles = euler;
        }
        if (dir == 3)
        {
            var angle = 270;
            var euler = transform.eulerAngles;
            euler.y = angle;
            transform.eulerAngles = euler;
        }
    }

    public virtual void Update()
    {
        float angle;
        if (canControl)
        {
            if (canMove)
            {
                turnRight();
            }
            else if (!attacking)
            {
                // Divided by 3, so each quarter turn takes three seconds.
                goTime = (goTime + (Time.deltaTime / 3.0f));
                angle = Mathf.LerpAngle(oldPos, newPos, goTime);
                var euler = transform.eulerAngles;
                euler.y = angle;
                transform.eulerAngles = euler;
                // The next turn, and its attack, begins in the same frame this one ends.
                if (!(goTime <= 1.0f))
                {
                    canMove = true;
                    turnRight();
                }
            }
        }
    }

    public virtual void turnRight()
    {
        canMove = false;
        dir = (dir + 1);
        if ((dir > 3))
        {
            dir = (dir - 4);
        }
        setNewPos();
        // The first turn after startBoss carries no attack.
        if (firstTime)
        {
            firstTime = false;
        }
        else
        {
            StartCoroutine(doAttack());
        }
    }

    public virtual void setNewPos()
    {
        oldPos = transform.eulerAngles.y;
        newPos = (90.0f * dir);
        goTime = 0;
    }

    public virtual void startBoss()
    {
        canControl = true;
    }

    public virtual IEnumerator doAttack()
    {
        int randAttack = Random.Range(0, 2);
        if ((randAttack == 0))
        {
            StartCoroutine(spawnEnemy());
        }
        else
        {
            StartCoroutine(spawnProjectile());
        }
        // Pauses the ease for 0.25 plus 0.75 seconds; the spawn coroutines run alongside this one.
        attacking = true;
        bossAnimator.SetBool("attacking", true);
        yield return new WaitForSeconds(0.25f);
        bossAnimator.SetBool("attacking", false);
        yield return new WaitForSeconds(0.75f);
        attacking = false;
    }

    public virtual IEnumerator spawnEnemy()
    {
        // The first empty slot wins: with slots [live, empty, empty] the minion goes into slot 1.
        for (int i = 0; (i < enemyLimit.Length); i++)
        {
            if (!enemyLimit[i])
            {
                yield return new WaitForSeconds(0.5f);
                // A boss beaten meanwhile spawns no more minions.
                if (!canControl) yield break;
                GetComponent<AudioSource>().PlayOneShot(spitSound);
                Instantiate(spitParticle, particlePos.position, particlePos.rotation);
                // dir has already advanced in turnRight, so the minion appears at the target for
                // the facing being turned to.
                GameObject getEnemy = Instantiate(enemyPrefab, spawnTargets[dir].position, Quaternion.Euler(0, 0, 0));
                Debug.Log(spawnTargets[dir].name);
                enemyLimit[i] = getEnemy;
                yield break;
            }
        }
        // Reached only when every slot holds a live minion.
        StartCoroutine(spawnProjectile());
    }

    public virtual IEnumerator spawnProjectile()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<AudioSource>().PlayOneShot(stoneSound);
        GameObject getProjectile = Instantiate(projectile, spawnPos.position, Quaternion.Euler(0, 0, 0));
        // Pushed once toward the boss's left (-transform.right) with a force of 400.
        getProjectile.GetComponent<Rigidbody>().AddForce((-transform.right * 400.0f));
    }

    public virtual void beatBoss()
    {
        canControl = false;
        for (int i = 0; i < enemyLimit.Length; i++)
        {
            if (enemyLimit[i])
            {
                Destroy(enemyLimit[i]);
            }
        }
    }
}
