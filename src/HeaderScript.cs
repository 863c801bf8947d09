/*
 * Animates one menu header. It holds a root transform, the animated objects and the localized text
 * meshes placed relative to header transforms. StartAnimation arms a 0.1-second delay, after which
 * Update rewinds and plays the named clip on every animated object. Update then keeps the
 * animating flag true until none of them is playing, and isPlaying reports that flag to callers.
 * Start is guarded so SetOffset can force initialization early. LocaObject is a separate read-only
 * tag/text pair.
 */
using UnityEngine;

public class HeaderScript : MonoBehaviour {

	private Transform m_Root;
	public Transform[] m_AnimationObject;		// Verschiebe-GUI AnimationsO.
    public Transform[] m_Header;
	public TextMesh[] m_Text;					// Menü-Texte
	public string[] m_strText;					// Menü-Texte Strings
    private int m_iArraySize;					// Größe des Arrays
    private Vector3[] m_Offset;					// Titelposition
	private bool m_bAnimating;					// Animationsstatus
	private bool m_bTextAnimation;
	private bool m_bTextAnimationDirection;		// Animationsrichtung
	private bool m_bInit;
	
	private bool m_bStartAnimation;				// Startung der Animation
	bool m_bTextIn = true;						// aktuell ein- bzw. ausgewählter text
	public bool m_bAnimateText = true;
	float m_fAnimationDelay = 0.1f;				// versetzt die Animation nach hinten (wird im postfade der Menüscripts gesetzt)
	
	string m_strAnimationName;					// Animationsname wird übergeben
	Vector3 m_TextOffset = new Vector3(0f, 0f, -0.2f);
	
	private void Start()
	{
		// Start can run twice, from Unity and from SetOffset, so the second call returns at once.
		if(m_bInit)
        {
			return;
		}
		
		// The first animated object serves as the root for scale and position calls.
		m_Root = m_AnimationObject[0].transform;
		
		m_iArraySize = m_AnimationObject.Length;
		// One offset a text, all zero until SetOffset stores one.
		m_Offset = new Vector3[m_Text.Length];

		// Animationsstatus	
		m_bAnimating = false;
		
		// Texts are indexed against m_strText, so that array needs at least as many entries as
		// m_Text. A localized string replaces the text only when it is non-empty.
		for(int i = 0; i < m_Text.Length; i++)
        {
			if(m_Text[i] != null)
            {
				string s = Helper.instance.GetLoca(m_strText[i]);
				if(s != string.Empty)
					m_Text[i].text = s;
			}
		}
		
		m_bInit = true;
	}
	
	private void Update()
	{
		// While the delay runs, Update returns early and skips the playing check.
		if(m_bStartAnimation)
        {
			m_fAnimationDelay -= Time.deltaTime;
			
			if(m_fAnimationDelay <= 0)
            {
                m_bStartAnimation = false;
				// Stop and Rewind before Play so a clip that is already running restarts from its
				// first frame.
				for(int i = 0; i < m_iArraySize; i++)
                {
                    Debug.Log("Start Animation of " + this.gameObject.name);
					m_AnimationObject[i].animation.Stop();
					m_AnimationObject[i].animation.Rewind(m_strAnimationName);
					m_AnimationObject[i].animation.Play(m_strAnimationName);
				}
				m_bAnimating = true;
			}
			return;
		}
		
		// Menütexttransition
		if(m_bAnimating)
        {
			// Stays animating while any one object still plays its animation.
			bool check = false;
			// Objektanimationen checken
			for(int i = 0; i < m_iArraySize; i++)
            {
				if(m_AnimationObject[i].animation.isPlaying)
                {
					check = true;
				}
			}
			// Animationsstatus zurück senden
			m_bAnimating = check;
			
			
		}
	}
	
	public void StartAnimation(string anim)
	{
		m_strAnimationName = anim;
		m_bStartAnimation = true;
		// Marking animating at once makes isPlaying true during the delay, before any clip has
		// started.
		m_bAnimating = true;
		m_fAnimationDelay = 0.1f;
	}


	public bool isPlaying()
	{
		return m_bAnimating;
	}


