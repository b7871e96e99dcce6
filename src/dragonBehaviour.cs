/*
 * Dragon boss that, once startBoss enables control, alternates between quarter-turn yaw steps and
 * attacks on the object named Player. Every controlled frame, three raycasts from its centre
 * (backward, forward and toward its left) record where the player was last seen as one of
 * lastLeft, lastRight or lastForward. chooseTurn then turns toward that side, or checks for an
 * attack when facing. Turns ease over four seconds in Update, and an idle boss attacks when one
 * ends. doAttack picks flames at range 3 or more and a bite closer in. During a bite, attacking
 * pauses turning; during flames, flameThrowing makes turns random and immediate.
 */
using UnityEngine;
using System.Collections;

public class dragonBehaviour : MonoBehaviour
{
    public int dir;

    public Animator bossAnimator;

    public GameObject biteCollider;

    public GameObject[] flameThrowers;

    public AudioClip attackSound;

    public AudioClip startFlameSound;

    public AudioClip hurtSound;

    public GameObject flameSound;

    private float goTime;

    /// <summary>
    /// False at start, so Update first runs the easing branch. startBoss makes that first ease a
    /// zero-length turn, which ends in doAttack after four seconds.
    /// </summary>
    private bool canMove;

    private bool canControl;

    private float oldPos;

    private float newPos;

    private bool attacking;

    private bool firstTime = true;

    private bool flameThrowing;

    private GameObject target;

    private bool lastLeft;

    private bool lastRight;

    private bool lastForward = true;

    public virtual void Start()
    {
        // Looked up by name once; doAttack measures the distance to it.
        target = GameObject.Find("Player");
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
        if (canControl)
        {
            RaycastHit backHit;
            if (!canMove)
            {
                if (!attacking)
                {
                    // A quarter of deltaTime makes each turn last four seconds.
                    goTime = (goTime + (Time.deltaTime / 4.0f));
                    float angle = Mathf.LerpAngle(oldPos, newPos, goTime);
                    var euler = transform.eulerAngles;
                    euler.y = angle;
                    transform.eulerAngles = euler;
                    if (!(goTime <= 1.0f))
                    {
                        canMove = true;
                        // After a turn, an idle boss attacks. During flames, chooseTurn starts
                        // another random turn instead.
                        if (!attacking && !flameThrowing)
                        {
                            doAttack();
                        }
                        else if (!attacking)
                        {
                            chooseTurn();
                        }
                    }
                }
            }
            else if (!attacking)
            {
                // While canMove is true and no bite runs, chooseTurn is called every frame until a
                // turn coroutine clears canMove.
                chooseTurn();
            }
            backHit = new RaycastHit();
            // The three checks run in this order, so if more than one sees the player in a frame,
            // the last match wins. Behind leads to a left turn, in front to a right turn, and on
            // its left (-transform.right) to checkAttack.
            if (Physics.Raycast((transform.position - new Vector3(0.0f, 0.0f, 0.0f)), -transform.forward, out backHit) && (backHit.transform.tag == "Player"))
            {
                lastLeft = true;
                lastRight = false;
                lastForward = false;
            }
            RaycastHit frontHit;
            frontHit = new RaycastHit();
            if (Physics.Raycast((transform.position - new Vector3(0.0f, 0.0f, 0.0f)), transform.forward, out frontHit) && (frontHit.transform.tag == "Player"))
            {
                lastLeft = false;
                lastRight = true;
                lastForward = false;
            }
            RaycastHit sideHit;
            sideHit = new RaycastHit();
            if (Physics.Raycast((transform.position - new Vector3(0.0f, 0.0f, 0.0f)), -transform.right, out sideHit) && (sideHit.transform.tag == "Player"))
            {
                Debug.Log("got last forward");
                lastLeft = false;
                lastRight = false;
                lastForward = true;
            }
        }
    }

    public virtual IEnumerator turnRight()
    {
        // The one-second pause applies only outside a flame attack, so turns during flames start
        // at once.
        if (!flameThrowing)
        {
            yield return new WaitForSeconds(1.0f);
        }
        // Checked after the wait because a bite may have begun in the meantime.
        if (!attacking)
        {
            canMove = false;
            // 3 plus 1 wraps to 0.
            dir = (dir + 1);
            if ((dir > 3))
            {
                dir = (dir - 4);
            }
            setNewPos();
        }
    }

    public virtual IEnumerator turnLeft()
    {
        if (!flameThrowing)
        {
            yield return new WaitForSeconds(1.0f);
        }
        if (!attacking)
        {
            canMove = false;
            dir = (dir - 1);
            if ((dir < 0))
            {
                dir = (dir + 4);
            }
            setNewPos();
        }
    }

