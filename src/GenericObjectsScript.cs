/*
 * Runs the menu's shared scene objects: two background planes, the title and arrow graphics,
 * tooltip text, sounds and the screen mode. Update polls for fullscreen changes each frame, steps
 * the loading-icon timer and advances the background texture fade. FixedUpdate copies the tooltip
 * string into its text mesh and waits for the active MenuScript to stop animating before fading
 * the menu graphics in. SetActiveScript decides which graphics render. SetStartTexture and
 * SetBackgroundTextures pick texture sets. Init and AdjustQualitySettings choose resolution and
 * quality and keep them in PlayerPrefs across runs.
 */
using UnityEngine;
using System;

public class GenericObjectsScript : MonoBehaviour
{
	/// <summary>
	/// Step size, in seconds, of the loading-icon timer; StartLoadingIcon also uses it as the
	/// timer's starting value.
	/// </summary>
	private float m_fRotationSpeed = 0.1f;
	/// <summary>
	/// Keeps FadeIn from replaying the title's "in" animation while the title is already shown;
	/// FadeOut clears it.
	/// </summary>
	bool m_bTitleVisible;
	public Camera m_Cam;
    public Transform m_Triangle;				// Pfeil-Grafik :-D
    public Transform m_Title;					// Titel Rectangle
	public Transform m_LoadingIcon;				// Lade-Triskele
	public Transform m_Background;				// erste Hintergrundscheibe
	public Transform m_Background2;				// zweite Hintergrundscheibe
	public Transform m_Icon;					// Suche, Einstellungen, et. Icons
    public Transform m_ToolBar;					// TollTip Balken
	public TextMesh m_ToolTipMesh;
  	public string[] m_CardToolTips;				// Tips für Triskele
	public Texture2D[] m_EditionTexture;
	public AudioClip[] m_SoundEffects;			// Sound
	public AudioClip m_SoundLoop;
	public AudioSource m_AudioSource;			// 1. Audioquelle      
	public AudioSource m_AudioSource2;			// 2. Audioquelle
    public PhotoMode photoModeScript;
	Texture2D customTex;
	
	private bool m_bLoadingActive;
	private float m_fRotationTimer;
	public MenuScript m_ActiveScript;
	private bool m_bFading;
    private bool m_bFadingIn;
    private bool m_bAlreadyFading;
	private bool m_bBlend;
	/// <summary>
	/// True once AdjustQualitySettings has run for the current fullscreen session; Update clears it
	/// on return to a window so the next fullscreen entry adjusts again.
	/// </summary>
	private bool m_bIsCorrectFullScreen;
	private bool m_bIsMACFullScreen;
    /// <summary>
    /// Set by Init when any display mode is wider than 1024 and at least 864 tall; chooses 1024x768
    /// over 800x600 for windowed mode.
    /// </summary>
    private bool bUseLarge;
    public Texture[] m_BackgroundTex;
	public Texture2D[] m_GUITextures1;			// texturinformation
	public Texture2D[] m_GUITextures2;			// texturinformation
    private bool m_bShowToolTip;				// TolTip Variable
	private bool m_bFadingBackgroundTex;
	/// <summary>
	/// Seconds since the current background fade began; it is written straight to _Blend, so a fade
	/// lasts about one second.
	/// </summary>
	private float backgroundFadingValue;
	private int m_iNextScene;
	private bool m_bFadeDirection = true;
	private string m_ToolTip = string.Empty;	// Tooltip bei moreMenü
	private Vector3 dir;						// Koordinatensystem 
	private Vector3 LastDir;
	private float old;							// vorhandene Grad
	/// <summary>
	/// Crossfade position from 0 to 1 used by BlendTo: Background2 alpha equals it and Background
	/// alpha is its complement.
	/// </summary>
	private float blendValue;					// blende den Hintergrund aus
	private Vector3[] m_MotionFrames;
	
