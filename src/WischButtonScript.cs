/*
 * Runs a five-slot scrolling selector on top of ButtonScript. Slots 0 to 4 show the entries from
 * two before to two after the current index, wrapping around the ident list, with slot 2 as the
 * current entry. StartAnimation with a clip name containing "up" or "down" moves the index at once
 * and plays the clip. Update fades the slot alphas while the clip runs; when it stops, Update
 * plays a stop clip, reloads texts and icons and restores the resting alphas. Icons are picked by
 * shifting mesh UVs, and hit tests use only the middle button.
 */
using UnityEngine;

public class WischButtonScript : ButtonScript 
{
	
	public Transform[] m_ButtonObjectArray;
	public Transform[] m_IconObjectArray;
	public Transform[] m_AdditionalIconArray;
	public Transform m_HighlightMesh;
	public TextMesh[] m_TextMeshArray;
	public TextMesh[] m_AdditionalTextMeshArray;
	
	public string[] m_strAdditionalIdentArray;
	public string[] m_strIdentArray;
	public string[] m_strTooltipIdentArray;
	
	int m_iButtonIndex;
	bool m_bAnimating;
	
	private string m_strLastAnimation;
	
	private Material[] m_MaterialArray;
	private Material[] m_MaterialIconArray;
	private Material[] m_AdditionalMaterialIconArray;
	
	public float m_fTextureOffsetMesh = 0.75f;
	private float m_fAnimationTimer;
	
	private Vector2[] m_AdditionalIconArrayUV;
	
	
	private Vector2[] m_ButtonMeshTexOrigUV;
	private Vector2[] m_ButtonMeshTexUV;

	// Use this for initialization
	public override void Start () 
	{
		
		// Start expects five entries in the button and icon arrays. The texture setters also call
		// it lazily while m_ButtonTexUV is still null.
		m_iButtonIndex = 0;
		ReloadText();
		
		m_MaterialArray = new Material[5];
		m_MaterialIconArray = new Material[5];
		
		// Additional icons are optional. While this array stays null, both transparency methods
		// skip them.
		if(m_AdditionalIconArray.Length == 5)
		{
		
			m_AdditionalMaterialIconArray = new Material[5];
			
		}
		
		for(int i=0; i<5; i++)
		{
			
			m_MaterialArray[i] = m_ButtonObjectArray[i].renderer.material;
			m_MaterialIconArray[i] = m_IconObjectArray[i].renderer.material;
			
			if(m_AdditionalIconArray.Length > 0)
			{
				m_AdditionalMaterialIconArray[i] = m_AdditionalIconArray[i].renderer.material;
			}
			
		}
		
		if(m_HighlightMesh != null)
		{
		
			m_HighlightMesh.renderer.enabled = false;
			
		}
		
		// m_ButtonTexUV is a scratch buffer reused for every slot's icon UVs. Its being non-null
		// marks that Start has run.
		m_ButtonTexUV = new Vector2[4];
		for(int l=0; l<4; l++)
		{
			
			m_ButtonTexUV[l] = new Vector2(0, 0);
			
		}
		
		
		m_ButtonMeshTexUV = new Vector2[4];
		for(int i=0; i<4; i++)
		{
			
			m_ButtonMeshTexUV[i] = new Vector2(0, 0);
			
		}
			
		if(m_IconObjectArray[0] != null)
		{
			MeshFilter filter1 = ((MeshFilter)m_IconObjectArray[0].GetComponent(typeof(MeshFilter)));
		
			if(filter1 != null)
			{
				
				// The first icon's UVs are the base for all five icon slots, so every icon mesh is
				// expected to share that layout.
				m_ButtonTexOrigUV = filter1.mesh.uv;
				
			}
		}
				
		if(m_ButtonObjectArray[0] != null)
		{
			MeshFilter filter2 = ((MeshFilter)m_ButtonObjectArray[0].GetComponent(typeof(MeshFilter)));
			
			if(filter2 != null)
			{
				
				m_ButtonMeshTexOrigUV = filter2.mesh.uv;
				
			}
		}
		
		if(m_AdditionalIconArray.Length > 0)
		{
			
			MeshFilter filter2 = ((MeshFilter)m_AdditionalIconArray[0].GetComponent(typeof(MeshFilter)));
			
			if(filter2 != null)
			{
				
				m_AdditionalIconArrayUV = filter2.mesh.uv;
				
			}
			
		}
		SetIcons();
		SetFinalTransparency();

		
	}
	
