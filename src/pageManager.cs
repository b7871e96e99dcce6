/*
 * Slides a strip of pages sideways. nextPage and previousPage move a target offset by 1000 units,
 * restart the easing timer, play a blip, and refresh the arrows and the page label. Update then
 * eases the strip toward that target each frame.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class pageManager : MonoBehaviour {
	
	public Image leftArrow;
	public Image rightArrow;
	public Text pageIndex;
	public RectTransform pageCanvas;
	public AudioClip blipSound;
	
	private int page = 1;
	private int totalPages = 2;
	
	private float goTime;
	private float currentPos;
	
	public virtual void  Start ()
	{
		updateArrows();
	}
	
	public virtual void  Update ()
	{
		// goTime reaches 1 after half a second, so the Lerp from the current x eases in and then
		// sits on the target. For example, going from page 1 to 2 moves the target from 0 to
		// -1000.
		goTime += Time.deltaTime * 2;
		float newPos = Mathf.Lerp(pageCanvas.localPosition.x, currentPos, goTime);
		Vector3 canvasPos = pageCanvas.localPosition;
		canvasPos.x = newPos;
		pageCanvas.localPosition = canvasPos;
	}
	
	public virtual void  nextPage ()
	{
		if (page < totalPages) {
			page++;
			currentPos -= 1000;
			goTime = 0;
			doBlipSound();
			updateArrows();
			updateIndex();
		}
	}
	
	public virtual void  previousPage ()
	{
		if (page > 1) {
			page--;
			currentPos += 1000;
			goTime = 0;
			doBlipSound();
			updateArrows();
			updateIndex();
		}
	}
	
	public virtual void  updateArrows ()
	{
		if (page == 1) leftArrow.enabled = false; else leftArrow.enabled = true;
		if (page == totalPages) rightArrow.enabled = false; else rightArrow.enabled = true;
	}
	
	public virtual void  updateIndex ()
	{
		pageIndex.text = "Page " + page + "/" + totalPages;
	}
	
	public virtual void  doBlipSound ()
	{
		GetComponent<AudioSource>().PlayOneShot(blipSound);
	}
}