	public void Awake()
    {
		
    }

		
	// Use this for initialization
	public void Start () 
    {
		// Loads the four horizontal texture sets that SetStartTexture and SetBackgroundTextures
		// request later; the return values are not kept.
		Resources.Load("classic_gui_elements_hrz");
		Resources.Load("kids_gui_elements_hrz");
		Resources.Load("biz_gui_elements_hrz");
		Resources.Load("photo_gui_elements_hrz");
		
		
    	// Ten motion frames, each set to Vector3.zero below.
    	m_MotionFrames = new Vector3[10];
		
		for (int i=0; i<m_MotionFrames.Length;i++)
		{
			m_MotionFrames[i] = Vector3.zero;
		}
	}
	// Update is called once per frame
	public void Update () 
    {
		// check fullscreen
		
		if(Screen.fullScreen && m_bIsCorrectFullScreen == false)
		{
			// First frame seen in fullscreen: choose resolution and quality, then mark the session
			// so this runs once.
			AdjustQualitySettings();
			
			m_bIsCorrectFullScreen = true;
		}
		else if(Screen.fullScreen && m_bIsMACFullScreen && m_bIsCorrectFullScreen)
		{
			if (!bUseLarge)
            {
                Screen.SetResolution(800, 600, false);
            }
            else
            {
                Screen.SetResolution(1024, 768, false);
            }

			m_bIsMACFullScreen = false;
			m_bIsCorrectFullScreen = false;
		}
		
		// Leaving fullscreen drops back to the windowed size picked in Init and clears the flag,
		// so the next switch to fullscreen calls AdjustQualitySettings again.
		if(!Screen.fullScreen && m_bIsCorrectFullScreen && !m_bIsMACFullScreen)
        {
			if (!this.bUseLarge)
            {
                Screen.SetResolution(800, 600, false);
            }
            else
            {
                Screen.SetResolution(1024, 768, false);
            }
			m_bIsCorrectFullScreen = false;
		}
		

		
		if(m_bLoadingActive)
        {
			float TimeInSeconds = Time.deltaTime;
			int iIterations = 0;
			// Consumes deltaTime in steps of m_fRotationSpeed, and the loop runs at least once.
			// Example with deltaTime 0.25 and timer 0.1: the first step takes the timer to 0,
			// counts, and refills it to 0.1 with 0.15 left. The second step does the same with
			// 0.05 left. The last partial step leaves the timer at 0.05 and ends the loop.
			do
            {
				if(TimeInSeconds>=m_fRotationSpeed)
                {
					m_fRotationTimer	-=	m_fRotationSpeed;
				}
                else
                {
					m_fRotationTimer    -=	TimeInSeconds;
				}
				
				TimeInSeconds          -=	m_fRotationSpeed;
				
				if(m_fRotationTimer<=0)
                {
					iIterations++;
					m_fRotationTimer   +=	m_fRotationSpeed;
				}
			}
            while(TimeInSeconds>0);
		}
		
		// Drives the shader's _Blend from 0 toward 1 over about a second. Because sharedMaterial
		// is used, every renderer sharing these materials changes too.
		if(m_bFadingBackgroundTex)
        {
			backgroundFadingValue += Time.deltaTime;
			
			if(backgroundFadingValue < 1.0f)
            {
				m_Background.renderer.sharedMaterial.SetFloat("_Blend",backgroundFadingValue);
				 m_Background2.renderer.sharedMaterial.SetFloat("_Blend",backgroundFadingValue);
			}
            else
            {
				m_bFadingBackgroundTex = false;
				backgroundFadingValue =0.0f;
				// At the end of the fade each material takes its own _BlendTex as its new _MainTex,
				// and _Blend is reset to 0 so the next fade starts clean.
				m_Background.renderer.sharedMaterial.SetTexture("_MainTex",m_Background.renderer.sharedMaterial.GetTexture("_BlendTex"));
				 m_Background2.renderer.sharedMaterial.SetTexture("_MainTex",m_Background2.renderer.sharedMaterial.GetTexture("_BlendTex"));
				m_Background.renderer.sharedMaterial.SetFloat("_Blend",0.0f);
				m_Background2.renderer.sharedMaterial.SetFloat("_Blend",0.0f);
			}
		}
		
		// Moves the crossfade at twice deltaTime, so a full 0-to-1 pass takes about half a second.
		if(m_bBlend)
        {
			if(m_bFadeDirection)
            {
				BlendTo(Time.deltaTime*2.0f,1.0f);
			}
            else
            {
				BlendTo(-Time.deltaTime*2.0f,0.0f);
			}
		}
	}
	
	
	public void SetToolTip(string toolTipIdent)
	{
		m_bShowToolTip = true;
		
		
		m_ToolTip = toolTipIdent;
	}
	
	public void UnSetToolTip()
	{
		m_bShowToolTip = false;
		m_ToolTip = string.Empty;
	}
	
