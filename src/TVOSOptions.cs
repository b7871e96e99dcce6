/*
 * Moves a highlight through six rows of an options screen with the W/S keys or vertical swipes.
 * When Play, Touchpad or Space is pressed, it sends the current row to optionsManager as a
 * tvosSelect message. Rows inside textUI colour their text with selectColor, and row 6 colours
 * backButton.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable()]
public class TVOSOptions : MonoBehaviour 
{
	public Text[] textUI;
	public Image backButton;
	public Color selectColor = Color.red;
	
	public GameObject optionsManager;
	public AudioClip beepSound;

	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	
	/// <summary>
	/// One-based row, kept within 1 to 6 by doUp and doDown; row n highlights textUI[n-1].
	/// </summary>
	private int row = 1;
	
	private bool usingPad = false;
	
	public void Start()
	{
		Object.Destroy(gameObject);
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.W))
			doUp();
		if (Input.GetKeyDown(KeyCode.S))
			doDown();
		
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
			optionsManager.SendMessage("tvosSelect", row, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void startTouch() {}
	
	public virtual void endTouch()
	{
		// Check differences
		var distX = startTouchPos.x - endTouchPos.x;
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
			
		// Uses the same swipe rule as the menu: the longer axis decides once the move exceeds 25
		// pixels. For example, start (200,300) and end (205,240) give distX -5 and distY 60, so
		// doDown moves one row down.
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
	}
	
	public virtual void doRight()
	{
	}
	
	public virtual void doUp()
	{
		if(row > 1)
		{
			row--;
			
			doSound();
		}
		
		updateSelection();
	}
	
	public virtual void doDown()
	{
		if(row < 6)
		{
			row++;
			
			doSound();
		}
		
		updateSelection();
	}
	
	public virtual void doSound()
	{
		GetComponent<AudioSource>().PlayOneShot(beepSound);
	}
	
	public virtual void updateSelection()
	{	
		// Everything is reset to white first. If textUI has six or more entries, row 6 colours
		// textUI[5] as well as backButton.
		backButton.color = Color.white;
		
		for(var i=0; i < textUI.Length; i++)
			if(i+1 == row)
				textUI[i].color = selectColor;
			else
				textUI[i].color = Color.white;
		
		if(row == 6)
			backButton.color = selectColor;
	}
}
