/*
 * Runs a photo screen of 32 cards that all draw tiles of one composite texture, m_CustomTex, which
 * is kept on disk as customTex.png in the persistent data folder and rebuilt from m_OrigTex when
 * that file is missing. Each card index maps to a 160x160 tile of that texture. CreateCustomTex
 * copies either a freshly prepared image from m_ScaledAndCroppedTex or the matching tile of
 * m_OrigTex into it. RefreshPictures refills the tiles from random png, jpg and jpeg files in the
 * My Photos folder. The file browser window lets the user pan and zoom one image before it is
 * cropped and handed to Update, which writes it into a free slot; changes set m_bSaveTex, and Save
 * or FadeOutDone write the texture and file-name array back through Helper. LoadCustomTex must run
 * first, through Start, Init or GetCustomTexture, because it sets the paths and the photo
 * directory that RefreshPictures uses.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhotoMode : MenuScript
{
	private Texture2D m_CardTex;
	private Texture2D m_CreateTex;
	public Texture2D m_CustomTex;
	public Texture2D m_OrigTex;
	/// <summary>
	/// Code here indexes cards 0 to 31, so at least 32 must be assigned; card i shows tile i of
	/// m_CustomTex.
	/// </summary>
	public PhotoModeCard[] m_Cards;


	/// <summary>
	/// Staging tile for CreateCustomTex. A width above 1 means a new 160x160 image is waiting;
	/// CreateCustomTex shrinks it back to 1x1 after copying, so the next call restores the original
	/// tile instead.
	/// </summary>
	private Texture2D m_ScaledAndCroppedTex;
	private Texture2D m_CroppedTex;
	private Texture2D m_PreScaledTex;
	
	/// <summary>
	/// Request for the image previewed in the file browser; the Select button accepts it only once
	/// isDone is true.
	/// </summary>
	private WWW imageURL;

	public Texture2D m_GUIItems;
	public Texture2D m_PreviewTex;
	private Texture2D m_FileBrowserBackground;
	private Texture2D m_OnHoverTex;

	private WWW TextureWWW;

	
	public GUIStyle m_CustomStyle;
	public GUIStyle m_CustomStyleText;
	public GUIStyle m_MainWindowStyle;
	public GUIStyle m_ButtonStyle;
	public GUIStyle m_DragStyle;

	public GUISkin m_Skin;

	public MenuMain m_MenuMainScript;
	public GenericObjectsScript m_GenericObjectsScript;

	/// <summary>
	/// Candidate photos for RefreshPictures; each tried file is removed, so no photo is picked
	/// twice in one refresh.
	/// </summary>
	private List<FileInfo> m_MyPhotoFiles;
	private DirectoryInfo m_MyPhotoDirectory;


	public TextMesh m_Message;
	public Transform m_TextBox;

	private string m_strDocPath;
	private float m_fTextFadeInTimer;

	/// <summary>
	/// Width and height options, rebuilt and reused by the preview label on each GUI pass.
	/// </summary>
	private GUILayoutOption[] m_PreviewOpt;

	
	private bool m_bPopUpEnabled;
	private bool m_bDeleteActive;
	private bool m_bPhoto;
	private bool m_bCustomTexLoaded;
	/// <summary>
	/// While set, OnGUI draws only the browser window.
	/// </summary>
	private bool m_bFileBrowser;
	private bool m_bFileBrowserCanceled;
	private bool m_bShowPreview;
	private bool m_bPreviewLoading;
	private bool m_bTextureSelected;
	/// <summary>
	/// Starts true so the first browser pass lists the current directory; it is cleared only after
	/// a listing succeeds.
	/// </summary>
	private bool m_bLoadDirectories = true;
	private bool m_bPreviewPressed;
	private bool m_bShowExplorerFinder;
	private bool m_bSaveTex;
	
	private float m_fFileBrowserScreenWidth;
	private float m_fFileBrowserScreenHeight;
	private int m_iResolutionChange;

	private string m_ErrorWarning = "Please Select an Image File";

	private Vector2 m_vDirectoryScroll;
	private Vector2 m_vFileScroll;
	private Vector2 m_vDiscScroll;
	private Vector2 m_vPictureScroll;
	/// <summary>
	/// Zoom added to m_iTargetWidth and m_iTargetHeight, kept between zero and the preview texture
	/// size by ZoomIn and ZoomOut.
	/// </summary>
	private Vector2 m_vResolutionChange;
	/// <summary>
	/// Mouse movement between the last two drag events, consumed by the preview's repeat button to
	/// pan.
	/// </summary>
	private Vector2 m_vMouseDeltaDrag;
	private Vector2 m_vMouseDeltaBegin;
	
	/// <summary>
	/// Preview size at which the shorter side of the picked image is 160, before any zoom.
	/// </summary>
	private int m_iTargetWidth;
	private int m_iTargetHeight;

	private float m_fSourceWidth;
	private float m_fSourceHeight;

	/// <summary>
	/// Browser path, passed by ref into FileBrowserWindows so edits persist across GUI passes;
	/// Update records it as the slot's file name.
	/// </summary>
	private string m_FileLocation;

	private FileInfo[] m_vCurrentFiles;
	private DirectoryInfo[] m_vCurrentDirectories;
	private List<DirectoryInfo> m_DiscInfo;

	/// <summary>
	/// False while RefreshPictures runs; Update and OnGUI then return early, which blocks all
	/// input.
	/// </summary>
	private bool m_bPicturesLoaded = true;

	/// <summary>
	/// Shared buffer that Helper.LoadTexture fills by ref before LoadImage decodes it.
	/// </summary>
	static byte[] myBytes = new byte[102400];
	static byte[] sourcePicture = new byte[1];

	public override void Start()
	{
		base.Start();
		m_CardTex = new Texture2D(1, 1);
		m_CreateTex = new Texture2D(1, 1);
		m_ScaledAndCroppedTex = new Texture2D(1, 1);
		m_PreScaledTex = new Texture2D(1, 1);
		m_CroppedTex = new Texture2D(1, 1);
		m_OnHoverTex = new Texture2D(1, 1);
		m_PreviewTex = new Texture2D(1, 1);
		m_PreviewOpt = new GUILayoutOption[2];

		m_OnHoverTex.SetPixel(0, 0, new Color(0.5f, 0.5f, 0.5f, 1));
		// Loads only once; later calls to GetCustomTexture or Init see the flag and reuse the
		// texture.
		if(!m_bCustomTexLoaded)
		{
			m_CustomTex = new Texture2D(1, 1);
			LoadCustomTex();
		}

		StartFadeIn();
	}

	/// <summary>
	/// Returns the composite texture, loading it first if no earlier call has.
	/// </summary>
	public Texture2D GetCustomTexture()
	{
		if(!m_bCustomTexLoaded)
		{
			m_CardTex = new Texture2D(1, 1);
			m_CreateTex = new Texture2D(1, 1);
			m_CustomTex = new Texture2D(1, 1);
			LoadCustomTex();
		}
		return m_CustomTex;
	}

	private void LoadCustomTex()
	{
		if(m_bCustomTexLoaded)
			return;

		// Set before the disk work, so any repeated call returns at the guard above.
		m_bCustomTexLoaded = true;

		m_strDocPath = Helper.instance.GetPersistentDataDirectory() + "/";

		m_MyPhotoFiles = new List<FileInfo>();
		m_MyPhotoDirectory = new DirectoryInfo(Helper.instance.GetPersistentDataDirectory() + "/My Photos");

		Debug.Log(m_strDocPath);
		// Without a saved file, the untouched original is written out and num_custom_tex reset to
		// 0, so the read below has a file to load.
		if(!File.Exists(m_strDocPath + "customTex.png"))
		{
			Debug.Log("no custom Tex found set it to original");
			PlayerPrefs.SetInt("num_custom_tex", 0);
			Helper.instance.SaveTexture(m_OrigTex, m_strDocPath + "customTex.png");
		}

		Debug.Log("Load Custom Tex");
		Helper.instance.LoadTexture(m_strDocPath + "customTex.png", ref myBytes);
		
		m_CustomTex.LoadImage(myBytes);
	}



	/// <summary>
	/// Loads the texture if needed and assigns it to card 0 on every call; the 32 cards are
	/// initialized with their indices only the first time, guarded by m_bInit.
	/// </summary>
	public override void Init()
	{
		if(!m_bCustomTexLoaded)
		{
			m_CardTex = new Texture2D(1, 1);
			m_CreateTex = new Texture2D(1, 1);
			m_CustomTex = new Texture2D(1, 1);
			LoadCustomTex();
		}

		m_Cards[0].SetTexture(m_CustomTex);

		if(m_bInit) return;

		for(int i=0;i<32;++i)
		{
			m_Cards[i].Initialize(i);
		}
		m_bInit = true;
	}
	/// <summary>
	/// Performs the same tile copy as CreateCustomTex; see that method for the tile layout.
	/// </summary>
	public void CreateCustomTex2(int index)
	{
		int x = index % 6;
		int y = index / 6;
		if(m_ScaledAndCroppedTex.width <= 1)
		{
			Color[] pixels = m_OrigTex.GetPixels(x * 160, 1024 - (y + 1) * (160), 160, 160, 0);
			m_CustomTex.SetPixels(x * 160 ,1024 - (y + 1) * 160,160,160,pixels,0);
		}
		else
		{
			Debug.Log("load Texture");
			Debug.Log("texture loaded size is " + m_ScaledAndCroppedTex.width + "/" + m_ScaledAndCroppedTex.height);
			Debug.Log("try to get pixels");
			Color[] pixels = m_ScaledAndCroppedTex.GetPixels(0 ,0 , 160 ,160 ,0);
			Debug.Log("Done");
			
			Debug.Log("Try to set pixels");
			m_CustomTex.SetPixels(x * 160,1024 - (y + 1) * 160,160,160,pixels,0);
			Debug.Log("Done");
			
			m_ScaledAndCroppedTex.Resize(1, 1);
		}

		m_CustomTex.Apply();
		m_Cards[index].SetTexture(m_CustomTex);
		
	}


	/// <summary>
	/// Coroutine that rebuilds all tiles. It hides buttons 0 and 2, resets customTex.png to
	/// m_OrigTex, fills tiles from 0 upward with random photos until 32 are placed or the files run
	/// out, then saves and reports the count.
	/// </summary>
	public IEnumerator RefreshPictures()
	{
		m_ButtonScriptArray[0].StartAnimation("out_h");
		m_ButtonScriptArray[2].StartAnimation("out_h");
		// Waits until both out animations finish before touching the texture.
		while(m_ButtonScriptArray[0].IsAnimating() || m_ButtonScriptArray[2].IsAnimating())
		{
			yield return new WaitForFixedUpdate();
		}

		// Keeps the loads running if the window loses focus; it is set back to false at the end.
		Application.runInBackground = true;

		// Tiles the loop never reaches keep the original artwork, because the texture is reset
		// first.
		Helper.instance.SaveTexture(m_OrigTex, m_strDocPath + "customTex.png");

		m_bPicturesLoaded = false;
		
		
		Debug.Log("Load Custom Tex");
		Helper.instance.LoadTexture(m_strDocPath + "customTex.png", ref myBytes);
		
		m_CustomTex.LoadImage(myBytes);
		
		// Only png, jpg and jpeg files, matched in any case, become candidates.
		FileInfo[] tempInfo = m_MyPhotoDirectory.GetFiles();
		m_MyPhotoFiles.Clear();
		for(int j=0;j<tempInfo.Length;++j)
		{
			
			string strExt = tempInfo[j].Extension.ToLower();
			switch(strExt)
			{ 
			
			case ".png": 
				m_MyPhotoFiles.Add(tempInfo[j]);
				break;
			case ".jpg": 
				m_MyPhotoFiles.Add(tempInfo[j]);
				break;
			case ".jpeg": 
				m_MyPhotoFiles.Add(tempInfo[j]);
				break;
			default:
				break;
			}
			
		}

		
		int i = 0;
		// i counts placed tiles, not attempts; files that fail the size check below are dropped
		// without advancing i.
		while (i <32 && m_MyPhotoFiles.Count > 0)
		{
			int iRandomPhoto = UnityEngine.Random.Range(0, m_MyPhotoFiles.Count);
			Debug.Log(m_MyPhotoFiles[iRandomPhoto].Name);
			
			// The texture is read once the WWW has finished loading.
			TextureWWW = new WWW("file://" + m_MyPhotoFiles[iRandomPhoto].FullName);
			yield return TextureWWW;
			m_PreviewTex = TextureWWW.texture;
			
			// Images with a width or height of exactly 8 are skipped.
			if(m_PreviewTex.height != 8 && m_PreviewTex.width != 8)
			{
				int width = m_PreviewTex.width;
				int height = m_PreviewTex.height;
				
				int targetWidth = m_PreviewTex.width;
				int targetHeight = m_PreviewTex.height;
				
				
				// Scales so the shorter side becomes 160 while keeping the aspect ratio; the chain
				// from the height test on sets the final size. Example: 320x240 is wider, so the
				// height is 160 and the width 160/240*320 = 213.
				if( width < 160 && width < height)
				{
					targetWidth = 160;
					targetHeight = (int)(((float)height / width) * 160);
				}
				if( height < 160 && width >= height)
				{
					targetHeight = 160;
					targetWidth = (int)(((float)width / height) * 160);
				}
				else if(width > height)
				{
					targetHeight = 160;
					targetWidth = (int)((float)targetHeight / height * width);
				}
				else
				{
					targetWidth = 160;
					targetHeight = (int)((float)targetWidth / width * height);
				}

				m_PreScaledTex = ScaleTexture(m_PreviewTex, targetWidth, targetHeight);
				Destroy(m_PreviewTex);

				// Centre crop: for 213x160 the offsets are (213-160)/2 = 26 and 0, which takes
				// columns 26 to 185.
				m_ScaledAndCroppedTex = CropTexture(m_PreScaledTex, 160, 160, (targetWidth - 160)/2, (targetHeight - 160)/2);
				Destroy(m_PreScaledTex);

				CreateCustomTex(i);
				++i;
			}

			m_CroppedTex.Resize(1, 1);
			Destroy(TextureWWW.texture);
			
			// Removed whether or not it produced a tile, so each file is tried at most once.
			m_MyPhotoFiles.RemoveAt(iRandomPhoto);
			
			// Shows how many more tiles can still be filled: the smaller of the free tiles and the
			// remaining files.
			m_Message.text = Helper.instance.GetLoca("photo_msg_loading").Replace("[value]", System.Math.Min(32 - i, m_MyPhotoFiles.Count).ToString());
			yield return new WaitForSeconds(0.1f);
		}
		// Forces Save to write the rebuilt texture and file array.
		m_bSaveTex = true;
		Save();
		m_bPicturesLoaded = true;

		// The number of tiles actually placed is stored as num_custom_tex.
		PlayerPrefs.SetInt("num_custom_tex", i);
		m_Message.text = Helper.instance.GetLoca("photo_msg_init").Replace("[value]", Helper.instance.GetNumCustomPictures().ToString());
		m_ButtonScriptArray[0].StartAnimation("in_h");
		m_ButtonScriptArray[2].StartAnimation("in_h");

		Application.runInBackground = false;
	}

	/// <summary>
	/// Runs after the pressed animation of the clicked button ends (see Update). home fades out
	/// toward the main menu, delete starts RefreshPictures, and select asks to open the photo
	/// folder unless GetFreePhotoSlots(0) is 0.
	/// </summary>
	public override void ButtonClicked(string strIdent)
	{
		Debug.Log("Button clicked with strIdent: " + strIdent);
		if(strIdent == "home")
		{
			m_iNextScene = (int)MainLoop.eState.MENU_MAIN;
			m_bPhoto = false;
			StartFadeOut();
		}
		else if(strIdent == "delete")
		{
			StartCoroutine(RefreshPictures());
		}
		else if(strIdent == "select")
		{
			if(Helper.instance.GetFreePhotoSlots(0) == 0)
				return;
			// Handled in Update once no animation is running.
			m_bShowExplorerFinder = true;
		}
	}

	/// <summary>
	/// Launches Windows Explorer on the path after turning forward slashes into backslashes.
	/// </summary>
	public void ShowExplorer(string itemPath) 
	{ 
		itemPath = itemPath.Replace(@"/", @"\");   // explorer doesn't like front slashes
		System.Diagnostics.Process.Start("explorer.exe", itemPath);
	}
	
	/// <summary>
	/// Leaves full screen, then runs the open command on the path.
	/// </summary>
	public void ShowFinder(string itemPath) 
	{
		Screen.fullScreen = false;
		
		System.Diagnostics.Process p = new System.Diagnostics.Process(); 

		// Quoted so a path with a space, such as the My Photos folder, stays one argument.
		p.StartInfo.Arguments = "\"" + itemPath + "\"";
		p.StartInfo.CreateNoWindow = false; 
		p.StartInfo.UseShellExecute = false; 
		p.StartInfo.RedirectStandardOutput = true; 
		p.StartInfo.RedirectStandardInput = true; 
		p.StartInfo.RedirectStandardError = true; 
		p.StartInfo.FileName = "open";

		Debug.Log("\"" + itemPath + "\"");
		
		p.Start(); 
	}
	
	/// <summary>
	/// Prepares the screen before its in-animation: it sets the count message, activates the
	/// objects, loads the texture, parks every button with MoveAway and places the 32 cards.
	/// </summary>
	public override void StartFadeIn(bool FadeDirection)
	{
		
		m_Message.text = Helper.instance.GetLoca("photo_msg_init").Replace("[value]", Helper.instance.GetNumCustomPictures().ToString());
		
		SetActive(true);
		Init();
	
		m_bFadeDirectionRight = FadeDirection;
		
		for(int i=0;i<m_ButtonScriptArray.Length;++i)
		{
			m_ButtonScriptArray[i].SetButtonTex(1);
			m_ButtonScriptArray[i].ReloadText();
			m_ButtonScriptArray[i].MoveAway();
		}
		for(int i=0;i<32;++i)
		{
			SetPosition(m_Cards[i], i);
		}

		// Update shows the message again after half a second of fade-in.
		m_fTextFadeInTimer = 0.5f;
	
		m_bFadeIn = true;
	}

	/// <summary>
	/// Places a card on an 8 by 4 grid of 1.12-unit cells, row 0 at the top, independent of the
	/// six-column tile layout in the texture. With these constants xPos = 5.12 - 4.48 + 0.56 = 1.2
	/// and yPos = 4.82 + 2.24 - 0.56 = 6.5, so card 9 (column 1, row 1) lands at x 2.32, y 5.38.
	/// </summary>
	private void SetPosition(PhotoModeCard card, int index)
	{
		int x_count = 8;
		int y_count = 4;
		
		float width = 1.12f;
		float height = 1.12f;
		
		float step_width = 5.12f;
		float step_height = 4.82f;
		
		int x = index % x_count;
		int y = index / x_count;

		float xPos = step_width - width*x_count/2;
		if(x_count % 2 == 0)
		{
			xPos += width/2;
		}

		float yPos = step_height + height*y_count/2;
		if(y_count % 2 == 0)
		{
			yPos -= height/2;
		}
		// Depth is (4 - y) * (8 + x) * 0.1; card 9 gets 3 * 9 * 0.1 = 2.7.
		card.m_Root.position = new Vector3(x*width + xPos, -y*height + yPos, (y_count - y) * ((float)x_count + x)*0.1f);
	}

	/// <summary>
	/// Called from Update once the fade-out is over. The switch handles only the main-menu target:
	/// it writes pending changes, hides this screen and hands control to the main menu.
	/// </summary>
	public override void FadeOutDone()
	{
		switch(m_iNextScene)
		{
			case (int)MainLoop.eState.MENU_MAIN:
			if(m_bSaveTex)
			{
				m_bSaveTex = false;
				Debug.Log("Save Photo Texture");
				Helper.instance.SaveTexture(m_CustomTex, m_strDocPath + "customTex.png");
				Helper.instance.SaveFileArray();
			}
			SetActive(false);
			m_GenericObjectsScript.SetActiveScript(m_MenuMainScript);
			m_GenericObjectsScript.FadeIn();
			m_MenuMainScript.StartFadeIn();
			
			
			break;
			
		}
	}

	/// <summary>
	/// Called by Update while m_bFadeIn is set; starts the in animation on all 32 cards and on the
	/// text box, suffixed by the current direction.
	/// </summary>
	public override void FadeIn()
	{
		base.FadeIn();
		for(int i=0;i<32;++i)
		{
			m_Cards[i].StartAnimation("in");
		}
		m_TextBox.animation.Play("in" + Helper.instance.GetDirectionPostFix());

	}

	public override void StartFadeOut()
	{
		// The message is hidden first; it is shown again only by the fade-in timer in Update.
		m_Message.gameObject.active = false;
		base.StartFadeOut();
	
		for(int i=0;i<32;++i)
		{
			m_Cards[i].StartAnimation("out");
		}
		m_TextBox.animation.Play("out" + Helper.instance.GetDirectionPostFix());
	}

	/// <summary>
	/// Per-frame driver. After the aspect check it handles, in order, the message timer, a
	/// cancelled or finished file selection, hover, the delayed button click, waiting for
	/// animations, the explorer request and the fade state. Each early return puts the later steps
	/// off to a following frame.
	/// </summary>
	public override void Update()
	{

		if(m_iCurrentScreenWidth != Screen.width || m_iCurrentScreenHeight != Screen.height)
		{
			m_iCurrentScreenWidth = Screen.width;
			m_iCurrentScreenHeight = Screen.height;
			
			InitAspectCorrection();
		}
		
		// Only the aspect correction runs while RefreshPictures is loading.
		if(!m_bPicturesLoaded) return;
		if(m_fTextFadeInTimer > 0)
		{
			m_fTextFadeInTimer -= Time.deltaTime;
			if(m_fTextFadeInTimer <= 0)
			{
				m_Message.gameObject.active = true;
			}
		}
		// Cancel in the browser sets m_bPhoto and the cancel flag together; both are cleared here
		// without touching the texture.
		if(m_bPhoto == true && m_bFileBrowserCanceled)
		{
			m_bPhoto = false;
			m_bFileBrowserCanceled = false;
			return;
		}
		
		// A picture chosen in the browser goes into the slot from GetFirstFreePhotoSlot: its
		// location is recorded there, and the staged tile is copied in.
		if(m_bPhoto && m_bTextureSelected)
		{
			m_bTextureSelected = false;
			m_bSaveTex = true;
			int index = 0;
			string[] arrLocation = new string[1];
			index = Helper.instance.GetFirstFreePhotoSlot();
			
			arrLocation[0] = m_FileLocation;
			
			for(int i=0;i<arrLocation.Length;++i)
			{
				Helper.instance.SetFileName(arrLocation[i], index);
				CreateCustomTex(index);
				
				// Steps index forward, wrapping 31 to 0, until GetFileName returns none or
				// GetFreePhotoSlots(0) reaches 0.
				do
				{
					index++;
					if(index >= 32)
					{
						index = 0;
					}
				}while(Helper.instance.GetFreePhotoSlots(0) > 0 && Helper.instance.GetFileName(index) != "none");
			}

			m_bPhoto = false;
			return;
		}
		
		
		if(m_bPhoto)
			return;

		if(Input.mousePosition != m_vOldMousePos)
		{
				Vector3 mouse = CorrectMouseInput(Input.mousePosition);
				for(int i=0;i<m_ButtonScriptArray.Length;++i)
				{
					// Swipe buttons get no hover check.
					if(m_ButtonScriptArray[i] as WischButtonScript)
					{
						continue;
					}

					if(!m_bAnimating)
						m_ButtonScriptArray[i].CheckForHover(mouse);
					
				}
					// Cards are hover-checked only in delete mode.
					if(m_bDeleteActive)
					{
						for(int c=0;c<32;++c)
						{
							if(m_Cards[c].CheckForHover(mouse))
							{
								
							}
						}
					}
		}
		m_vOldMousePos = Input.mousePosition;
		if(m_iButtonIndex >= 0)//button clicked last frame -> next frame check if buttonanimation is over
		{
			if(!m_ButtonScriptArray[m_iButtonIndex].IsAnimating())
			{
				ButtonClicked(m_ButtonScriptArray[m_iButtonIndex].m_strIdent);
				m_iButtonIndex = -1;
			}
			return;
		}
		// Clears m_bAnimating only when no button, card or additional animation is playing; input
		// is unblocked as soon as the buttons stop, even while cards still animate.
		if(m_bAnimating)
		{
			//check if any button is animating
			for(int i=0;i<m_ButtonScriptArray.Length;++i)
			{
				if(m_ButtonScriptArray[i].IsAnimating())
				{
					return;
				}
			}
			m_bBlockInput = false;
			for(int c=0;c<32;++c)
			{
				if(m_Cards[c].IsAnimating())
				{
					return;
				}
			}
			
			//check if all additional animations are over
			for(int i=0;i<m_AdditionalAnimationArray.Length;++i)
			{
				if(m_AdditionalAnimationArray[i] != null && m_AdditionalAnimationArray[i].isPlaying())
				{
					return;
				}
			}
			
			m_bAnimating = false;
		}
		
		if(m_bShowExplorerFinder)
		{
			m_bShowExplorerFinder = false;
			
			// Windows opens the My Photos folder under Application.dataPath and macOS the one
			// under the persistent data directory; on other platforms the request is dropped.
			if(Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor)
			{
				ShowExplorer(Application.dataPath + "/My Photos");
			}
			if(Application.platform == RuntimePlatform.OSXPlayer || 
			Application.platform == RuntimePlatform.OSXEditor)
			{
				ShowFinder(Helper.instance.GetPersistentDataDirectory() + "/My Photos");
			}
		}
		
		
		if(m_bFadeIn)
		{
			FadeIn();
		}
		else if(m_bFadeOut)
		{
			// FadeOutDone waits until the animation wait above has cleared m_bAnimating.
			if(!m_bAnimating)
			{
				m_bFadeOut = false;
				FadeOutDone();
			}
		}
		
	}
	
	/// <summary>
	/// Draws the browser window when it is open. Otherwise MouseDown sets m_bPressed if a button,
	/// or a card in delete mode, is under the cursor, and the following MouseUp starts the press;
	/// input stays blocked until Update sees the animations end.
	/// </summary>
	public override void OnGUI()
	{
		if(!m_bPicturesLoaded) return;
		
		Vector3 mousePos = CorrectMouseInput(Input.mousePosition);
		
		Event e = Event.current;
		
		if(m_bFileBrowser)
		{
			Matrix4x4 m;
			m = new Matrix4x4();
			// Scales GUI coordinates by the inverse of m_ScreenResolutionModifier, so the window
			// rectangle is given in corrected units. Example: with modifier x 2 on a 1280-wide
			// screen, the window x is 640*2-320 = 960, drawn at 480 with width 320, which is
			// centred.
			m.SetRow(0, new Vector4(1/m_ScreenResolutionModifier.x, 0, 0, 0));
			m.SetRow(1, new Vector4(0, 1/m_ScreenResolutionModifier.y, 0, 0));
			m.SetRow(2, new Vector4(0, 0, 1, 0));
			m.SetRow(3, new Vector4(0, 0, 0, 1));
			
			GUI.matrix = m; 
			
			GUI.Window(1, new Rect(Screen.width/2*m_ScreenResolutionModifier.x - 320, Screen.height/2*m_ScreenResolutionModifier.y - 240, 640, 480), FileBrowserWindow,"Browse", m_CustomStyle);
			
			return;
		}
		
		if(m_bBlockInput)
			return;
		
		if(e.type == EventType.MouseUp)
		{
			if(m_bPressed){
				for(int i=0;i<m_ButtonScriptArray.Length;++i)
				{
					// Buttons below FIRST_CONTROLLERS are skipped while the popup is enabled, and
					// the one at FIRST_CONTROLLERS while it is not.
					if(i < (int)MainLoop.eState.FIRST_CONTROLLERS && m_bPopUpEnabled) continue;
					if(i == (int)MainLoop.eState.FIRST_CONTROLLERS && !m_bPopUpEnabled) continue;
					if(m_ButtonScriptArray[i].CheckForClick(mousePos))
					{
						// If several buttons match, the last one wins; Update calls ButtonClicked
						// for it after its pressed animation.
						m_iButtonIndex = i;
						m_ButtonScriptArray[i].StartAnimation("pressed" + Helper.instance.GetDirectionPostFix());
						Debug.Log("try to play sound");
						Helper.instance.PlaySound((int)MainLoop.eSound.CLICK);
						m_bBlockInput = true;
						m_bAnimating = true;
						
						
					}
				}
				if(m_bDeleteActive)
				{
					for(int c=0;c<32;++c)
					{
						if(m_Cards[c].CheckForClick(mousePos))
						{
							Debug.Log("Card " + c + " clicked");
							// Shrinking the staging tile makes CreateCustomTex restore the
							// original artwork for this card; the slot is then marked none and
							// both files are written at once.
							m_ScaledAndCroppedTex.Resize(1, 1);
							CreateCustomTex(c); 
							
							Helper.instance.SetFileName("none", c);
							
							m_bSaveTex = true;
							Helper.instance.SaveFileArray();
							Helper.instance.SaveTexture(m_CustomTex, m_strDocPath + "customTex.png");
							
							
							m_bPressed = false;
							return;
							
						}
					}
				}
			
			
				m_bPressed = false;
			}
		}
		else if(e.type == EventType.MouseDown)
		{
			for(int i=0;i<m_ButtonScriptArray.Length;++i)
			{
				if(i < (int)MainLoop.eState.FIRST_CONTROLLERS && m_bPopUpEnabled) continue;
				if(i == (int)MainLoop.eState.FIRST_CONTROLLERS && !m_bPopUpEnabled) continue;
				if(m_ButtonScriptArray[i].CheckForClick(mousePos))
				{
					m_bPressed = true;
				}
			}
			
			if(m_bDeleteActive)
			{
				for(int c=0;c<32;++c)
				{
					if(m_Cards[c].CheckForClick(mousePos))
					{
						m_bPressed = true;
					}
				}
			}
		}
		else if(e.type == EventType.MouseMove || e.type == EventType.MouseDrag)
		{
			for(int i=0;i<m_ButtonScriptArray.Length;++i)
			{
				if(m_bPopUpEnabled && i < (int)MainLoop.eState.FIRST_CONTROLLERS) continue;
				if(i == (int)MainLoop.eState.FIRST_CONTROLLERS && !m_bPopUpEnabled) continue;
				m_ButtonScriptArray[i].CheckForClick(mousePos);
			}
		}
	}

	/// <summary>
	/// Makes sure the cards are initialized, then puts tex on the button at index, not on a card.
	/// </summary>
	public void SetTexture(Texture2D tex, int index)
	{
		Debug.Log("tex is :" + tex.ToString() + " index is: " + index);
		Init();
		m_ButtonScriptArray[index].SetTexture(tex);
	}

	public override void SetActive(bool flag)
	{
		m_Root.gameObject.active = flag;
		for(int i=0;i<m_ButtonScriptArray.Length;++i)
		{
			m_ButtonScriptArray[i].SetActive(flag);
		}
		for(int i=0;i<m_Cards.Length;++i)
		{
			m_Cards[i].SetActive(flag);
		}
		m_TextBox.gameObject.SetActiveRecursively(flag);
	}


	
	/// <summary>
	/// Writes tile index of m_CustomTex and gives the card the texture. Tiles lie six per row from
	/// the top, 160 pixels square: index 7 is column 1, row 1, so its rectangle starts at (160,
	/// 1024 - 2*160 = 704). With no staged image (width 1) the same rectangle of m_OrigTex is
	/// copied back; otherwise the staged image is copied and the staging texture shrunk to 1x1.
	/// </summary>
	public void CreateCustomTex(int index)
	{
		int x = index % 6;
		int y = index / 6;
		if(m_ScaledAndCroppedTex.width <= 1)
		{
			Color[] pixels = m_OrigTex.GetPixels(x * 160, 1024 - (y + 1) * (160), 160, 160, 0);
			m_CustomTex.SetPixels(x * 160 ,1024 - (y + 1) * 160,160,160,pixels,0);
		}
		else
		{
			Debug.Log("load Texture");
			Debug.Log("texture loaded size is " + m_ScaledAndCroppedTex.width + "/" + m_ScaledAndCroppedTex.height);
			Debug.Log("try to get pixels");
			Color[] pixels = m_ScaledAndCroppedTex.GetPixels(0 ,0 , 160 ,160 ,0);
			Debug.Log("Done");
			
			Debug.Log("Try to set pixels");
			m_CustomTex.SetPixels(x * 160,1024 - (y + 1) * 160,160,160,pixels,0);
			Debug.Log("Done");
			
			m_ScaledAndCroppedTex.Resize(1, 1);
		}

		// Uploads the changed pixels before the card uses the texture.
		m_CustomTex.Apply();
		m_Cards[index].SetTexture(m_CustomTex);
	}

	public void ResetButtons()
	{
		m_bDeleteActive = false;
	}

	/// <summary>
	/// Writes pending changes when the application is paused.
	/// </summary>
	public void OnApplicationPause()
	{
		Save();
	}

	/// <summary>
	/// Writes customTex.png and the file-name array only when m_bSaveTex is set, clearing the flag
	/// first.
	/// </summary>
	public void Save()
	{
		if(m_bSaveTex)
		{
			Debug.Log("Save Photo Texture");
			m_bSaveTex = false;
			Helper.instance.SaveTexture(m_CustomTex, m_strDocPath + "customTex.png");
			Debug.Log("Saved Photo Texture");
			Helper.instance.SaveFileArray();
			Debug.Log("Saved File Array");
		}
		else
		{
			Debug.Log("no need to save Photo Texture");
		}
	}

	/// <summary>
	/// Draws one pass of the browser: directories, volumes, image files, a pannable and zoomable
	/// preview, a path field, and Cancel and Select. It returns -1 when Cancel is pressed and 0
	/// otherwise; results go back through location and the scroll refs, and on Select through
	/// m_bPhoto and m_bTextureSelected.
	/// </summary>
	public int FileBrowserWindows( ref string location, ref Vector2 directoryScroll, ref Vector2 fileScroll, ref Vector2 discScroll, ref Vector2 picScroll)
	{
		Event e = Event.current;
		// Tracks the mouse between drag events so the preview can pan by the amount moved since
		// the previous event.
		if(e.type == EventType.MouseDown)
		{
			m_vMouseDeltaBegin = e.mousePosition;
		}
		if(e.type == EventType.MouseDrag)
		{
			m_vMouseDeltaDrag = e.mousePosition - m_vMouseDeltaBegin;
			m_vMouseDeltaBegin = e.mousePosition;
			Debug.Log(m_vMouseDeltaDrag.ToString());
		}

		int ret = 0;
		FileInfo locationFile;
		locationFile = new FileInfo(location);
		DirectoryInfo locationDir;
		// A location naming a file is browsed from its folder.
		if( (locationFile.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
			locationDir = new DirectoryInfo(location);
		else
			locationDir = locationFile.Directory;


		if (GUI.Button (new Rect (10, 20, 410, 20), "Up one level")) {
			// Going up from C:\ does not request a new listing.
			if(location != "C:\\")
			{
				m_bLoadDirectories = true;
			}
			// A root has no parent and stays where it is.
			locationDir = locationDir.Parent ?? locationDir;
			location = locationDir.FullName;
		}

		// On failure the flag stays set, so the listing is retried on the next pass while the
		// warning shows.
		if(m_bLoadDirectories)
		{
			try
			{
				m_vCurrentDirectories = locationDir.GetDirectories();
				
				m_vCurrentFiles = locationDir.GetFiles();
				m_bLoadDirectories = false;
			}
			catch(System.Exception)
			{
				m_ErrorWarning = "You have no permissio to open this Directory";
			}

		}

		GUILayout.BeginArea(new Rect(10, 40, 200, 200));
		GUILayout.Label("Directories:");
		directoryScroll = GUILayout.BeginScrollView(directoryScroll, false, true);
		
		DirectoryInfo selectedDirectory = SelectDirectoryList(m_vCurrentDirectories, null, m_CustomStyleText) as DirectoryInfo;
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		// Picking a directory or volume moves there and requests a new listing on the next pass.
		if(selectedDirectory != null)
		{
			m_bLoadDirectories = true;
			location = selectedDirectory.FullName;
		}
		// Discs list
		GUILayout.BeginArea(new Rect(10, 260, 200, 80));
		GUILayout.Label("Volumes:");
		discScroll = GUILayout.BeginScrollView(discScroll, false, true);
		DirectoryInfo selectedDisc = SelectDiscList (m_DiscInfo, null, m_CustomStyleText) as DirectoryInfo;
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		if(selectedDisc != null)
		{
			m_bLoadDirectories = true;
			location = selectedDisc.FullName;
		}
		
		GUILayout.BeginArea(new Rect(220, 40, 200, 300));
		GUILayout.Label("Files:");
		fileScroll = GUILayout.BeginScrollView(fileScroll);
		FileInfo selectedFile = SelectFileList(m_vCurrentFiles, null, m_CustomStyleText) as FileInfo;
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		// Picking an image file starts loading it and hides the old preview until the new one
		// arrives.
		if( selectedFile != null)
		{
			location = selectedFile.FullName;
			
			if(checkForExtension(selectedFile))
			{
				if(selectedFile.Exists)
				{
					m_bShowPreview = false;
					m_bPreviewLoading = true;
					imageURL = new WWW("file://" + location);
				}
			}
			
		}
		// Once loaded, the preview size is chosen so its shorter side is 160 with the aspect ratio
		// kept: 640x480 gets 213x160, and 300x600 gets 160x320. Zoom is reset.
		if(m_bPreviewLoading)
		{
			if(imageURL.isDone)
			{
				m_bShowPreview = true;
				m_bPreviewLoading = false;
				m_PreviewTex = new Texture2D(160, 160);
				
				m_PreviewTex = imageURL.texture;
				m_PreviewTex.Apply();
				float width = m_PreviewTex.width;
				float height = m_PreviewTex.height;
				float targetWidth, targetHeight;
				
				// Images narrower or shorter than 160 are first scaled up so their shorter side is
				// 160.
				if( width < 160 && width < height)
				{
					m_PreviewTex = ScaleTexture(m_PreviewTex, 160, (int)(height / width * 160));
				}
				if(height < 160 && width >= height)
				{
					m_PreviewTex = ScaleTexture(m_PreviewTex, (int)(width / height * 160), 160);
				}
				if(width > height)
				{
					targetHeight = 160;
					targetWidth = targetHeight / height * width;
					
					m_fSourceHeight = 160 / m_ScreenResolutionModifier.x;
					m_fSourceWidth = m_fSourceHeight / height * width;
				}
				else
				{
					targetWidth = 160;
					targetHeight = targetWidth / width * height;
					
					m_fSourceWidth = 160 / m_ScreenResolutionModifier.x;
					m_fSourceHeight = m_fSourceWidth / height * width;
				}
				m_iResolutionChange = 0;
				m_vResolutionChange.x = 0;
				m_vResolutionChange.y = 0;
				m_iTargetWidth = (int)targetWidth;
				m_iTargetHeight = (int)targetHeight;
			}
		}

		if(m_bShowPreview)
		{
			// While the button is held over the preview, the last drag delta is added to the
			// scroll position and consumed.
			if(GUI.RepeatButton(new Rect(440, 60, 160, 160), string.Empty, m_DragStyle))
			{
				picScroll = picScroll + m_vMouseDeltaDrag;
				m_vMouseDeltaDrag = new Vector2(0, 0);
			}

			if(e.type == EventType.ScrollWheel)
			{
				// A positive wheel delta zooms in, a negative one zooms out.
				if(e.delta.y > 0)
				{
					ZoomIn();
				}
				if(e.delta.y < 0)
				{
					ZoomOut();
				}
			}

			m_PreviewOpt[0] = GUILayout.Width(m_iTargetWidth + (int)m_vResolutionChange.x);
			m_PreviewOpt[1] = GUILayout.Height(m_iTargetHeight + (int)m_vResolutionChange.y);

			GUILayout.BeginArea(new Rect(440, 60, 184, 184));
			// The wheel event is marked ignored so the scroll view below does not also scroll with
			// it.
			if(e.type == EventType.ScrollWheel)
			{
				e.type = EventType.Ignore;
			}
			picScroll = GUILayout.BeginScrollView(picScroll, true, true);
			GUILayout.Label(m_PreviewTex,m_PreviewOpt);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		
		GUILayout.BeginArea(new Rect(10, 350, 470, 30));
		string curloc = GUI.TextArea(new Rect(5, 5, 300, 20), location);
		DirectoryInfo	curlocinfo	= new DirectoryInfo(curloc);
		// An emptied path field leaves location as it was.
		if (curloc != string.Empty)
		{
			location = curloc;
		}
		
		// Cancel hides the preview and resets zoom and panning; FileBrowserWindow then closes the
		// window.
		if (GUI.Button (new Rect (310, 5, m_ButtonStyle.CalcSize(new GUIContent("Cancel")).x, m_ButtonStyle.CalcSize(new GUIContent("Cancel")).y), "Cancel"))
		{
			m_PreviewTex.Resize(1, 1);
			m_PreviewTex.Apply();
			ret = -1;
			m_iResolutionChange = 0;
			m_vResolutionChange.x = 0;
			m_vResolutionChange.y = 0;
			picScroll.x = 0;
			picScroll.y = 0;
		}

		locationFile = new FileInfo(location);
		if (GUI.Button (new Rect (320 + m_ButtonStyle.CalcSize(new GUIContent("Cancel")).x, 5, m_ButtonStyle.CalcSize(new GUIContent("Select")).x, m_ButtonStyle.CalcSize(new GUIContent("Select")).y), "Select"))
		{
			// Select needs an image extension, an existing file and a finished preview load. The
			// preview is rescaled to its zoomed size and the 160-square at the scroll offset is
			// cut out, counted from the top left like the scroll view; Update then stores it.
			if(checkForExtension(locationFile) && locationFile.Exists && imageURL != null && imageURL.isDone)
			{
				int scaleWidth = (int)(m_iTargetWidth + m_vResolutionChange.x);
				int scaleHeight = (int)(m_iTargetHeight + m_vResolutionChange.y);
				int cropOffsetX = (int)picScroll.x;
				int cropOffsetY = (int)picScroll.y;

				m_PreScaledTex = ScaleTexture(m_PreviewTex, scaleWidth, scaleHeight);
				m_ScaledAndCroppedTex = CropTexture(m_PreScaledTex, 160, 160, cropOffsetX, cropOffsetY);
				m_PreScaledTex.Resize(1, 1);
				m_bDeleteActive = false;
				m_bPhoto = true; 
				m_bTextureSelected = true;
			}
			else
			{
				m_ErrorWarning = "You selected an invalid File or Directory";
			}
		}
		
		GUILayout.EndArea();
		
		
		GUILayout.BeginArea(new Rect(10, 380, 410, 20));

		GUILayout.Label(m_ErrorWarning);
		GUILayout.EndArea();
		return ret;
	}
	
	/// <summary>
	/// Grows the preview by 5% of its base size per wheel step and caps it at the preview texture.
	/// Example: a base of 213x160 gives steps of 10.65 by 8, and once either side would reach the
	/// texture size, both jump to it.
	/// </summary>
	private void ZoomIn()
	{
		m_vResolutionChange.x += m_iTargetWidth * 0.05f;
		m_vResolutionChange.y += m_iTargetHeight * 0.05f;
		
		if(m_vResolutionChange.x + m_iTargetWidth >= m_PreviewTex.width ||
		  m_vResolutionChange.y + m_iTargetHeight >= m_PreviewTex.height)
		{
			m_vResolutionChange.x = m_PreviewTex.width - m_iTargetWidth;
			m_vResolutionChange.y = m_PreviewTex.height - m_iTargetHeight;
		}
		
	}
	
	/// <summary>
	/// Shrinks by the same 5% steps; if either side falls to the base size or below, both return to
	/// it, so the preview never gets smaller than the base.
	/// </summary>
	private void ZoomOut()
	{
		m_vResolutionChange.x -= m_iTargetWidth * 0.05f;
		m_vResolutionChange.y -= m_iTargetHeight * 0.05f;
		
		if(m_vResolutionChange.x <= 0 || m_vResolutionChange.y <= 0)
		{
			m_vResolutionChange.x = 0;
			m_vResolutionChange.y = 0;
		}
	}
	
	/// <summary>
	/// Resamples txSource into a new RGB24 texture of the target size with bilinear filtering,
	/// dropping alpha. Output pixel i is column i % targetWidth and row i / targetWidth, sampled at
	/// u = column / targetWidth and v = row / targetHeight, since sourceXInc reduces to 1 /
	/// targetWidth. Example: for a target 213 wide, i = 214 is column 1, row 1.
	/// </summary>
	private Texture2D ScaleTexture(Texture2D txSource,int targetWidth, int targetHeight) {
		Texture2D NewTx = new Texture2D(targetWidth,targetHeight, TextureFormat.RGB24, false);
		
		// Fetched only for its length, one entry per target pixel.
		Color[] pxls = NewTx.GetPixels( 0);
		
		float sourceXInc = ((1f/txSource.width) * ((float)txSource.width/ targetWidth));
		float sourceYinc = ((1f/txSource.height) * ((float)txSource.height/targetHeight));
		for (int i = 0; i< pxls.Length; i++)pxls[i]= txSource.GetPixelBilinear((sourceXInc * ((float)i% targetWidth)),(sourceYinc * Mathf.Floor((float)(i/(targetWidth)))));
		
		NewTx.SetPixels(pxls,0);
		NewTx.Apply();
		
		
		
		return NewTx;
	}
	
	/// <summary>
	/// Copies a targetWidth by targetHeight block into a new texture of the source's format,
	/// starting xOffset columns from the left and yOffset rows from the top of the source, as the
	/// scroll offsets count. The offsets must keep the block inside the source; RefreshPictures
	/// passes centred ones.
	/// </summary>
	private Texture2D CropTexture(Texture2D txSource, int targetWidth, int targetHeight, int xOffset, int yOffset) {
		Texture2D CroppedTex = new Texture2D(targetWidth, targetHeight, txSource.format, false);
		
		for(int i=0;i<targetHeight;++i)
		{
			// Rows are written and read top-down: i=0 is the top row of both, the source one
			// yOffset rows lower.
			for(int j=0;j<targetWidth;++j)
				CroppedTex.SetPixel(j, targetHeight-1-i, txSource.GetPixel(j + xOffset, txSource.height-1 - (i + yOffset)));		
		}
		
		CroppedTex.Apply();
		
		return CroppedTex;
	}
	
	/// <summary>
	/// Draws one button per volume and returns the clicked entry. Callers pass null as selected, so
	/// a click returns that entry and no click returns null.
	/// </summary>
	public object SelectDiscList(ICollection list, object selected, GUIStyle defaultStyle) 
	{
		foreach (DirectoryInfo entry in list)
		{
			if (GUILayout.Button(entry.ToString(), defaultStyle))
			{
				selected = (selected == entry) ? null : entry;
			}
		}
		
		return selected;
	}
	
	
	/// <summary>
	/// Same as SelectDiscList for directories, labelled with their full paths.
	/// </summary>
	public object SelectDirectoryList(DirectoryInfo[] list, object selected, GUIStyle defaultStyle) 
	{
		foreach (DirectoryInfo entry in list)
		{
			if (GUILayout.Button(entry.FullName, defaultStyle))
			{
				selected = (selected == entry) ? null : entry;
			}
		}
		return selected;
	}
	
	/// <summary>
	/// Lists only files that pass checkForExtension, labelled by name, and returns the clicked one
	/// or null.
	/// </summary>
	public object SelectFileList(FileInfo[] list, object selected, GUIStyle defaultStyle) 
	{
		foreach (FileInfo entry in list)
		{
			if(checkForExtension(entry))
			{
				if (GUILayout.Button(entry.Name, defaultStyle))
				{
					selected = (selected == entry) ? null : entry;
				}
			}
		}
		return selected;
	}

	/// <summary>
	/// GUI.Window callback. It passes the stored browser fields by ref, so the path and scroll
	/// positions survive between passes. On Cancel it closes the browser and sets m_bPhoto with the
	/// cancel flag for Update.
	/// </summary>
	public void FileBrowserWindow(int idx) {
		int res = FileBrowserWindows( ref m_FileLocation, ref m_vDirectoryScroll, ref m_vFileScroll, ref m_vDiscScroll, ref m_vPictureScroll);
		if(res == 1) {
			m_bFileBrowser = false;
		}
		else if(res == -1) {
			m_bFileBrowser = false;
			m_bFileBrowserCanceled = true;
			m_bPhoto = true;
		}
	}

	/// <summary>
	/// Used by the file list, when a file is picked and by Select.
	/// </summary>
	public bool checkForExtension(FileInfo fInfo)
	{
		// The same extensions as RefreshPictures, in any case.
		switch(fInfo.Extension.ToLower())
		{
		case ".png": 
			return true;
		case ".jpg": 
			return true;
		case ".jpeg": 
			return true;
		default:
			return false;
		}
	}
}