	public override void ReloadText()
	{
		
		if(m_TextMeshArray.Length == 5)
		{
			
			// With six idents and index 0, the slots show entries 4, 5, 0, 1 and 2.
			m_TextMeshArray[0].text = Helper.instance.GetLoca(m_strIdentArray[GetPrevIndex(GetPrevIndex(m_iButtonIndex))]);
			m_TextMeshArray[1].text = Helper.instance.GetLoca(m_strIdentArray[GetPrevIndex(m_iButtonIndex)]);
			m_TextMeshArray[2].text = Helper.instance.GetLoca(m_strIdentArray[m_iButtonIndex]);
			m_TextMeshArray[3].text = Helper.instance.GetLoca(m_strIdentArray[GetNextIndex(m_iButtonIndex)]);
			m_TextMeshArray[4].text = Helper.instance.GetLoca(m_strIdentArray[GetNextIndex(GetNextIndex(m_iButtonIndex))]);
			
		}

		if(m_AdditionalTextMeshArray.Length == 5)
		{
			
			m_AdditionalTextMeshArray[0].text = Helper.instance.GetLoca(m_strAdditionalIdentArray[GetPrevIndex(GetPrevIndex(m_iButtonIndex))]);
			m_AdditionalTextMeshArray[1].text = Helper.instance.GetLoca(m_strAdditionalIdentArray[GetPrevIndex(m_iButtonIndex)]);
			m_AdditionalTextMeshArray[2].text = Helper.instance.GetLoca(m_strAdditionalIdentArray[m_iButtonIndex]);
			m_AdditionalTextMeshArray[3].text = Helper.instance.GetLoca(m_strAdditionalIdentArray[GetNextIndex(m_iButtonIndex)]);
			m_AdditionalTextMeshArray[4].text = Helper.instance.GetLoca(m_strAdditionalIdentArray[GetNextIndex(GetNextIndex(m_iButtonIndex))]);	
			
		}
		
	}
	
	public override void Update()
	{
	
		if(!m_bActive)
		{
			
			return;
			
		}
		
		if(m_bAnimating)
		{
			// The fade timer advances only for scroll clips; other clips just wait to stop.
			if(m_strLastAnimation.IndexOf("up") >= 0 ||
				m_strLastAnimation.IndexOf("down") >= 0)
			{
		
				m_fAnimationTimer += Time.deltaTime;
		
				UpdateTransparency();
		}
			if(m_AnimationObject.animation.isPlaying==false)
			{
			
				
				
				
				m_bAnimating = false;
				
				// StartAnimation has already moved the index, so texts and icons catch up only
				// here, after the clip. The stop clip is started but not waited on, because
				// m_bAnimating is already false.
				if(m_strLastAnimation.IndexOf("up") >= 0 ||
					m_strLastAnimation.IndexOf("down") >= 0)
				{

				
				m_AnimationObject.animation.Play("stop" + Helper.instance.GetDirectionPostFix());	
				
			
					ReloadText();
					SetIcons();					
				
					SetFinalTransparency();
				}
			}
			
		}
		
				
		
	}
	
	void SetIcons()
	{
		
		SetSymbolTexture(0, GetPrevIndex(GetPrevIndex(m_iButtonIndex)));
		SetSymbolTexture(1, GetPrevIndex(m_iButtonIndex));
		SetSymbolTexture(2, m_iButtonIndex);
		SetSymbolTexture(3, GetNextIndex(m_iButtonIndex));
		SetSymbolTexture(4, GetNextIndex(GetNextIndex(m_iButtonIndex)));
		
	}
	