	public void SetText(int index, string text)
	{
		// The bounds check is against m_strText, while the error message reports the
		// animated-object count.
		if(index < m_strText.Length && index >= 0)
        {
			m_strText[index] = text;
			m_Text[index].text = text;
		}
        else
        {
            Debug.LogError("Index OOB with " + index + "  and Arraysize = " + m_iArraySize);
		}
	}
	
	public void SetOffset(int index, Vector3 offset)
	{
		if(m_bAnimateText == false)
        {
			return;
		}
		
		// Ensures m_Offset is allocated when offsets are set before Unity has called Start.
		if(m_bInit == false){
			Start();
		}
		
		if(index >= m_Offset.Length)
        {
			Debug.LogError("index " + index + " is larger then Array");
			return;
		}
		
		m_Offset[index] = offset;
	}
	
	public void SetOffset(int index, float x, float y, float z)
	{
		if(m_bAnimateText == false)
        {
			return;
		}
		
		SetOffset(index, new Vector3(x,y,z));
	}
	
	public void AnimateText(bool bInOut, bool  direction)
	{
		m_bAnimating = true;
		m_bTextAnimation = true;
		m_bTextAnimationDirection = direction;
		m_bTextIn = bInOut;
		
		if(m_Text.Length > 1)
        {
			// Hides the second text mesh, if there is one, then runs one Update tick right away.
			m_Text[1].renderer.enabled = false;
		}
		Update();
		
	}
	
	public void SetActive(bool flag)
	{
        Debug.Log("SetActive " + flag + " of " + this.gameObject.name);
        this.gameObject.SetActiveRecursively(flag);
	}
	
	public void SetTextColor(int index, Color c)
    {
        Debug.Log("Set Text Color");
        if (index >= 0 && index < m_Text.Length)
        {
            Debug.Log("valid index");
            m_Text[index].renderer.material.color = c;
        }
	}

	public void SetRootScale(Vector3 vector)
	{
		m_Root.localScale = vector;
	}
	
	public void SetRootPosition(Vector3 pos)
    {
        // The root is always rebound to the first animated object before its world position is
        // set.
        m_Root = null;

        if (!m_Root)
        {
            m_Root = m_AnimationObject[0].transform;
        }
		
		m_Root.position = pos;
	}
	
	public void DeactivateText(int index)
	{
		if(index<0 || index >=m_Text.Length)
        {
			return;
		}
		
		m_Text[index].gameObject.active = false;
		
	}
	
	public void SetPosition(Vector3 pos)
	{
		m_Root.localPosition = pos;
	}
	
	public void MoveTextAway()
	{
		// Titel Texte
		if(m_bAnimateText == false)
        {
			return;
		}
		
		
		for(int i=0; i<m_Text.Length; i++)
        {
			// Translate moves each text 50 units in x and y in its own local space, out of view.
			m_Text[i].transform.Translate(new Vector3(50f,50f,0));
		}
	}
	
	public void SetTextStartPosition()
    {
		if(m_bAnimateText == false)
        {
			return;
		}
		
		for(int i=0;i<m_strText.Length;i++)
        {
			if(i<m_Text.Length && m_Text[i] != null)
            {
				// Puts each text at its header's world position plus the offset stored by
				// SetOffset; m_Header needs an entry for each text index.
				m_Text[i].transform.position = m_Header[i].position + m_Offset[i];
			}
		}
	}
	
	
	public void SetTextScale(Vector3 newScale)
	{
		for(int i=0;i<m_strText.Length;i++)
        {
			if(i<m_Text.Length && m_Text[i] != null)
            {
				m_Text[i].transform.localScale = newScale;
			}
		}
	}
}

/// <summary>
/// Immutable pairing of a localization tag with its text, set once in the constructor.
/// </summary>
public class LocaObject
{
	private string m_strTag;
	private string m_strText;
	public LocaObject(string tag, string text)
	{
		m_strTag = tag;
		m_strText = text;
	}
	
	public string Text{
		get{
			return m_strText;
		}
	}
	public string Tag
	{
		get{
			return m_strTag;
		}
	}
}
