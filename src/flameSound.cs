/*
 * Fades a flame audio source in to maxVolume over one second, holds it for the given time, then
 * fades it out over one second and stops it. doFlameSound sets the phase flags, and Update applies
 * the volume ramp.
 */
using UnityEngine;
using System.Collections;

public class flameSound : MonoBehaviour
{
    public float maxVolume = 1.0f;

    private bool fadeIn;

    private bool fadeOut;

    private float goTime;

    private AudioSource audioSrc;

    public virtual void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        // Silent until the first fade-in.
        audioSrc.volume = 0.0f;
    }

    public virtual void Update()
    {
        float fadeInVolume;
        float fadeOutVolume;
        if (fadeIn)
        {
            goTime = (goTime + Time.deltaTime);
            // Lerp clamps, so the volume holds at maxVolume once goTime passes 1.
            fadeInVolume = Mathf.Lerp(0.0f, maxVolume, goTime);
            audioSrc.volume = fadeInVolume;
            if (!(goTime < 1.0f))
            {
                fadeIn = false;
            }
        }
        if (fadeOut)
        {
            goTime = (goTime + Time.deltaTime);
            fadeOutVolume = Mathf.Lerp(maxVolume, 0.0f, goTime);
            audioSrc.volume = fadeOutVolume;
            if (!(goTime < 1.0f))
            {
                fadeOut = false;
            }
        }
    }

    public virtual IEnumerator doFlameSound(float amount)
    {
        audioSrc.Play();
        fadeIn = true;
        goTime = 0;
        // Both fades share goTime, which each phase resets to 0. With 6.5 the source plays for 7.5
        // seconds before Stop.
        yield return new WaitForSeconds(amount);
        fadeOut = true;
        goTime = 0;
        yield return new WaitForSeconds(1.0f);
        audioSrc.Stop();
    }
}