	/// <summary>
	/// Index 0 to 3 selects a texture-name prefix; the "hrz" texture goes to m_Background and the
	/// "vrt" texture to m_Background2 as _BlendTex, and Update then fades to them. Any other index
	/// leaves the prefix empty, so the bare names "hrz" and "vrt" are loaded.
	/// </summary>
	public void SetBackgroundTextures(int index)
	{
		string toAdd = string.Empty;
		
		if(index == 0)
        {
			toAdd = "classic_gui_elements_";
		}
        else if(index == 1)
        {
			toAdd = "kids_gui_elements_";
		}
        else if (index == 2)
        {
			toAdd = "biz_gui_elements_";
		}
        else if(index == 3)
        {
			toAdd = "photo_gui_elements_";
		}
		
		m_Background.renderer.sharedMaterial.SetTexture("_BlendTex",Resources.Load(toAdd+"hrz") as Texture2D);
		 m_Background2.renderer.sharedMaterial.SetTexture("_BlendTex",Resources.Load(toAdd+"vrt") as Texture2D);
		m_bFadingBackgroundTex = true;
	}
	
	/// <summary>
	/// Same index-to-prefix mapping as SetBackgroundTextures, but sets _MainTex directly with no
	/// fade.
	/// </summary>
	public void SetStartTexture(int index)
	{
		string toAdd = string.Empty;
		
		if(index == 0)
        {
			toAdd = "classic_gui_elements_";
		}
        else if(index == 1)
        {
			toAdd = "kids_gui_elements_";
		}
        else if(index == 2)
        {
			toAdd = "biz_gui_elements_";
		}
        else if(index == 3)
        {
			toAdd = "photo_gui_elements_";
		}
		
		m_Background.renderer.sharedMaterial.SetTexture("_MainTex",Resources.Load(toAdd+"hrz") as Texture2D);
        m_Background2.renderer.sharedMaterial.SetTexture("_MainTex", Resources.Load(toAdd + "vrt") as Texture2D);
	}
	
	public void CheckRotate()
	{
	}
	
	public void Init()
	{
        Resolution[] possibleResolutions = Screen.resolutions;
		
		// bUseLarge only ever becomes true here; one qualifying mode is enough.
		foreach(Resolution res in possibleResolutions)
        {
			if(res.width > 1024 && res.height>= 864 )
            {
				bUseLarge = true;
			}
		}

        // Small displays are switched to 800x600 at once, keeping the current fullscreen state.
        if (!bUseLarge)
        {
            Screen.SetResolution(800, 600, Screen.fullScreen);
        }

        // Fullscreen at startup takes the stored or evaluated settings immediately instead of
        // waiting for Update.
        if (Screen.fullScreen)
        {
			AdjustQualitySettings();
			return;
		}
	}
	
	private void SetMotionFrames()
    {
		
	}
	
	
	public void FixedUpdate()
	{
		// Copies the tooltip into the mesh every physics step, so SetToolTip and UnSetToolTip show
		// on the next step.
		m_ToolTipMesh.text = this.m_ToolTip;
		
        // Two-phase handoff: first wait until the active menu script finishes animating, then
        // start its fade-in together with FadeIn. In the second phase, once that fade-in ends,
        // snap _Blend to the end value for the current fade direction.
        if (m_bFading)
        {
            if (!m_ActiveScript.IsAnimating())
            {
                Debug.Log("Active SCript is " + m_ActiveScript.name);

                m_bFading = false;				// sonst doppeltes fading
                m_bFadingIn = true;

                CheckRotate();

                if (!m_bAlreadyFading)
                {
                    m_ActiveScript.StartFadeIn();		// ausführen
                    FadeIn();
                }
            }

        }
        else if (m_bFadingIn)
        {
            if (!m_ActiveScript.IsAnimating())
            {
                m_bFadingIn = false;

                if (m_bFadeDirection)
                {
                    m_Background.renderer.material.SetFloat("_Blend", 1.0f);
                }
                else
                {
                    m_Background.renderer.material.SetFloat("_Blend", 0.0f);
                }
					
            }			
				
        }
	}