    public virtual void chooseTurn()
    {
        // During flames the turn is a coin flip between right and left, and the last-seen flags
        // are ignored.
        if (flameThrowing)
        {
            var turn = Random.Range(0, 2);
            if ((turn == 0))
            {
                StartCoroutine(turnRight());
            }
            else
            {
                StartCoroutine(turnLeft());
            }
        }
        else if (!attacking)
        {
            if (lastLeft)
            {
                StartCoroutine(turnLeft());
            }
            else if (lastRight)
            {
                StartCoroutine(turnRight());
            }
            else if (lastForward)
            {
                // If all three flags are false, the boss does nothing this frame.
                checkAttack();
            }
        }
    }

    public virtual void checkAttack()
    {
        RaycastHit hit;
        hit = new RaycastHit();
        // Cast from one unit below centre along -transform.right. Hitting something other than the
        // player sends control back to chooseTurn, and hitting nothing does nothing.
        if (Physics.Raycast((transform.position - new Vector3(0.0f, 1.0f, 0.0f)), -transform.right, out hit))
        {
            if (hit.transform.tag == "Player")
            {
                Debug.Log("found player");
                doAttack();
            }
            else
            {
                chooseTurn();
            }
        }
    }

    public virtual void doAttack()
    {
        var distance = Vector3.Distance(transform.position, target.transform.position);
        // At exactly 3 units the flame attack is chosen; at 2.5 the bite is.
        if (distance >= 3.0f)
        {
            StartCoroutine(flameAttack());
        }
        else
        {
            StartCoroutine(biteAttack());
        }
    }

    public virtual IEnumerator flameAttack()
    {
        flameThrowing = true;
        // attacking stays false, so Update keeps turning the boss while it breathes fire.
        attacking = false;
        GetComponent<AudioSource>().PlayOneShot(startFlameSound);
        yield return new WaitForSeconds(0.5f);
        // Sends 6.5 to the flame sound object without requiring a receiver; the sound starts half
        // a second before the flames.
        flameSound.SendMessage("doFlameSound", 6.5f, SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(0.5f);
        // If control is lost during the first second, the flames never start and flameThrowing
        // stays set.
        if (canControl)
        {
            var i = 0;
            for (; i < flameThrowers.Length; i++)
            {
                flameThrowers[i].SetActive(true);
            }
            bossAnimator.SetBool("biteAttack", false);
            bossAnimator.SetBool("flameAttack", true);
            yield return new WaitForSeconds(6.0f);
            bossAnimator.SetBool("flameAttack", false);
            i = 0;
            for (; i < flameThrowers.Length; i++)
            {
                flameThrowers[i].SetActive(false);
            }
            // Two seconds after the flames stop, flameThrowing clears and turning goes back to the
            // player-tracking rules.
            yield return new WaitForSeconds(2.0f);
            flameThrowing = false;
        }
    }

    public virtual IEnumerator biteAttack()
    {
        // A bite requested during flames does nothing.
        if (!flameThrowing)
        {
            attacking = true;
            yield return new WaitForSeconds(1.0f);
            if (canControl)
            {
                bossAnimator.SetBool("flameAttack", false);
                bossAnimator.SetBool("biteAttack", true);
                GetComponent<AudioSource>().PlayOneShot(attackSound);
                yield return new WaitForSeconds(0.5f);
                // The damaging collider is live for only 0.25 s, starting half a second after the
                // bite animation begins.
                biteCollider.SetActive(true);
                bossAnimator.SetBool("biteAttack", false);
                yield return new WaitForSeconds(0.25f);
                biteCollider.SetActive(false);
                yield return new WaitForSeconds(0.25f);
                attacking = false;
                canMove = false;
                // Setting goTime to 1 makes the next Update push it past 1 with the angle held at
                // newPos. The boss then skips easing and calls doAttack again, which re-checks the
                // distance.
                goTime = 1.0f;
            }
        }
    }

    public virtual void setNewPos()
    {
        oldPos = transform.eulerAngles.y;
        // Absolute yaw from dir, so dir 2 gives 180. oldPos is the current yaw, not the previous
        // target.
        newPos = (90.0f * dir);
        goTime = 0;
    }

    public virtual void startBoss()
    {
        // The first turn's lerp starts and ends at the facing the boss has now, which dir set in Start.
        oldPos = newPos = transform.eulerAngles.y;
        canControl = true;
    }

    public virtual void beatBoss()
    {
        // Stops Update; coroutines already running check canControl at their next step.
        canControl = false;
    }

    public virtual void updateHealth(int amount)
    {
        // The hurt sound plays only for amounts above zero.
        if ((amount > 0))
        {
            GetComponent<AudioSource>().PlayOneShot(hurtSound);
        }
    }
}
