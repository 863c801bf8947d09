/*
 * Runs a clickable 3D UI button. A screen position is scaled by 0.01 and tested against an
 * m_fSizeX by m_fSizeY rectangle centred on the pivot or the button object. Crossing the
 * rectangle's edge swaps the button mesh's UVs between the normal cell and a shifted hover cell,
 * and shows or clears a localized tooltip through m_GenericObjects. Start caches the mesh's
 * original UVs, which every later UV change adds to, and m_bInit guards it so the texture methods
 * can call it early. m_bActive gates hit tests, Update and animations.
 */
using UnityEngine;


public class ButtonScript : MonoBehaviour
{


public string m_ToolTipIdent = "1";
	/// <summary>
	/// Full width of the hit rectangle in world units; CheckForClick and CheckForHover use half of
	/// it on each side of the centre.
	/// </summary>
	public float m_fSizeX;
	public float m_fSizeY;
	public Color TextColor = Color.white;
	
	public GenericObjectsScript m_GenericObjects;
	public string m_strIdent;
	public string m_ButtonText;
	public Transform m_Root;
	public Transform m_AnimationObject;
	public Transform m_ButtonObject;
	public Transform m_IconObject;
	public Transform m_PivotPoint;
	public TextMesh m_TextMesh;
	protected bool m_bMouseOver;
	/// <summary>
	/// Untouched UVs read in Start; stays null when the button has no MeshFilter, and then
	/// SetButtonTex does nothing.
	/// </summary>
	protected Vector2[] m_ButtonTexOrigUV;
	protected Vector2[] m_ButtonTexUV;
	protected bool m_bAlwaysHighlight;
	protected bool m_bActive = true;
	
	/// <summary>
	/// Horizontal UV distance between the normal and hover cells, and also the cell size used by
	/// SetSymbolTexture.
	/// </summary>
	public float m_fTextureOffset = 0.25f;
	
	public bool m_bApplyTextOffset = true;
	protected Vector3 m_TextOffset;
	
	
	public bool m_bHoverTexActive = true;
	public bool m_bPlayClickSound = true;
	protected bool m_bInit;
	
	private Vector2 tmp;
	private Vector2[] m_tmpUV;



	// Use this for initialization
	virtual public void Start () 
	{
		Debug.Log("button script " + gameObject.name + " start");
		// Repeat calls, for example from SetButtonTex before Unity runs Start, return here so the
		// cached UVs are not read again.
		if (m_bInit) return;
		
		m_ButtonTexUV = new Vector2[4];
		for (int i=0;i<4;i++)
			m_ButtonTexUV[i] = new Vector2(0,0);
		

		
		m_TextOffset = new Vector3(0.2f, 0.0f, -0.1f);
		
		if (m_ButtonObject)
		{
			MeshFilter fi = (MeshFilter)m_ButtonObject.GetComponent(typeof(MeshFilter));
			if (fi!=null)
			{
				m_ButtonTexOrigUV = fi.mesh.uv;
			}
		}
		
		if (m_TextMesh != null)
		{
			m_TextMesh.text = Helper.instance.GetLoca(m_ButtonText);
			m_TextMesh.renderer.material.color = TextColor;
		}
	
		m_bInit = true;
	}
	
	// Update is called once per frame
	virtual public void Update () 
	{
		if (m_bActive == false) return;
	}
	