	/// <summary>
	/// Adds delta to blendValue and stops blending once max is reached from either side. The value
	/// is clamped to max. For example, at 0.9 with delta 0.2 toward 1.0, it becomes 1.0 and
	/// m_bBlend turns false.
	/// </summary>
	private void BlendTo(float delta, float max)
    {
		blendValue += delta;

		if((delta > 0.0f) && (blendValue >= max))
		{
			m_bBlend = false;
			blendValue = max;
		} 
		else if ((delta < 0.0f) && (blendValue <= max))
        {
			m_bBlend = false;
			blendValue = max;
		}
		Color c = m_Background2.renderer.material.color;
		c.a = blendValue;
		m_Background2.renderer.material.color = c;

		c = m_Background.renderer.material.color;
		c.a = 1.0f-blendValue;
		m_Background.renderer.material.color = c;
	}

// InfoButton einblenden
public void FadeIn() // fade in the menu stuff
{
    if (m_Title.renderer.enabled)
    {
        if (!m_bTitleVisible)
        {
            m_Title.animation.Play("in" + Helper.instance.GetDirectionPostFix());
            m_bTitleVisible = true;
        }
    }
    if (m_Triangle.renderer.enabled)
    {
        m_Triangle.animation.Play("in" + Helper.instance.GetDirectionPostFix());
    }
}

public void SetActive(bool flag)
{
	m_Title.gameObject.SetActiveRecursively(flag);
}

public void FadeTriangleIn()
{
	if(m_Triangle.renderer.enabled)
    {
		m_Triangle.animation.Play("in" + Helper.instance.GetDirectionPostFix());
	}
}

public void FadeTriangleOut()
{
	if(m_Triangle.renderer.enabled)
    {
        m_Triangle.animation.Play("out" + Helper.instance.GetDirectionPostFix());
	}
}

// InfoButton ausblenden
public void FadeOut()
{
    if (m_Title.renderer.enabled && m_bTitleVisible)
    {
        m_bTitleVisible = false;
        m_Title.animation.Play("out" + Helper.instance.GetDirectionPostFix());
    }
    if (m_Triangle.renderer.enabled)
    {
        m_Triangle.animation.Play("out" + Helper.instance.GetDirectionPostFix());
    }
}

	public Texture2D GetEditionTexture(int edition)
	{
		return m_EditionTexture[0];
	}
	
	public void SetNextSceneIdent(int ident)
	{
		m_iNextScene = ident;
	}
	
	
	/// <summary>
	/// Saves photo-mode state and frees customTex when the application quits.
	/// </summary>
	public void OnApplicationQuit()
	{
        photoModeScript.Save();
		
		Destroy(customTex);
	}
	
	
	/// <summary>
	/// Chooses what renders for each menu type. Gameplay, the More menu and photo mode hide both
	/// the arrow and the title. MenuMain shows both. Any other script shows the title only.
	/// </summary>
	public void SetActiveScript(MenuScript script)
	{
		m_ActiveScript = script;
		
		if(m_ActiveScript is BaseGamePlay || m_ActiveScript is MenuMore || m_ActiveScript is PhotoMode)
		{
			m_Triangle.renderer.enabled = false;
			m_Title.renderer.enabled = false;
		}
		else if(m_ActiveScript is MenuMain)
        {
			m_Triangle.renderer.enabled = true;
			m_Title.renderer.enabled = true;
		}
        else
        {
			m_Triangle.renderer.enabled = false;
			m_Title.renderer.enabled = true;
		}
	}
	
	public void PlaySound(int index)
	{
		// Out-of-range indices and empty slots are ignored instead of throwing.
		if(index<0 || index>= m_SoundEffects.Length)
        {
			return;
		}
		
        if (m_SoundEffects[index] != null)
            m_AudioSource.PlayOneShot(m_SoundEffects[index]);
	}
	
	public void SetSoundVolume(float volume)
	{
		// Caps the effect volume at 0.7; values at or below that pass through unchanged.
		if (volume>0.7f)
		{
			volume = 0.7f;
		}
		
		m_AudioSource.volume = volume;
	}
	
	public float GetSoundVolume()
	{
		return m_AudioSource.volume;
	}
	
	public void StartLoadingIcon()
	{
		// Restarting sets the timer to one full step so the first Update step begins from a clean
		// period.
		m_fRotationTimer = this.m_fRotationSpeed;
		
		m_bLoadingActive = true;
	}
	
	public void StopLoadingIcon()
	{
		m_bLoadingActive = false;
	}
	
	public void PlayBackgroundSound(bool flag)
	{
		Debug.Log("play Background Sound " + flag);
		
		// The second AudioSource carries the background loop. It is paused, not stopped, so Play
		// resumes it, and its volume is set to match.
		if(flag == false)
        {
			m_AudioSource2.Pause();
			m_AudioSource2.volume = 0.0f;
		}
        else
        {
			m_AudioSource2.Play();
			m_AudioSource2.volume = 1.0f;
		}
	}
	
