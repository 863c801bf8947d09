using UnityEngine;
using System;

/* Standard class for menus (like the MainMenu).
 * 
 * This class offers some port of basic functionality, such as switching menus.
 * Like in the MainMenu buttons can be clicked or pressed (by dragging the mouse).
 * The original aspectratio, wherein the menu was constructed, is 4:3 with a basic resolution of 1024x768.
 * If the screenratio is different, on one side more of the level is viewable.
 * Therefore the ButtonsScripts dont have to adjust their offset.
 * 
 * The MenuClass is still virtual. All special implementations in a menu should therefore be overridden.
 * To overrite the functionality of a button click, the function ButtonClicked has to be overridden. */

public class MenuScript : MonoBehaviour
{
	protected const float m_fBaseAspect = 1.3333334f;

	public ButtonScript[] m_ButtonScriptArray;				//all Buttons which belong to this menu
	public HeaderScript[] m_AdditionalAnimationArray;		//all standard animations belonging to this menu
	
	//use flags to block menu wile any actions are done
	protected bool m_bAnimating;
	protected bool m_bFadeIn;
	protected bool m_bFadeOut;
	protected bool m_bPressed;
	protected bool m_bInit = false;
	protected bool m_bBlockInput;
	
	public Transform m_Root;
	protected Vector3 m_vOldMousePos;													//use that to track mouse movement
	protected Vector3 m_PressedLocation;
	
	protected int m_iNextScene;															//ued when clicking a button, which wants to lead you to another scene with another LoadedLevel
	
	protected bool m_bFadeDirectionRight = true;										//true = FadeRirection is Right, otherwise false
	protected int m_iButtonIndex = -1;													//Index of the current pressed animation
	
	protected int m_iCurrentScreenWidth;												//for fullscreen - switching, so that we know we need to reinit the aspect correction
	protected int m_iCurrentScreenHeight;
	
	//for the support of playing game fullscreen or maximized with different viewports
	protected float m_fXAspectChange;
	protected Vector2 m_ScreenResolutionModifier;
	
	
	protected int m_WischButtonPressedIndex = -1;

	public virtual void Start()
	{
		InitAspectCorrection();
		m_Root=transform;
	}
	
	public virtual void Init()
	{
	}

	public virtual void Update()
	{
		
		// Resizing or switching fullscreen changes Screen size. The aspect correction is rebuilt
		// whenever either dimension differs from the last one seen.
		if( (m_iCurrentScreenWidth != Screen.width) || (m_iCurrentScreenHeight != Screen.height) )
		{
			m_iCurrentScreenWidth = Screen.width;
			m_iCurrentScreenHeight = Screen.height;
			InitAspectCorrection();
		}
		
		// A pressed button is waiting for its animation to finish. ButtonClicked is only reported
		// once that animation stops, and the rest of Update is skipped until then.
		if(m_iButtonIndex >= 0)
		{
			if(!m_ButtonScriptArray[m_iButtonIndex].IsAnimating())
			{
				m_ButtonScriptArray[m_iButtonIndex].SetPressed(false);
				this.ButtonClicked(m_ButtonScriptArray[m_iButtonIndex].m_strIdent);
				m_iButtonIndex = -1;
			}
			return;
		}
		else
		{
			// Hover is only checked when the mouse has moved. Swipe buttons and running animations
			// are excluded from the check.
			if(Input.mousePosition != m_vOldMousePos)
			{
				var vMousPos = CorrectMouseInput(Input.mousePosition);
				for(int i = 0; i < m_ButtonScriptArray.Length; i++)
				{
					if (!(m_ButtonScriptArray[i] is WischButtonScript) && !m_bAnimating 
						&& m_ButtonScriptArray[i].CheckForHover(vMousPos))
					{
					}
						
				}
			}
			m_vOldMousePos = Input.mousePosition;
		}
		
		if(m_bAnimating)
		{
			
			//check if button animations are complete
			for(int i = 0; i < m_ButtonScriptArray.Length; i++)
			{
				// skip deactivated buttons
				if (!m_ButtonScriptArray[i].IsActive() ) continue;
				// Any active button still animating ends this frame's check early. Textures are
				// reset and input unblocked only after every active button has finished.
				if(m_ButtonScriptArray[i].IsAnimating()) return;
				m_ButtonScriptArray[i].SetButtonTex(1);
														
			}
			m_bBlockInput = false;
			//check additional animations
			for(int i = 0; i < m_AdditionalAnimationArray.Length; i++)
			{
				if(m_AdditionalAnimationArray[i] != null)
				{
					// Null entries are skipped here but not in FadeIn or StartFadeOut.
					if(m_AdditionalAnimationArray[i].isPlaying()) return;
				}
			}
			
			//else end animation loop
			m_bAnimating = false;
		}
		
		if(m_bFadeIn)
		{
			FadeIn();
		}
		else
		{
			// The fade-out only completes once every animation it started is done. The root is
			// then moved to x 50 before FadeOutDone runs.
			if(m_bFadeOut && !m_bAnimating)
			{
				m_bFadeOut = false;
				m_Root.position = new Vector3(50, 0, 0);
				FadeOutDone();
			}
		}
	}
	
