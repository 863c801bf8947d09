/*
 * Drives one card object. Initialize sizes it, shows only the symbol plane that matches its
 * texture index and hides the back plane. An animation is started by name and flagged. Update
 * waits out an optional delay, then plays the clip, and clears the flag once the clip stops; a
 * card marked found is then deactivated. CheckForClick and CheckForHover share a square hit test
 * around m_Root, and hovering tints the visible symbol plane's emission.
 */
using UnityEngine;

public class PhotoModeCard : MonoBehaviour 
{

	public Transform m_Root;
	public Transform m_AnimationObject;
	
	private int m_TexIndex;
	private bool m_bAnimating;
	private bool m_bSelected;
	private bool m_bFound;

	private int m_iSelectedCounter;
	
	float m_fCardSize;
	Vector3 m_CardSize;
	
	private bool m_bMouseOver;
	private bool m_bTexInit;
	
	private Vector2[] m_ButtonTexOrigUV;
	private Vector2[] m_ButtonTexUV;
	
	private float m_fFadeInDelayTimer = 0;
	
	private string m_strAnimationStr;
	
	// 32 symbols.. one plane for each
	public GameObject[] m_SymbolPlaneArray;
	
	// plane that is opposit to the two symbol planes
	private GameObject backPlane;
	
	/// <summary>
	/// Initialize must run before the hit tests, which depend on the m_fCardSize value set here.
	/// </summary>
	public void Initialize(int texIndex)
	{
		
		m_bAnimating = false;
		
		m_bSelected = false;
		m_bFound = false;
		m_iSelectedCounter = 0; 
		
		// Half the side of the square hit area, in world units. Screen positions are scaled by
		// 0.01 before the comparison, so a card at x = 2 accepts pos.x from 144 to 256.
		m_fCardSize = 0.56f; 
		m_CardSize = new Vector3(0.5825f, 0.5825f, 0.5825f);
		
	
		SetScale(m_CardSize);

		m_TexIndex = texIndex;		
				
			
		SetSymbolTexture(m_TexIndex);
		
		backPlane = m_AnimationObject.Find("game_card_back").gameObject;
		backPlane.renderer.enabled = false;
		
	}
	
	public void Update()
	{
		if(m_bAnimating)
		{
	
			// While the delay runs, the early return skips the end check, so a clip that has not
			// started yet is never treated as finished.
			if(m_fFadeInDelayTimer > 0)
			{
				
				m_fFadeInDelayTimer -= Time.deltaTime;
				
				if(m_fFadeInDelayTimer <= 0)
				{
				
					m_AnimationObject.animation.Play(m_strAnimationStr);
					
				}
				return;
				
			}
			
			if(m_AnimationObject != null) 
			{			
				if(m_AnimationObject.animation.isPlaying==false) 
				{
					
					if(m_strAnimationStr != "out" && m_strAnimationStr != "outFinal" && m_strAnimationStr != "correct")
					{
					
					}
					
					m_bAnimating = false;
					
					
					if(m_bFound)
					{
					
						SetActive(false);
						
					}
				} 
			}
		}
	}
	
	public bool IsAnimating()
	{
		
		return m_bAnimating;
	}
	
	public int GetTexIndex()
	{
		
		return m_TexIndex;
		
	}
		
	
	public bool CheckForClick(Vector3 pos)
	{

		if(pos.x*0.01f >= m_Root.position.x - m_fCardSize)
		{
			if(pos.x*0.01f <= m_Root.position.x + m_fCardSize)
			{				
				if(pos.y*0.01f >= m_Root.position.y - m_fCardSize)
				{
					if(pos.y*0.01f <= m_Root.position.y + m_fCardSize)
					{
					
						return true;
				
					}
				}
			}
		}
		return false;
	}
	
	public bool CheckForHover(Vector3 pos)
	{
		
		
		if(pos.x*0.01f >= m_Root.position.x - m_fCardSize)
		{
			if(pos.x*0.01f <= m_Root.position.x + m_fCardSize)
			{				
				if(pos.y*0.01f >= m_Root.position.y - m_fCardSize)
				{
					if(pos.y*0.01f <= m_Root.position.y + m_fCardSize)
					{
					
						// The tint changes only on entering or leaving: 0.7 grey while hovered and
						// 0.5 afterwards. Calling this every frame therefore does not rewrite the
						// material each time.
						if(!m_bMouseOver)
						{
							

							m_bMouseOver = true;
							
							ColorFrontTexture(new Color(0.7f, 0.7f, 0.7f));
							
			
						}
						return true;
				
					}
				}
			}
		}
		
		if(m_bMouseOver)
		{
						
					
			m_bMouseOver = false;
			
			ColorFrontTexture(new Color(0.5f, 0.5f, 0.5f));

			
		}
		
		return false;
	}	
	
	public void SetActive(bool flag)
	{
	
		m_Root.gameObject.SetActiveRecursively(flag);

		if(flag)
		{
			// Activating the root recursively turns every symbol plane on, so this loop switches
			// off all planes except the one at m_TexIndex.
			for(int i=0; i<m_SymbolPlaneArray.Length; i++)
			{
				m_SymbolPlaneArray[i].SetActiveRecursively(i==m_TexIndex);
			}
		}

	}

	public void ColorFrontTexture(Color color)
	{
		m_SymbolPlaneArray[GetTexIndex()].renderer.material.SetColor("_Emission", color);
	}

	public void StartAnimation(string str)
	{
		
		// A delay set earlier through SetAnimationDelay is kept. Otherwise a tiny delay makes
		// Update start the clip on the next frame.
		if(m_fFadeInDelayTimer <= 0)
		{
			m_fFadeInDelayTimer = 0.001f;
		}
		
		m_strAnimationStr = str;
	
		m_bAnimating = true;
		m_AnimationObject.animation.Rewind(str);
			
	}
	
	public void StartAnimationInstant(string str)
	{
		
		// A negative timer skips the delay branch in Update, which then goes straight to waiting
		// for the clip to stop.
		m_fFadeInDelayTimer = -1;

		
		m_strAnimationStr = str;
		
		m_bAnimating = true;
		m_AnimationObject.animation.Rewind(str);
		m_AnimationObject.animation.Play(str);
	
	}
	
	public void SetAnimationDelay(float delay)
	{
		
		m_fFadeInDelayTimer = delay;
		
	}
	
	/// <summary>
	/// The loop is fixed at 32, so m_SymbolPlaneArray needs at least 32 entries. An index outside 0
	/// to 31 leaves every plane off.
	/// </summary>
	void SetSymbolTexture(int index)
	{
		// disable all other planes		
		for(int i=0; i<32; i++)
		{
			m_SymbolPlaneArray[i].SetActiveRecursively( i==index );
		}
	}
	
	public void SetTexture(Texture2D tex)
	{
		m_SymbolPlaneArray[0].renderer.sharedMaterial.mainTexture = tex;
	
		Debug.Log("set Texture "+tex.name+ " to "+gameObject.name);
	}
	
	public void SetScale(Vector3 scale)
	{
		
		m_Root.localScale = scale;
		
	}
	
	/// <summary>
	/// Reads the animation object's scale, while SetScale writes the scale of m_Root.
	/// </summary>
	public Vector3 GetScale()
	{
		return m_AnimationObject.localScale;
	}
	
}