	private void AdjustQualitySettings()
    {

		// Starts from the last entry of Screen.resolutions and overrides it with stored or
		// evaluated values below.
		Resolution bestRes = Screen.resolutions[Screen.resolutions.Length-1];

		try
        {
			string quality = PlayerPrefs.GetString("quality", string.Empty);
			
			// If a quality string was stored earlier, stored width and height are reused. A
			// missing or non-numeric value makes Convert.ToInt32 throw a FormatException, which
			// the catch below handles.
			if (quality != null && quality != string.Empty)
            {
				string width = PlayerPrefs.GetString("width");
				string height= PlayerPrefs.GetString("height");
				
				bestRes.width = Convert.ToInt32(width);
				bestRes.height = Convert.ToInt32(height);
				
				if(quality == "simple")
					QualitySettings.currentLevel = QualityLevel.Simple;
				else if(quality == "good")
					QualitySettings.currentLevel = QualityLevel.Good;
				else
					QualitySettings.currentLevel = QualityLevel.Beautiful;
					
				Debug.Log("Using screen setting from file");
			}
            else
            {
			
				Debug.Log("Evaluating screen setting for " + SystemInfo.graphicsMemorySize);
				
				// Graphics memory of 128 MB gives Good and less gives Simple; more than 128 gives
				// Beautiful.
				if(SystemInfo.graphicsMemorySize <= 128)
                {
					if(SystemInfo.graphicsMemorySize == 128)
                    {
						QualitySettings.currentLevel = QualityLevel.Good;
					}
                    else
                    {
						QualitySettings.currentLevel = QualityLevel.Simple;
					}
						
					if(SystemInfo.graphicsMemorySize == 256 && Application.platform == RuntimePlatform.OSXPlayer)
                    {
						if(bestRes.width>1680)
                        {
							Resolution[] possibleResolutions = Screen.resolutions;
							float ratio = (float)bestRes.width/bestRes.height;
							
							foreach(Resolution res in possibleResolutions)
                            {
								if(res.width >= 1680)
                                {
									float newRatio = (float)res.width/res.height;
									
									if(newRatio == ratio)
                                    {
										Debug.Log("Ratio found for " + newRatio);
										
										bestRes = res;
										
										break;
									}
								}
							}
						}
					}
                    else
                    {
						// If the starting mode is wider than 1024, take the first listed mode at
						// least 1024 wide whose aspect ratio exactly equals it. For example,
						// 1920x1200 has ratio 1.6, so a 1280x800 entry matches. If none matches,
						// the starting mode is kept.
						if(bestRes.width > 1024)
                        {
							Resolution[] possibleResolutions = Screen.resolutions;
							float ratio = (float)bestRes.width/bestRes.height;
							
							foreach(Resolution res in possibleResolutions)
                            {
								if(res.width >= 1024)
                                {
									float newRatio = (float)res.width/res.height;
									
									if(newRatio == ratio)
                                    {
										Debug.Log("Ratio found for " + newRatio);
										
										bestRes = res;
										
										break;
									}
								}
							}
							
						}
					}
					
				}
                else
                {
					QualitySettings.currentLevel = QualityLevel.Beautiful;
				}
				
				// Stores the chosen level and size so later runs take the stored branch above.
				if(QualitySettings.currentLevel == QualityLevel.Simple)
					PlayerPrefs.SetString("quality","simple");

				else if(QualitySettings.currentLevel == QualityLevel.Good)
					PlayerPrefs.SetString("quality","good");
					
				else
					PlayerPrefs.SetString("quality","best");
					
				PlayerPrefs.SetString("width",bestRes.width.ToString());
				PlayerPrefs.SetString("height",bestRes.height.ToString());
			}
		}
        catch(Exception e)
        {
			// On any failure quality falls back to Good. Fullscreen is still applied with whatever
			// bestRes holds, which may be only partly updated.
			Debug.LogError(e);
			QualitySettings.currentLevel = QualityLevel.Good;
		}

		Screen.SetResolution(bestRes.width,bestRes.height,true);

		Debug.Log("Quality Setting: " + QualitySettings.currentLevel);
		Debug.Log("Screen Res set to " + bestRes.width + ":" + bestRes.height);
	}

}