	public void SetNextScene(int scene)
	{
		m_iNextScene =scene;
	}
	
	
	
	public virtual void FadeIn()
	{
		// FadeIn waits until no animation is running. m_bFadeIn stays set, so Update retries this
		// on each frame.
		if(!m_bAnimating)
		{
			m_bAnimating = true;
			m_bFadeIn = false;
			m_Root.position = new Vector3(0, 0, 0);
			
			for(int i = 0;i < m_ButtonScriptArray.Length;i++)
			{
				if(m_ButtonScriptArray[i].IsActive())
		  			m_ButtonScriptArray[i].StartAnimation("in" + Helper.instance.GetDirectionPostFix());
			}
			
			for(int i = 0;i < m_AdditionalAnimationArray.Length;i++)
			{
				m_AdditionalAnimationArray[i].StartAnimation("in" + Helper.instance.GetDirectionPostFix());
			}
		}
		
	}
	
		
	
	
	
	public virtual void OnGUI()
	{
		Vector3 vMousPos = CorrectMouseInput(Input.mousePosition);
		
		Event e = Event.current;
		// The mouse position is corrected before the input-block check, so it is computed even
		// when input is ignored.
		if(m_bBlockInput) return;
		switch (e.type) {
		case EventType.MouseUp:
			
			if(m_bPressed)
			{
				for(int i=0; i< m_ButtonScriptArray.Length; i++)
				{
					if(!m_ButtonScriptArray[i].m_Root.gameObject.active)
						continue;
					if(m_ButtonScriptArray[i].CheckForClick(vMousPos))
					{
						if(m_ButtonScriptArray[i] is WischButtonScript)
						{
							m_ButtonScriptArray[i].StartAnimation("up" + Helper.instance.GetDirectionPostFix());
							// This reports the button stored at press time; a press that began on
							// another button reports button i.
							this.ButtonClicked(m_ButtonScriptArray[m_WischButtonPressedIndex >= 0 ? m_WischButtonPressedIndex : i].m_strIdent);
						}
						else
						{
							m_ButtonScriptArray[i].StartAnimation("pressed" + Helper.instance.GetDirectionPostFix());
						}
						
						// Storing the index makes Update wait for the press animation before
						// calling ButtonClicked.
						m_iButtonIndex = i;
						Debug.Log("try to play sound");
						
						if (m_ButtonScriptArray[i].m_bPlayClickSound) 
						{
							Helper.instance.PlaySound((int)MainLoop.eSound.CLICK);
						}
						
						m_bBlockInput = true;
						m_bAnimating = true;
						
					}
				}
				m_bPressed = false;
				// The press state is cleared on every release, whether or not a button was hit.
				m_WischButtonPressedIndex = -1;
			}
            break;
            case EventType.MouseDown: 
			{
				
				for(int i=0; i< m_ButtonScriptArray.Length; i++)
				{
					// Pressing sets m_bPressed for any button hit. Only swipe buttons record where
					// the press started.
					if(m_ButtonScriptArray[i].CheckForClick(vMousPos))
					{
						m_bPressed = true;
						if(m_ButtonScriptArray[i] is WischButtonScript)
						{
							m_PressedLocation = vMousPos;
							m_WischButtonPressedIndex = i;
						}
					}
				}
			}
            break;
            case EventType.MouseMove:
            case EventType.MouseDrag:
			{
			
				for(int i=0; i< m_ButtonScriptArray.Length; i++)
				{
					m_ButtonScriptArray[i].CheckForClick(vMousPos);
				}
				
				if(m_bPressed && m_WischButtonPressedIndex >= 0 
					&& m_ButtonScriptArray[m_WischButtonPressedIndex] is WischButtonScript)
				{
					// Moving more than 10 layout units up or down from the press point counts as a
					// swipe. It fires ButtonClicked at once and ends the press, so the later
					// release does nothing.
					if(vMousPos.y - m_PressedLocation.y > 10)
					{
						m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation("up" + Helper.instance.GetDirectionPostFix());
						this.ButtonClicked(m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent);
						m_WischButtonPressedIndex = -1;
						m_bPressed = false;
					}
					else if(vMousPos.y - m_PressedLocation.y < -10)
					{
						m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation("down" + Helper.instance.GetDirectionPostFix());
						this.ButtonClicked(m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent);
						m_WischButtonPressedIndex = -1;
						m_bPressed = false;
					}
				}
			}
		break;
		
		}
		
	}
	