	void SetSymbolTexture(int slot, int index)
	{
	
	if(m_ButtonTexUV == null)
		{
			
			Start();
		}
		
		int u = index;
		int v = 0;
		
		// U shifts by one texture step per index, and V by 1 because v is 0. With a step of 0.25
		// and index 3, (0.75, 1) is added to each original corner.
		m_ButtonTexUV[0] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_ButtonTexOrigUV[0];
		m_ButtonTexUV[1] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_ButtonTexOrigUV[1];
		m_ButtonTexUV[2] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_ButtonTexOrigUV[2];
		m_ButtonTexUV[3] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_ButtonTexOrigUV[3];
				
		((MeshFilter)m_IconObjectArray[slot].GetComponent(typeof(MeshFilter))).mesh.uv = m_ButtonTexUV;
		
		// Additional icons get the same shift, applied to their own base UVs.
		if(m_AdditionalIconArray.Length > slot)
		{
			
			m_ButtonTexUV[0] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_AdditionalIconArrayUV[0];
			m_ButtonTexUV[1] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_AdditionalIconArrayUV[1];
			m_ButtonTexUV[2] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_AdditionalIconArrayUV[2];
			m_ButtonTexUV[3] = new Vector2(m_fTextureOffset * u, 1f - m_fTextureOffset * v) + m_AdditionalIconArrayUV[3];
					
			((MeshFilter)m_AdditionalIconArray[slot].GetComponent(typeof(MeshFilter))).mesh.uv = m_ButtonTexUV;			
			
		}
		
	}
	
	
	/// <summary>
	/// Shifts the U coordinates of the middle button mesh by index texture steps, reusing the
	/// shared scratch buffer.
	/// </summary>
	void SetMeshTexture(int index)
	{

		if(m_ButtonTexUV == null)
		{
			
			Start();
		}
		
		
		int u = index;
		
		m_ButtonTexUV[0] = new Vector2(m_fTextureOffset * u, 0) + m_ButtonTexOrigUV[0];
		m_ButtonTexUV[1] = new Vector2(m_fTextureOffset * u, 0) + m_ButtonTexOrigUV[1];
		m_ButtonTexUV[2] = new Vector2(m_fTextureOffset * u, 0) + m_ButtonTexOrigUV[2];
		m_ButtonTexUV[3] = new Vector2(m_fTextureOffset * u, 0) + m_ButtonTexOrigUV[3];
				
		((MeshFilter)m_ButtonObjectArray[2].GetComponent(typeof(MeshFilter))).mesh.uv = m_ButtonTexUV;
		
		
	}
	
	/// <summary>
	/// Resting alphas are 0 for slots 0 and 4, 0.3 for slots 1 and 3, and 1 for the middle. The
	/// button's whole colour, not only its alpha, is copied onto the icon materials.
	/// </summary>
	void SetFinalTransparency()
	{
		for(int i=0; i<5; i++)
		{
			
			float trans = 0;
			
			
			if(i==1 || i==3)
			{
				
				trans = 0.3f;
				
			}
			else if(i==2)
			{
				
				trans = 1.0f;
				
			}
			
			Color col = m_MaterialArray[i].color;
			
			col.a = trans;
			m_MaterialArray[i].color = col;
			m_MaterialIconArray[i].color = col;
			
			if(m_AdditionalMaterialIconArray != null)
			{
				
				m_AdditionalMaterialIconArray[i].color = col;
				
			}
			
			if(m_TextMeshArray.Length == 5)
			{
		
				Color col2 = m_TextMeshArray[i].renderer.material.color;
				col2.a = trans;
			
				m_TextMeshArray[i].renderer.material.color = col2;
				
				if(m_AdditionalTextMeshArray.Length == 5)
				{
					
					m_AdditionalTextMeshArray[i].renderer.material.color = col2;
					
				}
				
			}
		}
		
	}
	