	virtual public bool CheckForClick(Vector3 pos)
	{
		if (m_bActive == false) return false;
		Vector3 dest = m_ButtonObject.position;
		
		if (m_PivotPoint != null)
		{
			dest = m_PivotPoint.position;
		}
		
		// Example: pos.x 250 scales to 2.5; with dest.x 2 and m_fSizeX 1 the accepted range is 1.5
		// to 2.5 inclusive, so this counts as a hit.
		if (pos.x*0.01f >= dest.x-m_fSizeX*0.5f && 
		   pos.x*0.01f <= dest.x+m_fSizeX*0.5f &&
		   pos.y*0.01f >= dest.y-m_fSizeY*0.5f && 
		   pos.y*0.01f <= dest.y+m_fSizeY*0.5f )
		{
			// The texture swaps only on the transition into the rectangle, not on every call.
			if (m_bMouseOver == false)
			{
				m_bMouseOver = true;
				if (m_bHoverTexActive) SetButtonTex(0);
			}
			
			m_GenericObjects.UnSetToolTip();
			return true;
		}
		else
		{
			if (m_bMouseOver)
			{
				m_bMouseOver=false;
				if (m_bHoverTexActive) SetButtonTex(1);
			}
		}
		
		return false;
	}
	
	virtual public bool CheckForHover(Vector3 pos)
	{
		if (m_bActive == false) return false;
		Vector3 dest = m_ButtonObject.position;
		
		if (m_PivotPoint != null)
		{
			dest = m_PivotPoint.position;
		}
		
		if (pos.x*0.01f >= dest.x-m_fSizeX*0.5f && 
		   pos.x*0.01f <= dest.x+m_fSizeX*0.5f &&
		   pos.y*0.01f >= dest.y-m_fSizeY*0.5f && 
		   pos.y*0.01f <= dest.y+m_fSizeY*0.5f )
		{
			if (m_bMouseOver == false)
			{
				m_bMouseOver = true;
				if (m_bHoverTexActive) SetButtonTex(0);
				if ((m_ToolTipIdent != null) && (m_ToolTipIdent != ""))
				{
					m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_ToolTipIdent));
				}
			}
			
			// Runs on every call while inside, so the tooltip is refreshed each time, including
			// after SetPressed(true) has made the transition branch above skip.
			if ((m_bMouseOver)&&(m_ToolTipIdent != null) && (m_ToolTipIdent != ""))
					m_GenericObjects.SetToolTip(Helper.instance.GetLoca(m_ToolTipIdent));
			