	public bool IsAnimating()
	{
		return m_bAnimating;
	}
	
	public virtual void StartFadeIn()
	{
		// Default fade direction is false, meaning not to the right.
		StartFadeIn(false);
	}
	
	public virtual void StartFadeIn(bool FadeDirection)
	{
		m_bFadeDirectionRight = FadeDirection;
		// The root is activated before the button textures are reset. The fade then starts on the
		// next Update.
		SetActive(true);
		for(int i=0;i<m_ButtonScriptArray.Length;i++)
		{
			
			m_ButtonScriptArray[i].SetButtonTex(1);
			m_ButtonScriptArray[i].MoveTextAway();
		}
		
		m_bFadeIn = true;
	}
	
	public virtual void StartFadeOut()
	{
		m_bFadeOut = true;
		// Setting animating makes Update wait for all out-animations before calling FadeOutDone.
		m_bAnimating = true;
		
		for(int i=0;i<m_ButtonScriptArray.Length;i++)
		{
			m_ButtonScriptArray[i].StartAnimation("out" + Helper.instance.GetDirectionPostFix());
		}
		
		for(int i=0;i < m_AdditionalAnimationArray.Length;i++)
		{
			m_AdditionalAnimationArray[i].StartAnimation("out" + Helper.instance.GetDirectionPostFix());
		}
	}
	
	public virtual void FadeOutDone()
	{
	}
	
	public virtual void ButtonClicked(string strIdent)
	{
		//nothing happens per default
	}
	
	
	/* Called in Start().
	 * 
	 * This function determines how the ScreenSpace has to be adjusted for non-4:3 resolutions.
	 * If, for example, a screen is 16:9 there is more area viewable on the left and the right side.
	 * Therefore the CorrectMouseInput function adjusts the input of the mouse.
	 * */
	public virtual void InitAspectCorrection()
	{
		float width = Screen.width;
		float height = Screen.height;
		
		float fNewWidth = height * m_fBaseAspect;
		float fWidthDifference = width - fNewWidth;
		
		
		// Sizes map the 4:3 area to the 1024x768 layout. At 1920x1080 the 4:3 width is 1440, so x
		// scales by 1024/1440 and y by 768/1080.
		m_ScreenResolutionModifier = new Vector2(1024 / fNewWidth, 768 / height);
		// Half the extra width lies on each side of the 4:3 area. At 1920x1080 this is 240, so a
		// mouse x of 240 maps to layout x 0.
		m_fXAspectChange = fWidthDifference / 2.0f;
	
		Debug.Log(m_fBaseAspect);
	}
	/* 
	 * returns the real mouse position, considering that aspect ratio does not match 4:3 
	 */
	public virtual Vector3 CorrectMouseInput(Vector3 vDefaultInput)
	{
		 // The offset is subtracted before scaling. On screens narrower than 4:3 the offset is
		 // negative and x is pushed right. z is passed through unchanged.
		 return new Vector3((vDefaultInput.x-m_fXAspectChange)*m_ScreenResolutionModifier.x, vDefaultInput.y*m_ScreenResolutionModifier.y, vDefaultInput.z);
	}

	public virtual void SetActive(bool flag)
	{
		//init, if not done so far
		if( m_Root == null )
			Start();
		
		m_Root.gameObject.SetActiveRecursively(flag);
		if (flag) {
			for (int i = 0; i < m_ButtonScriptArray.Length; i++) {
				// Texts are reloaded only when the menu is shown.
				m_ButtonScriptArray[i].ReloadText();
			}
		}
	}
}