	void UpdateTransparency()
	{
	
		// factor runs from 0 to 1 over 1/6 second. Halfway through an up scroll it is 0.5, giving
		// slot 4 0.15, slot 3 0.65, slot 2 0.65, slot 1 0.15 and slot 0 0. The next entry
		// brightens while the current one dims.
		float factor = m_fAnimationTimer/0.16666667f;
		
		if(factor > 1)
		{
			
			factor = 1;
			
		}
		
		for(int i=0; i<5; i++)
		{
			
			float trans = 0;
			
			
			if(m_strLastAnimation.IndexOf("up") >= 0)
			{
				if(i==4)
				{
					
					trans = 0.3f *factor;
					
				}
				else if(i==3)
				{
					
					trans = 0.3f + 0.7f * factor;
					
				}
				else if(i==2)
				{
					
					trans = 1.0f - 0.7f * factor;
					
				}
				else if(i==1)
				{
				
					trans = 0.3f - 0.3f * factor;
					
				}
			}
			else if(m_strLastAnimation.IndexOf("down") >= 0)
			{
				if(i==0)
				{
					
					trans = 0.3f*factor;
					
				}
				else if(i==1)
				{
					
					trans = 0.3f + 0.7f*factor;
					
				}
				else if(i==2)
				{
					
					trans = 1.0f - 0.7f * factor;
					
				}
				else if(i==3)
				{
					
					trans = 0.3f - 0.3f *factor;
					
				}

			}
			
			Color col = m_MaterialArray[i].color;
			
			col.a = trans;
			m_MaterialArray[i].color = col;
			m_MaterialIconArray[i].color = col;
			
			if(m_AdditionalMaterialIconArray != null)
			{
				
				m_AdditionalMaterialIconArray[i].color = col;
				
			}
			
			if(m_TextMeshArray.Length == 5)
			{
		
				Color col2 = m_TextMeshArray[i].renderer.material.color;
				col2.a = trans;
			
				m_TextMeshArray[i].renderer.material.color = col2;
				
				if(m_AdditionalTextMeshArray.Length == 5)
				{
					
					m_AdditionalTextMeshArray[i].renderer.material.color = col2;
					
				}
				
			}
		
		}
		
	}
	
	void SetTextPosition()
	{
		
		
	
	}
		public override bool CheckForClick(Vector3 pos)
		{
		
		
						// Input is ignored while the button is inactive or scrolling. The hit box
						// is centred on the middle button and measures m_fSizeX by m_fSizeY, with
						// screen positions scaled by 0.01.
						if(!m_bActive || m_bAnimating)
				{
					return false;
				}

		
						if(pos.x*0.01f >= m_ButtonObjectArray[2].position.x - (m_fSizeX*0.5f))
						{
								if(pos.x*0.01f <= m_ButtonObjectArray[2].position.x + (m_fSizeX*0.5f))
								{				
										if(pos.y*0.01f >= m_ButtonObjectArray[2].position.y - (m_fSizeY*0.5f))
										{
												if(pos.y*0.01f <= m_ButtonObjectArray[2].position.y + (m_fSizeY*0.5f))
												{
						
					
													// A click clears the hover state. SetButtonTex is
													// overridden below with an empty body, so the click
													// leaves the button texture as it is.
													if(m_bMouseOver)
													{
				
				
														m_bMouseOver = false;

														if(m_bHoverTexActive)
														{						
								
																SetButtonTex(1);
								
														}
						
												}
						
													return true;
				
												}
										}
								}
						}
		
						return false;
		}
	