			return true;
		}
		else
		{
			if (m_bMouseOver)
			{
				m_bMouseOver=false;
				if (m_bHoverTexActive) SetButtonTex(1);
				m_GenericObjects.UnSetToolTip();
			}
		}
		
		return false;
	}
	
	
	
	
	/// <summary>
	/// Shifts the cached original UVs permanently, so later state swaps use the new base, then
	/// redraws the normal state.
	/// </summary>
	public void AdjustButtonTexOrig(float x)
	{
		for (int i=0;i<4;i++)
		{
			tmp = m_ButtonTexOrigUV[i];
			tmp.x += x;
			m_ButtonTexOrigUV[i] = tmp;
		}
		
		SetButtonTex(1);
	}
	
	public void AdjustIconTexOrig(float x)
	{
		// Edits the icon mesh's current UVs rather than a cached base, so repeated calls add up.
		m_tmpUV = ((MeshFilter)m_IconObject.GetComponent(typeof(MeshFilter))).mesh.uv;
		
		for (int i=0;i<4;i++)
		{
			tmp = m_tmpUV[i];
			tmp.x += x;
			m_tmpUV[i] = tmp;
		}
		
		((MeshFilter)m_IconObject.GetComponent(typeof(MeshFilter))).mesh.uv = m_tmpUV;
	}
	
	
	virtual public void SetButtonTex(int index)
	{
		
		if (!m_bApplyTextOffset) return;
		
		if (m_ButtonTexOrigUV == null) return;
		
		// Inverts the argument: 0 (hover) becomes shift 1, and 1 (normal) becomes shift 0, which
		// gives the original UVs. With m_fTextureOffset 0.25, hover adds 0.25 to every u.
		if (index == 0)
			index = 1;
		else
			index = 0;
		
		if (m_bAlwaysHighlight) 
			index = 1;
		
		if (m_ButtonTexUV == null)
			Start();
		
		m_ButtonTexUV[0] = new Vector2(index*m_fTextureOffset, 0) + m_ButtonTexOrigUV[0];
		m_ButtonTexUV[1] = new Vector2(index*m_fTextureOffset, 0) + m_ButtonTexOrigUV[1];
		m_ButtonTexUV[2] = new Vector2(index*m_fTextureOffset, 0) + m_ButtonTexOrigUV[2];
		m_ButtonTexUV[3] = new Vector2(index*m_fTextureOffset, 0) + m_ButtonTexOrigUV[3];
		
		((MeshFilter)m_ButtonObject.GetComponent(typeof(MeshFilter))).mesh.uv = m_ButtonTexUV;
	}
	
	virtual public void SetSymbolTexture(int index)
	{
		if (m_ButtonTexUV == null)
			Start();
		
		// Cells form a six-column grid: index 8 gives column 2, row 1, so with offset 0.25 each UV
		// gains (0.5, 0.75).
		int col = index % 6;
		int row = index / 6;
		
		Debug.Log("SetSymbolTex for " + gameObject.name);

		m_ButtonTexUV[0] = new Vector2(m_fTextureOffset*col, 1-(m_fTextureOffset*row)) + m_ButtonTexOrigUV[0];
		m_ButtonTexUV[1] = new Vector2(m_fTextureOffset*col, 1-(m_fTextureOffset*row)) + m_ButtonTexOrigUV[1];
		m_ButtonTexUV[2] = new Vector2(m_fTextureOffset*col, 1-(m_fTextureOffset*row)) + m_ButtonTexOrigUV[2];
		m_ButtonTexUV[3] = new Vector2(m_fTextureOffset*col, 1-(m_fTextureOffset*row)) + m_ButtonTexOrigUV[3];
		
		((MeshFilter)m_ButtonObject.GetComponent(typeof(MeshFilter))).mesh.uv = m_ButtonTexUV;
	}
	
	virtual public void StartAnimation(string str)
	{
		if (m_bActive == false) return;
		// Stopping all clips and rewinding the named one makes it restart from its first frame
		// even if it is already playing.
		m_AnimationObject.animation.Stop();
		m_AnimationObject.animation.Rewind(str);
		
		m_AnimationObject.animation.Play(str);
	}
	
	virtual public bool IsAnimating()
	{
		return m_AnimationObject.animation.isPlaying;
	}
	
	
	virtual public void MoveTextAway()
	{
		
	}
	
	public void MoveAway()
	{
		m_ButtonObject.position = new Vector3(100,100,100);
		m_IconObject.position = new Vector3(100,100,100);
	}
	
	/// <summary>
	/// m_bActive alone blocks hit tests and animations; the root's GameObjects are toggled as well.
	/// </summary>
	public void SetActive(bool flag)
	{
		m_bActive = flag;
		m_Root.gameObject.SetActiveRecursively(flag);
	}
	
	public bool IsActive()
	{
		return m_bActive;
	}
	
	public void SetTexture(Texture2D tex)
	{
		m_ButtonObject.renderer.material.mainTexture = tex;
	}
	
	public void SetAlwaysHighlight(bool flag)
	{
		m_bAlwaysHighlight = flag;
		SetButtonTex(1);
	}
	
	public void SetPressed(bool flag)
	{
		// Changes only the hover state, not the texture, so the next crossing into or out of the
		// rectangle decides whether a swap happens.
		m_bMouseOver = flag;
	}
	
	public void SetText(string text)
	{
		m_TextMesh.text = text;
		// Stores the raw text as the ident, so ReloadText later passes it through GetLoca.
		m_ButtonText = text;
	}
	
	virtual public void ReloadText()
	{
		if (m_TextMesh != null)
			m_TextMesh.text = Helper.instance.GetLoca(m_ButtonText);
	}
	
	public void SetTexOffset(float offset)
	{
		m_fTextureOffset = offset;
	}
	
	public void SetTextOffset(Vector3 offset)
	{
		m_TextOffset = offset;
	}
	
	public void SetPosition(Vector3 pos)
	{
		m_Root.localPosition = pos;
	}
}
