/*
 * Plays one clip on the assigned audio source, after the configured delay, once startScene runs.
 */
using UnityEngine;
using System.Collections;

public class introSound : MonoBehaviour {
	public AudioClip sound;
	public float delay;

	public AudioSource source;

    public virtual IEnumerator startScene()
    {
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(sound);
    }
}