		public override bool CheckForHover(Vector3 pos)
		{

				if(!m_bActive || m_bAnimating)
				{
					return false;
				}
		
				if(pos.x*0.01f >= m_ButtonObjectArray[2].position.x - (m_fSizeX*0.5f))
				{
						if(pos.x*0.01f <= m_ButtonObjectArray[2].position.x + (m_fSizeX*0.5f))
						{				
								if(pos.y*0.01f >= m_ButtonObjectArray[2].position.y - (m_fSizeY*0.5f))
								{
										if(pos.y*0.01f <= m_ButtonObjectArray[2].position.y + (m_fSizeY*0.5f))
										{
					
												if(!m_bMouseOver)
												{
				

														m_bMouseOver = true;
														
														if(m_bHoverTexActive)
														{						
								
																SetButtonTex2(0);
 
														}
						
						
												}
												
												// The tooltip is set again on every hover call
												// inside the box while the current entry has a
												// non-empty tooltip ident.
												if(m_strTooltipIdentArray[m_iButtonIndex] != null && m_strTooltipIdentArray[m_iButtonIndex] != string.Empty)
												{
													
													m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_strTooltipIdentArray[m_iButtonIndex]));
													
												}
					
												if(m_bMouseOver && m_strTooltipIdentArray[m_iButtonIndex] != null && m_strTooltipIdentArray[m_iButtonIndex] != string.Empty)
												{
											
													m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_strTooltipIdentArray[m_iButtonIndex]));
											
												}
					
												return true;
				
										}
								}
						}
				}
		
				// Leaving the box clears the hover state and the tooltip once per exit. When hover
				// textures are on, it also restores the unhighlighted column.
				if(m_bMouseOver)
				{
			
					m_bMouseOver = false;
			
					if(m_bHoverTexActive)
					{
				
						SetButtonTex2(1);
				
					}				
				
					m_GenericObjects.UnSetToolTip();
				}
		
				return false;
		}
	
	public override void SetButtonTex(int index)
	{
		
	}
	
	public void SetButtonTex2(int index)
	{
		
		// The argument is inverted: 0 becomes column 1 and anything else becomes column 0, and
		// m_bAlwaysHighlight forces column 1. Hovering thus shifts U by 0.75 with the default
		// offset, and leaving shifts it back.
		if(index == 0)
		{
			index = 1;
		}
		else
		{
			index = 0;
		}
		if(m_bAlwaysHighlight)
		{
			index = 1;
		}
		if(m_ButtonTexUV == null)
		{
			
			Start();
		}
		
		m_ButtonMeshTexUV[0] = new Vector2(index * m_fTextureOffsetMesh, 0) + m_ButtonMeshTexOrigUV[0];
		m_ButtonMeshTexUV[1] = new Vector2(index * m_fTextureOffsetMesh, 0) + m_ButtonMeshTexOrigUV[1];
		m_ButtonMeshTexUV[2] = new Vector2(index * m_fTextureOffsetMesh, 0) + m_ButtonMeshTexOrigUV[2];
		m_ButtonMeshTexUV[3] = new Vector2(index * m_fTextureOffsetMesh, 0) + m_ButtonMeshTexOrigUV[3];
				
		((MeshFilter)m_ButtonObjectArray[2].GetComponent(typeof(MeshFilter))).mesh.uv = m_ButtonMeshTexUV;
		
	}
	
	public override void SetSymbolTexture(int index)
	{
	
	}
	
	public override void StartAnimation(string str)
	{			
	
		if(!m_bActive)
		{
			
			return;
			
		}
		
	
		
		// Resets the middle button to its unhighlighted column before scrolling, unless
		// m_bAlwaysHighlight is set.
		SetButtonTex2(1);
	
	
		m_bAnimating = true;
		m_strLastAnimation = str;
		
		// GetIndex reports the new index immediately. A name containing both words counts as up. A
		// name with neither moves nothing, and Update then neither fades nor reloads.
		if(str.IndexOf("up") >= 0)
		{
		
			m_iButtonIndex = GetNextIndex(m_iButtonIndex);
			
			m_fAnimationTimer = 0;
			
		}
		else if(str.IndexOf("down") >= 0)
		{
		
			m_iButtonIndex = GetPrevIndex(m_iButtonIndex);
	
			m_fAnimationTimer = 0;			
			
		}

		m_AnimationObject.animation.Rewind(str);
		m_AnimationObject.animation.Play(str);

		
	}
	
	public override bool IsAnimating() 
	{
		
			// An inactive button never reports that it is animating, even when its flag is set.
			if(!m_bActive)
			{
				
				return false;
				
			}
		
			return m_bAnimating;
		
	}
	
	public override void MoveTextAway()
	{
		
	
	}
	
	/// <summary>
	/// Wraps within the length of m_strIdentArray. The additional and tooltip ident arrays are
	/// indexed the same way, so they need at least as many entries. With an empty list this returns
	/// -1.
	/// </summary>
	int GetPrevIndex(int index)
	{
		
		index--;
		if(index < 0)
		{
		
			index = m_strIdentArray.Length - 1;
			
		}
		return index;
	}
	
	int GetNextIndex(int index)
	{

		index++;
		if(index >= m_strIdentArray.Length)
		{
			
			index = 0;
		
		}
		return index;		
		
	}
	
	public int GetIndex()
	{
		
		return m_iButtonIndex;
		
	}
	
	public void SetIndex(int index)
	{
	
		// An unchanged or out-of-range index is ignored. A change refreshes texts and icons at
		// once, without any animation or alpha change.
		if(index == m_iButtonIndex)
		{
				
			return;
			
		}
		
		if(index >= 0 && index < m_strIdentArray.Length)
		{
			
			m_iButtonIndex = index;
			
			ReloadText();
			SetIcons();
			
			
		}
		
	}
	
}
