/*
 * Title-screen controller for the intro. It uses a saved first-play flag to pick which of two
 * intro objects to show, slides the menu elements off screen, and starts the scene objects.
 * startIntroScene runs the full intro, enables skipping after 3 seconds, and hands control to the
 * menu after 21.5 seconds. startFastScene starts only secondHb and the door, then loops footsteps.
 * Both set moveTitle, which Update uses to animate the title and buttons, and a skip tap is
 * forwarded to the menu as doSkip.
 */
using UnityEngine;
using System.Collections;

public class introManager : MonoBehaviour {
	
	public GameObject firstHb;
	public GameObject secondHb;

	public GameObject door;

	public GameObject[] activateObjs;

	public RectTransform title;
	public RectTransform play;
	public RectTransform newRun;
    public RectTransform continueButton;
	public RectTransform selectStage;
	public RectTransform exitButton;

	public GameObject menu;
	public GameObject zzz;

	public AudioSource audioSource;
	public AudioClip upSound;

    public GameObject skip;

    public bool debug;

    bool moveTitle;
	float goTime;

    bool canSkip;

    public virtual void Start () {
        int getSkipFirst = PlayerPrefs.GetInt("firstTimePlaying");

        // Any positive firstTimePlaying value shows secondHb instead of firstHb.
        if (getSkipFirst > 0)
        {
            firstHb.SetActive(false);
            secondHb.SetActive(true);
        }
        else
        {
            firstHb.SetActive(true);
            secondHb.SetActive(false);
        }

    }
	
	public virtual void Update () {
        if (moveTitle)
        {
            goTime += Time.deltaTime;

            // Each element eases toward a point 2000 units away: the title and continue button
            // move right, play and new run move left, stage select moves down and exit moves up.
            // goTime reaches 1 after one second.
            float getPos = Mathf.Lerp(title.localPosition.x, 2000, goTime);
            Vector3 titlePos = title.localPosition;
            titlePos.x = getPos;
            title.localPosition = titlePos;

            float getPlayPos = Mathf.Lerp(play.localPosition.x, -2000, goTime);
            Vector3 playPos = play.localPosition;
            playPos.x = getPlayPos;
            play.localPosition = playPos;

            float getNewPos = Mathf.Lerp(newRun.localPosition.x, -2000, goTime);
            Vector3 newRunPos = newRun.localPosition;
            newRunPos.x = getNewPos;
            newRun.localPosition = newRunPos;

            float getNewContinue = Mathf.Lerp(continueButton.localPosition.x, 2000, goTime);
            Vector3 continuePos = continueButton.localPosition;
            continuePos.x = getNewContinue;
            continueButton.localPosition = continuePos;

            float getStagePos = Mathf.Lerp(selectStage.localPosition.y, -2000, goTime);
            Vector3 stagePos = selectStage.localPosition;
            stagePos.y = getStagePos;
            selectStage.localPosition = stagePos;

            float getExitPos = Mathf.Lerp(exitButton.localPosition.y, 2000, goTime);
            Vector3 exitPos = exitButton.localPosition;
            exitPos.y = getExitPos;
            exitButton.localPosition = exitPos;
        }

        // Clearing canSkip means a release sends doSkip only once.
        if(canSkip && Input.GetMouseButtonUp(0))
        {
            menu.SendMessage("doSkip",SendMessageOptions.DontRequireReceiver);
            canSkip = false;
        }
    }

	public virtual IEnumerator startIntroScene () {
		moveTitle = true;

        StartCoroutine(setupSkip());
        audioSource.PlayOneShot(upSound);

        for (int i = 0; i < activateObjs.Length; i++)
        {
            // Each object and its children receive startScene; objects without a receiver are
            // ignored.
            activateObjs[i].BroadcastMessage("startScene", SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForSeconds(21.5f);
		menu.SendMessage("doAnimation",SendMessageOptions.DontRequireReceiver);
	}

    public virtual IEnumerator setupSkip()
    {
        yield return new WaitForSeconds(3f);
        skip.SetActive(true);
        canSkip = true;
    }

	public virtual IEnumerator startFastScene () {
		moveTitle = true;
		zzz.SetActive(false);

        audioSource.PlayOneShot(upSound);

        // Unlike the full intro, this path starts no setupSkip and does not use the activateObjs
        // list.
        secondHb.BroadcastMessage("startScene",SendMessageOptions.DontRequireReceiver);
        door.BroadcastMessage("startScene",SendMessageOptions.DontRequireReceiver);

        yield return new WaitForSeconds(1.5f);
        StartCoroutine(playFootSteps());
	}

	public virtual IEnumerator playFootSteps () {
		bool doSteps = true;

		// doSteps is never cleared, so the footstep source replays every 0.25 seconds until the
		// coroutine is stopped or this object is deactivated or destroyed.
		while(doSteps)
		{
			GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.25f);
		}
	}
}
