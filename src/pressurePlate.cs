/*
 * Spike trap set off by a Player-tagged collider on the plate. A plate sound plays; two seconds
 * later the spikes shoot up along local z and can hurt for one second, stay up one more second,
 * sink over a second, and the plate rearms. doActivation sequences the phases with flags that
 * Update turns into movement. stopSpikes hides the spikes and disables the trap.
 */
using UnityEngine;
using System.Collections;

public class pressurePlate : MonoBehaviour
{
    public Transform spikes;

    public Collider spikesCollider;

    public float startPos;

    public float endPos;

    public AudioClip spikeSound;

    public AudioClip plateSound;

    private float goTime;

    private bool spikesUp;

    private bool spikesDown;

    /// <summary>
    /// Held for the whole five-second cycle so that OnTriggerStay, which fires on every physics
    /// step, starts only one cycle.
    /// </summary>
    private bool activated;

    private bool canUse = true;

    public virtual void Start()
    {
        // Harmless until an activation enables it.
        spikesCollider.enabled = false;
    }

    public virtual void Update()
    {
        float upPos;
        float downPos;
        if (canUse)
        {
            if (spikesUp)
            {
                // Five times deltaTime, so the rise takes 0.2 s. Lerp clamps, so the spikes hold
                // at endPos after that.
                goTime = (goTime + (Time.deltaTime * 5));
                upPos = Mathf.Lerp(startPos, endPos, goTime);
                var position = spikes.localPosition;
                position.z = upPos;
                spikes.localPosition = position;
            }
            if (spikesDown)
            {
                // Plain deltaTime, so the spikes sink over the full second before the flags reset.
                goTime = (goTime + Time.deltaTime);
                downPos = Mathf.Lerp(endPos, startPos, goTime);
                var position = spikes.localPosition;
                position.z = downPos;
                spikes.localPosition = position;
            }
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (((other.tag == "Player") && !activated))
        {
            StartCoroutine(doActivation());
        }
    }

    public virtual IEnumerator doActivation()
    {
        if (canUse)
        {
            activated = true;
            GetComponent<AudioSource>().PlayOneShot(plateSound);
            yield return new WaitForSeconds(2.0f);
            spikesCollider.enabled = true;
            spikesUp = true;
            goTime = 0;
            GetComponent<AudioSource>().PlayOneShot(spikeSound);
            yield return new WaitForSeconds(1.0f);
            spikesCollider.enabled = false;
            yield return new WaitForSeconds(1.0f);
            spikesUp = false;
            spikesDown = true;
            goTime = 0;
            yield return new WaitForSeconds(1.0f);
            spikesDown = false;
            goTime = 0;
            activated = false;
        }
    }

    public virtual void stopSpikes()
    {
        Debug.Log("spikes should have stopped");
        var hiddenZ = -30;
        var position = spikes.position;
        // Moves the spikes on world z to -30, unlike Update's local z. canUse false freezes Update
        // and makes later activations do nothing.
        position.z = hiddenZ;
        spikes.position = position;
        spikesCollider.enabled = false;
        canUse = false;
    }
}
