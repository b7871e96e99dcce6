/*
 * Two eye-boss behaviours: a laser that spins about its local Y axis and broadcasts gotHit to any
 * Player-tagged collider it touches, and an eyeball that turns in quarter steps between four
 * facings. Once startBoss runs, the eyeball sinks from height 5 to 1. Each step picks the next
 * dir, setNewPos stores the start and target yaw, and Update eases toward the target over 4.5
 * seconds before picking again. totalHealth must set the maximum before updateHealth compares
 * against half of it. At or below half, the eyeball only turns one way with the laser on, and at
 * zero it stops.
 */
using UnityEngine;

public class eyeLaser : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // 540 degrees per second, which is one and a half full turns each second regardless of
        // frame rate.
        var angle = (transform.localEulerAngles.y + ((540 * Time.deltaTime)));
        var euler = transform.localEulerAngles;
        euler.y = angle;
        transform.localEulerAngles = euler;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if ((other.tag == "Player"))
        {
            other.BroadcastMessage("gotHit");
        }
    }
}

public class eyeballBehaviour : MonoBehaviour
{
    public GameObject laser;

    /// <summary>
    /// Facing index 0 to 3, giving a yaw of 90 degrees times dir. Start uses it for the first
    /// facing, and each turn moves it one step with wraparound.
    /// </summary>
    public int dir;

    private float goTime;

    /// <summary>
    /// Starts true, so the first controlled frame picks a turn at once instead of easing first.
    /// </summary>
    private bool canMove = true;

    private bool canControl;

    private float oldPos;

    private float newPos;

    private int health;

    private int currentHealth;

    private bool alwaysSpinning;

    private bool goingDown;

    private float downTime;

    public virtual void Start()
    {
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
        // The eyeball starts at height 5, the top of the descent that Update runs after startBoss.
        var height = 5.0f;
        var position = transform.position;
        position.y = height;
        transform.position = position;
    }

    public virtual void Update()
    {
        float angle;
        float height;
        if (canControl)
        {
            if (canMove)
            {
                if (!alwaysSpinning)
                {
                    chooseRandomDir();
                }
                else
                {
                    keepSpinning();
                }
            }
            else
            {
                // Dividing by 4.5 makes goTime reach 1 after 4.5 seconds. LerpAngle takes the
                // shorter way round, so easing from 0 to 270 turns by -90 degrees.
                goTime = (goTime + (Time.deltaTime / 4.5f));
                angle = Mathf.LerpAngle(oldPos, newPos, goTime);
                var euler = transform.eulerAngles;
                euler.y = angle;
                transform.eulerAngles = euler;
                // Once goTime is past 1 the turn is complete, so the next turn is chosen in the
                // same frame.
                if (!(goTime <= 1.0f))
                {
                    canMove = true;
                    if (!alwaysSpinning)
                    {
                        chooseRandomDir();
                    }
                    else
                    {
                        keepSpinning();
                    }
                }
            }
            if (goingDown)
            {
                // Half of deltaTime, so the drop from 5 to 1 takes two seconds. Lerp clamps, so
                // the last frame lands exactly on 1.
                downTime = (downTime + (Time.deltaTime / 2));
                height = Mathf.Lerp(5.0f, 1.0f, downTime);
                var position = transform.position;
                position.y = height;
                transform.position = position;
                if (!(downTime < 1.0f))
                {
                    goingDown = false;
                }
            }
        }
    }

    public virtual void chooseRandomDir()
    {
        canMove = false;
        // With integers Random.Range excludes the upper bound, so turn is 0 or 1: one step left or
        // right with equal odds.
        var turn = Random.Range(0, 2);
        if ((turn == 0))
        {
            dir = (dir - 1);
        }
        if ((turn == 1))
        {
            dir = (dir + 1);
        }
        // Wraps the index so that 0 minus 1 gives 3 and 3 plus 1 gives 0.
        if ((dir < 0))
        {
            dir = (dir + 4);
        }
        if ((dir > 3))
        {
            dir = (dir - 4);
        }
        setNewPos();
        // Same 0-or-1 roll, so the laser is on for about half of the turns.
        var laserRoll = Random.Range(0, 2);
        if ((laserRoll == 0))
        {
            laser.SetActive(true);
        }
        else
        {
            laser.SetActive(false);
        }
    }

    public virtual void keepSpinning()
    {
        canMove = false;
        // Always one step down with the laser on, so in this phase the eyeball rotates the same
        // way turn after turn.
        dir = (dir - 1);
        if ((dir < 0))
        {
            dir = (dir + 4);
        }
        setNewPos();
        laser.SetActive(true);
    }

    public virtual void setNewPos()
    {
        oldPos = transform.eulerAngles.y;
        newPos = (90.0f * dir);
        goTime = 0;
    }

    public virtual void totalHealth(int amount)
    {
        health = amount;
        currentHealth = health;
    }

    public virtual void updateHealth(int amount)
    {
        // Zero or less turns the laser off and stops Update from acting; only startBoss sets
        // canControl again.
        if ((amount <= 0))
        {
            laser.SetActive(false);
            canControl = false;
        }
        currentHealth = amount;
        // With health 10, an amount of 5 is not greater than 5.0, so the spinning phase begins.
        // Float division keeps odd maxima exact, so 7 gives 3.5.
        if (!(currentHealth > (health / 2.0f)))
        {
            alwaysSpinning = true;
        }
    }

    public virtual void startBoss()
    {
        canControl = true;
        goingDown = true;
    }
}
