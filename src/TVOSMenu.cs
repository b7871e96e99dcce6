/*
 * Drives a three-column main menu and two two-choice sub-menus from the A/D keys, touch swipes and
 * the Play, Touchpad or Space select inputs. Update turns horizontal movement into doLeft or
 * doRight, which keep column in range and refresh the highlight. On a select press it sends
 * menuManager a message chosen by the current mode and column. The setMenu, setDepth and
 * setContinue coroutines each leave exactly one mode flag true and reset column.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable()]
public class TVOSMenu : MonoBehaviour 
{
	public Image shopSelection;
	public Image playSelection;
	public Image optionsSelection;
	public Text stage1Text;
	public Text stageDepthText;
	public Text newGameText;
	public Text continueText;
	
	public GameObject menuManager;
	public AudioClip beepSound;
	
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	
	/// <summary>
	/// One-based column, kept within 1 to 3 by doLeft and doRight. In the depth and continue modes
	/// column 3 matches no message, so a select press there sends nothing.
	/// </summary>
	private int column = 2;
	
	/// <summary>
	/// True from a touch's Began phase until its Ended phase, so endTouchPos only follows a finger
	/// that started a swipe.
	/// </summary>
	private bool usingPad = false;
	private bool usingMenu = true;
	private bool usingDepth = false;
	private bool usingContinue = false;
	
	public void Start()
	{
		Object.Destroy(gameObject);
		
		updateSelection();
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.A))
			doLeft();
		if (Input.GetKeyDown(KeyCode.D))
			doRight();
		
		// Every active touch writes the same start and end fields, so with several fingers down
		// the last one processed wins.
		if(Input.touchCount > 0)
		{
			//loop
			foreach(Touch touch in Input.touches)
			{
				//if the finger begins the touch, tell the touch
				if(touch.phase == TouchPhase.Began)
				{
					usingPad = true;
					startTouchPos = touch.position;
					startTouch();
				}
				
				if(usingPad)
					endTouchPos = touch.position;
				
				//if the finger has stopped touching, reset the movement
				if(touch.phase == TouchPhase.Ended)
				{
					usingPad = false;
					endTouch();				
				}
			}
		}
		
		if(Input.GetButtonDown("Play") || Input.GetButtonDown("Touchpad") || Input.GetKeyDown(KeyCode.Space))
		{
			if(usingMenu)
			{
				if(column == 1)
					menuManager.SendMessage("loadShop", SendMessageOptions.DontRequireReceiver);

				if(column == 2)
					menuManager.SendMessage("doAnimation", SendMessageOptions.DontRequireReceiver);
				
				if(column == 3)
					menuManager.SendMessage("loadOptions", SendMessageOptions.DontRequireReceiver);
			}
			
			if(usingDepth)
			{
				// Column 1 sends setDepth with 0 and column 2 sends it with 1. DontRequireReceiver
				// means a menuManager without that method raises no error.
				if(column == 1)
                    menuManager.SendMessage("setDepth", 0, SendMessageOptions.DontRequireReceiver);
								
				if(column == 2)
                    menuManager.SendMessage("setDepth", 1, SendMessageOptions.DontRequireReceiver);
			}
			
			if(usingContinue)
			{
				if(column == 1)
                    menuManager.SendMessage("newGameSelected", SendMessageOptions.DontRequireReceiver);
								
				if(column == 2)
                    menuManager.SendMessage("loadGameSelected", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void startTouch() {}
	
	public virtual void endTouch()
	{
		// Check differences
		var distX = startTouchPos.x - endTouchPos.x;
		// Touch positions are screen pixels with the origin at the bottom-left. A positive distX
		// therefore means the finger moved left, and a positive distY means it moved down.
		var distY = startTouchPos.y - endTouchPos.y;
		
		float distXPos;
		float distYPos;
		var distance = Vector2.Distance(startTouchPos, endTouchPos);
		
		if(distX >= 0)
			distXPos = distX;
		else
			distXPos = distX * -1;

		if(distY >= 0)
			distYPos = distY;
		else
			distYPos = distY * -1;
			
		// Moves of 25 pixels or less are ignored; otherwise the longer axis decides. For example,
		// start (100,100) and end (60,110) give distX 40, distY -10 and a distance of about 41, so
		// doLeft runs.
		if(distance > 25)
		{
			if(distX > 0 && distXPos > distYPos)
				doLeft();
			
			if(distX < 0 && distXPos > distYPos)
				doRight();
			
			if(distY > 0 && distY > distXPos)
				doDown();
			
			if(distY < 0 && distYPos > distXPos)
				doUp();
		}
	}

	public virtual void doLeft()
	{
		// The beep plays only when the column actually changes, but the highlight is refreshed
		// either way.
		if(column > 1)
		{
			column--;
			
			doSound();
		}
		
		updateSelection();
	}
	
	public virtual void doRight()
	{
		if(column < 3)
		{
			column++;
			
			doSound();
		}
		
		updateSelection();
	}
	
	public virtual void doUp()
	{
	}
	
	public virtual void doDown()
	{
	}
	
	public virtual IEnumerator setMenu()
	{
		// Select presses during this 0.1 second wait are still handled in the old mode.
		yield return new WaitForSeconds(0.1f);
		
		column = 2;
		
		usingMenu = true;
		usingDepth = false;
		usingContinue = false;
		
		updateSelection();
	}
	
	public virtual IEnumerator setDepth()
	{
		yield return new WaitForSeconds(0.1f);
		
		column = 1;
		
		usingMenu = false;
		usingDepth = true;
		usingContinue = false;
		
		updateSelection();

	}
	
	public virtual IEnumerator setContinue()
	{
		yield return new WaitForSeconds(0.1f);
		
		column = 1;
		
		usingMenu = false;
		usingDepth = false;
		usingContinue = true;
		
		updateSelection();

	}
		
	public virtual void doSound()
	{
		GetComponent<AudioSource>().PlayOneShot(beepSound);
	}
	
	/// <summary>
	/// Highlights appear only in main-menu mode; in depth or continue mode all three are hidden.
	/// </summary>
	public virtual void updateSelection()
	{
		if(usingMenu)
		{
			if(column == 1)
				shopSelection.enabled = true;
			else
				shopSelection.enabled = false;

			if(column == 2)
				playSelection.enabled = true;
			else
				playSelection.enabled = false;
				
			if(column == 3)
				optionsSelection.enabled = true;
			else
				optionsSelection.enabled = false;
		}
		else
		{
			shopSelection.enabled = false;
			playSelection.enabled = false;
			optionsSelection.enabled = false;
		}
	}
}
