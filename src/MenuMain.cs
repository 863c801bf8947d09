// This code belongs to the Main Menu of the game. You can set all options for the game here, like difficulty, sound, edition, etc.
using UnityEngine;
using System.Collections;
using System.IO;

public class MenuMain : MenuScript
{
		//reference to the GenericObjectsScript
	public GenericObjectsScript 			m_GenericObjectsScript 							= null;

		//reference to the BaseGamePlay
	public BaseGamePlay 					m_GamePlayScript								= null;

		//reference to the CreditsScript
	public MenuCredits 						m_CreditsScript 								= null;

		//reference to the HighScoreScript
	public MenuHighscores 					m_HighscoreScript 								= null;

		//reference to the SettingsScript
	public MenuGameSettings 				m_GameSettingsScript 							= null;

		//reference to the ResultScript
	public MenuResult						m_ResultScript 									= null;

		//reference to the PhotoMode
	public PhotoMode 						m_PhotoModeScript 								= null;

		//reference to the iAdventureScript
	public AdventureScript 					m_iAdventureScript 								= null;

		//reference to the MoreScript
	public MenuMore 						m_MoreScript 									= null;
	
		//screen colors
	public Color 							m_ClassicKids, m_TravelerPhoto 					= new Color();
	
		//current screen color
	private Color 							m_CurrentColor 									= new Color();
	
		//current edition
	private int 							m_iCurrentEdition;
	
		//fade out
	private	bool 							m_bFadeEditionTextInOrOut						= true;
	
		//reference to the TextMesh for choosing the edition
	public TextMesh 						ChooseEditionTextMesh							= null;
	
		//amount for fading the choose edtion text
	private float 							m_fAnimateEditionTextTimer						= 0.5f;
	
		//bool to active the text animationt
	private bool 							m_bAnimateEditionText;
	
		//activates animation of edition change
	private bool 							m_bEditionButtonAnimating 						= true;
	
		//amount to change the alpha of the button edition
	private float 							m_fEditionButtonTimer 							= 0.5f;
	
		//stores the current edition index
	private int 							oldEditionButtonIndex 							= -1;
	
		//stores the new edition index
	private int 							newEditionButtonIndex 							= -1;
	
		//status of the difficulty button, if false difficulty button is visible
	private bool 							m_bDifficultyOut;
	
		//useds to reload the text of the buttons
	private float 							m_fReloadTextTimer 								= 0;
	
		//bool to check if the credits button is hovered
	private bool 							m_bHoverCredits 								= false;
	
		//the icon textures
	public Texture2D[] 						m_IconSetTextures;
	
		//reference to the camera
	public Camera 							m_Cam 											= null;
	
	private bool 							m_bFadeSound 									= false;
	private float 							m_fSoundVolume; 
	
	
		//start method
	public override void Start()
	{
			//store the current mouse position
		m_vOldMousePos = Input.mousePosition;
		
		// Seeds edition 1 on first run, so the later reads of "edition" without a default get a
		// value from 1 to 4.
		if( !PlayerPrefs.HasKey( "edition" ) )
		{
			PlayerPrefs.SetInt( "edition", 1 );
		}
		
		//get the last playes edition
		int iEdition = PlayerPrefs.GetInt( "edition", 1 );
		
			//set edition accordingly
		m_GenericObjectsScript.SetStartTexture( iEdition-1 );
		newEditionButtonIndex = iEdition;

		//initialize custom photo mode folder
		DirectoryInfo photoDir = new DirectoryInfo( Helper.instance.GetPersistentDataDirectory() + "/My Photos" );
		// The readme files are written only when the photo folder is first created, and only on
		// macOS; an existing folder is never refilled.
		if ( !photoDir.Exists )
		{
			photoDir.Create();
			
			if( Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor )
			{
				//Create Readme Subfolder
				DirectoryInfo directoryReadme = new DirectoryInfo( Helper.instance.GetPersistentDataDirectory() + "/My Photos/Readme");
				directoryReadme.Create();

				//save readme.txt
				TextAsset assetfileReadme = (TextAsset)Resources.Load("readme_de");
				// Each readme is copied only if it is not there yet, so files the player has
				// edited are left as they are.
				if(!FileUtilities.FileExists( directoryReadme.FullName + "/readme_de.txt" ))
				{
					FileUtilities.WriteFile( directoryReadme.FullName + "/readme_de.txt", assetfileReadme.bytes);
				}
				
				TextAsset assetfileReadmeEn = (TextAsset)Resources.Load("readme_en");
				if(!FileUtilities.FileExists( directoryReadme.FullName + "/readme_en.txt" ))
				{
					FileUtilities.WriteFile( directoryReadme.FullName + "/readme_en.txt", assetfileReadmeEn.bytes);
				}
				
				TextAsset assetfileReadmeFr = (TextAsset)Resources.Load("readme_fr");
				if(!FileUtilities.FileExists( directoryReadme.FullName + "/readme_fr.txt" ))
				{
					FileUtilities.WriteFile( directoryReadme.FullName + "/readme_fr.txt", assetfileReadmeFr.bytes);
				}
				
				TextAsset assetfileReadmeIt = (TextAsset)Resources.Load("readme_it");
				if(!FileUtilities.FileExists( directoryReadme.FullName + "/readme_it.txt" ))
				{
					FileUtilities.WriteFile( directoryReadme.FullName + "/readme_it.txt", assetfileReadmeIt.bytes);
				}
				
				TextAsset assetfileReadmeEs = (TextAsset)Resources.Load("readme_es");
				if(!FileUtilities.FileExists( directoryReadme.FullName + "/readme_es.txt" ))
				{
					FileUtilities.WriteFile( directoryReadme.FullName + "/readme_es.txt", assetfileReadmeEs.bytes);
				}
			}
		}
		
		m_iCurrentEdition = iEdition;
		
			//sets the alpha amount of each edition button
		for( int i=1; i<5; i++ )
		{
			// Every edition button except the saved one starts half transparent, matching where
			// the cross fade in Update leaves them.
			float fFade = 0.5f;
			if( i == iEdition )
				fFade = 1;
				
			Object[] rObj = m_ButtonScriptArray[i+8].m_Root.GetComponentsInChildren( typeof( Renderer ) );
			Color col = Color.white;
			
			foreach( Object rend in rObj )
			{
				col = ((Renderer)rend).material.color;
				col.a = fFade;
				((Renderer)rend).material.color = col;
			}
		}
		
		// Editions 1 and 2 share one screen color and 3 and 4 share the other.
		if( m_iCurrentEdition == 1 || m_iCurrentEdition == 2 )
		{
			m_CurrentColor = m_ClassicKids;
		}
		else
		{
			m_CurrentColor = m_TravelerPhoto;
		}
		
		ChooseEditionTextMesh.text = Helper.instance.GetLoca( "main_menu_choose_editions" );
		ChooseEditionTextMesh.renderer.material.color = new Color( m_CurrentColor.r, m_CurrentColor.g, m_CurrentColor.b, 1 );
		
		m_Root = transform;
		m_bInit = true;
		m_GenericObjectsScript.Init();
		
		StartFadeIn();
	}
	
		//ongui method
	public override void OnGUI()
	{
		// OnGUI can run before Start, so initialization is forced here; StartFadeOut does the
		// same.
		if( !m_bInit )
		{
			Start();
		}
		
		Vector3 vMousePos = CorrectMouseInput( Input.mousePosition );
		
		Event e = Event.current;
		
			//magic: if block input is true -> do nothing
		if( m_bBlockInput )
		{
			return;
		}
		
			//if mouse released
		if( e.type == EventType.MouseUp )
		{			
				//checkvariable if a button was pressed
			if( m_bPressed )
			{
				Debug.Log( vMousePos );
					
					//check if a menu button was pressed
				for( int index=0; index<m_ButtonScriptArray.Length; index++ )
				{	
					// Inactive buttons are skipped so hidden buttons, like a hidden difficulty
					// button, cannot be released on.
					if( !m_ButtonScriptArray[index].m_Root.gameObject.active )
						continue;
						
					if( m_ButtonScriptArray[index].CheckForClick( vMousePos ) )
					{
						if( m_ButtonScriptArray[index] is WischButtonScript )
						{
							//up for wisch buttons
							m_ButtonScriptArray[index].StartAnimation( "up" + Helper.instance.GetDirectionPostFix() );
							// Uses the index stored on mouse down rather than the index found
							// under the pointer, so the release triggers the button where the
							// swipe began; a press that began on another button counts here.
							ButtonClicked( m_ButtonScriptArray[m_WischButtonPressedIndex >= 0 ? m_WischButtonPressedIndex : index].m_strIdent );
						}
						else
						{
							Debug.Log( "Button " + index + " clicked" );
							// Only the first nine buttons play a pressed animation here; the
							// edition buttons above slot 8 animate in ButtonClicked instead.
							if( index < 9)
								m_ButtonScriptArray[index].StartAnimation( "pressed" + Helper.instance.GetDirectionPostFix() );
						}
						m_iButtonIndex = index;
						Debug.Log( "try to play sound" );
						Helper.instance.PlaySound( (int)MainLoop.eSound.CLICK );
						// Blocking input after a click stops further clicks until the next fade in
						// clears the block.
						m_bBlockInput = true;
						m_bAnimating = true;
					}									
				}
			
				//credits button is not normal, so we handle it in here, top right corner button
				if( ( 1024 - vMousePos.x ) + vMousePos.y < 170 && vMousePos.x <= 1024 && vMousePos.y >= 30 )
				{
					Debug.Log( "Credits Pressed" );
					m_iNextScene = 30;
					m_bBlockInput = true;
					StartFadeOut();
				}
				m_bPressed = false;
				m_WischButtonPressedIndex = -1;
			}
		}
		else if( e.type == EventType.MouseDown )
		{
			//check for mouse pressed on buttons
			for( int index=0; index<m_ButtonScriptArray.Length; index++ )
			{
				if( m_ButtonScriptArray[index].CheckForClick( vMousePos ) )
				{
					//set pressed true -> so we can release on every button
					m_bPressed = true;
					if( m_ButtonScriptArray[index] is WischButtonScript )
					{
						m_PressedLocation = vMousePos;
						//store the index of the wisch button
						m_WischButtonPressedIndex = index;
						
					}
				}
				//credits button is not normal, so we handle it in here
				if( ( 1024 - vMousePos.x ) + vMousePos.y < 170 && vMousePos.x <= 1024 && vMousePos.y >= 30 )
				{
					Debug.Log( "Credits Pressed" );
					m_bPressed = true;
				}
			}
		}
		else if( e.type == EventType.MouseMove || e.type == EventType.MouseDrag )
		{			
				//check for hovering
			for( int index=0; index<m_ButtonScriptArray.Length; index++ )
			{
				Vector3 vPosOfButton = vMousePos;
				if( index == 8 )
					vPosOfButton += new Vector3( 0, 90, 0 );
				m_ButtonScriptArray[index].CheckForClick( vMousePos );
			}
			
			//check pressed state
			//since we have wisch buttons we need to wait for the or down
			if( m_bPressed && m_WischButtonPressedIndex >= 0 )
			{
				if( m_ButtonScriptArray[m_WischButtonPressedIndex] is WischButtonScript )
				{
					// Button 8 is swiped sideways and reacts to x; all other wisch buttons react
					// to vertical movement in y. Either way the pointer must move more than 10
					// units.
					if( m_WischButtonPressedIndex != 8 )
					{
						if( ( vMousePos.y - m_PressedLocation.y ) > 10 )
						{
							//go up
							m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation( "up" + Helper.instance.GetDirectionPostFix() );
							ButtonClicked( m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent );
							// Clearing the index and pressed flag makes one drag fire at most one
							// change.
							m_WischButtonPressedIndex = -1;
							m_bPressed = false;
						}
						else if( ( vMousePos.y - m_PressedLocation.y ) < -10 )
						{
							//go down
							m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation( "down" + Helper.instance.GetDirectionPostFix() );
							ButtonClicked( m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent );
							m_WischButtonPressedIndex = -1;
							m_bPressed = false;
						}
					}
					else
					{
						if( m_WischButtonPressedIndex == 8 )
						{
							if( ( vMousePos.x - m_PressedLocation.x ) > 10 )
							{
								//go up
								m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation( "up" + Helper.instance.GetDirectionPostFix() );
								ButtonClicked( m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent );
								m_WischButtonPressedIndex = -1;
								m_bPressed = false;
							}
							else if( ( vMousePos.x - m_PressedLocation.x ) < -10 )
							{
								//go down
								m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation( "down" + Helper.instance.GetDirectionPostFix() );
								ButtonClicked( m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent );
								m_WischButtonPressedIndex = -1;
								m_bPressed = false;
							}
						}
					}
				}
			}
		}
	}
	
		//update method
	public override void Update()
	{
			//if aspect ratio changed -> do aspect correction
		if( m_iCurrentScreenWidth != Screen.width || m_iCurrentScreenHeight != Screen.height )
		{
			m_iCurrentScreenWidth 		= Screen.width;
			m_iCurrentScreenHeight 		= Screen.height;
			// Mouse positions are corrected through the aspect correction, so it has to be redone
			// before any hit tests when the window size changes.
			InitAspectCorrection();
		}
		
		//magic, this is hard, but gui command is called while mouse is down and hovering over any button, so we need a way to check if mouse is up here
		//use manual timer to reload the loca so the player has time to see the push of the button
		if( m_fReloadTextTimer > 0 )
		{
			m_fReloadTextTimer -= Time.deltaTime;
			
			// The language reload waits 0.35 seconds after the click, giving the button press
			// animation time to show before the text changes.
			if( m_fReloadTextTimer <= 0 )
			{
				//get and reload loca !
				Helper.instance.LoadLoca();
				
				//reload buttons, so the text change
				for( int i=0; i<m_ButtonScriptArray.Length; i++ )
				{
					m_ButtonScriptArray[i].ReloadText();
				}
				
				//reload highscores, so the text change
				m_HighscoreScript.ReloadText();
			}
		}
		
		if( m_bFadeSound )
		{
			// Volume rises by half the frame time, so going from 0 to 1 takes about two seconds;
			// it is clamped at 1, and only then does the fade stop.
			m_fSoundVolume += Time.deltaTime / 2;
			if( m_fSoundVolume >= 1 )
			{
				m_fSoundVolume = 1;
				m_bFadeSound = false;
			}
			Helper.instance.SetSoundVolume( m_fSoundVolume );
		}
			
			
		if( m_bEditionButtonAnimating )
		{
				//get current edition
			int iIndex = PlayerPrefs.GetInt( "edition" );
			
			m_iCurrentEdition = iIndex;
			
				//update timer
			m_fEditionButtonTimer -= Time.deltaTime;
			
			if( m_iCurrentEdition == 1 || m_iCurrentEdition == 2 )
			{
				m_CurrentColor = m_ClassicKids;
			}
			else
			{
				m_CurrentColor = m_TravelerPhoto;
			}
			
				//set title color to new editions color
			ChooseEditionTextMesh.renderer.material.color = new Color( m_CurrentColor.r, m_CurrentColor.g, m_CurrentColor.b, 1 );
			
				//animate old button away
			float fAlpha = 0;
			if( oldEditionButtonIndex >= 0 )
			{
				// Old edition button fades from 1 toward 0.5 as the timer runs from 0.5 down to 0,
				// e.g. timer 0.25 gives alpha 0.75; the timer can go slightly below 0 on the last
				// frame, so alpha can end just under 0.5.
				fAlpha = 1 - ( 0.5f - m_fEditionButtonTimer );
				// Edition buttons sit at array index edition+8, so editions 1 to 4 map to slots 9
				// to 12; slot 8 is the continue button.
				Object[] rObj = m_ButtonScriptArray[oldEditionButtonIndex+8].m_Root.GetComponentsInChildren( typeof( Renderer ) );
				Color col = Color.white;
				
				foreach( Object rend in rObj )
				{
					col = ((Renderer)rend).material.color;
					col.a = fAlpha;
					((Renderer)rend).material.color = col;
				}
			}
			
				//animate new button to visible
			if( newEditionButtonIndex >= 0 )
			{
				// New edition button fades from 0.5 toward 1 over the same 0.5 seconds, e.g. timer
				// 0.25 gives alpha 0.75, mirroring the old button.
				fAlpha = 0.5f + ( 0.5f - m_fEditionButtonTimer );
				Object[] rObj = m_ButtonScriptArray[newEditionButtonIndex+8].m_Root.GetComponentsInChildren( typeof( Renderer ) );
				Color col = Color.white;
				
				foreach( Object rend in rObj )
				{
					col = ((Renderer)rend).material.color;
					col.a = fAlpha;
					((Renderer)rend).material.color = col;
				}
			}
			
				//set bActive to false if timer reached 0
			if( m_fEditionButtonTimer <= 0 )
			{
				// The timer is reset to 0.5 so the next edition change starts a full cross fade.
				m_bEditionButtonAnimating = false;
				m_fEditionButtonTimer = 0.5f;
			}

			//animate overall menu
			for( int i=1; i<5; i++ )
			{
				// Keeps each edition label's own alpha and changes only its color to the current
				// edition's color.
				m_ButtonScriptArray[8+i].m_TextMesh.renderer.material.color = new Color( m_CurrentColor.r, m_CurrentColor.g, m_CurrentColor.b, m_ButtonScriptArray[8+i].m_TextMesh.renderer.material.color.a );
			}
		}
		
		//===============================================================
		//==== handle default hovering for layer version renderering ====
		//===============================================================
		Vector3 vMousePos = CorrectMouseInput( Input.mousePosition );

		for( int i=0; i<m_ButtonScriptArray.Length; i++ )
		{
			//magix boolean -> don't hover edition buttons while ansiming -> because we don't know which is correct hover color
			if( !m_bAnimating )
			{
				// Comparing against i-8 skips hover emission for the currently selected edition
				// button, so it keeps its selected look; only slots above 8 get the emission
				// change.
				if( ( newEditionButtonIndex != ( i-8 ) && m_ButtonScriptArray[i].CheckForHover( vMousePos ) ) )
				{
					if( i > 8 )
						m_ButtonScriptArray[i].m_ButtonObject.renderer.material.SetColor( "_Emission", new Color( 0.65f, 0.65f, 0.65f ) );
				}
				else
				{
					if( i > 8 )
						m_ButtonScriptArray[i].m_ButtonObject.renderer.material.SetColor( "_Emission", new Color( 0.5f , 0.5f, 0.5f ) );
				}
			}
		}

		//credits button is not normal, so we handle it in here, top right corner button
		if( ( 1024 - vMousePos.x ) + vMousePos.y < 170 && vMousePos.x <= 1024 && vMousePos.y >= 30 )
		{
			m_bHoverCredits = true;
			m_GenericObjectsScript.SetToolTip( Helper.instance.GetLoca( "tool_credits" ) );
			m_GenericObjectsScript.m_Icon.renderer.material.SetColor( "_Emission", new Color( 0.75f, 0.75f, 0.75f ) );
		}
		else
		{
			if( m_bHoverCredits )
			{
				m_bHoverCredits = false;
				m_GenericObjectsScript.UnSetToolTip();
			}
			//without handling the else, the mouse can go away fastly and the shader doesnt lose emission
			m_GenericObjectsScript.m_Icon.renderer.material.SetColor( "_Emission", new Color( 0.5f, 0.5f, 0.5f ) );
		}
		
		m_vOldMousePos = Input.mousePosition;
		
		base.Update();
		
		ChooseEditionTextMesh.text = Helper.instance.GetLoca( "main_menu_choose_editions" );
		
		//fade in edition text
		if( m_bAnimateEditionText && !m_bAnimating && !m_bFadeEditionTextInOrOut )
		{
			m_fAnimateEditionTextTimer -= Time.deltaTime;
			Color col = ChooseEditionTextMesh.renderer.material.color;
			// Fade in runs alpha from 0 to 1 as the timer drops from 0.5 to 0, e.g. timer 0.25
			// gives alpha 0.5; the final branch pins alpha to exactly 1 so the text never stays
			// partly transparent.
			col.a = 1 - ( m_fAnimateEditionTextTimer * 2 );
			ChooseEditionTextMesh.renderer.material.color = col;
			if( m_fAnimateEditionTextTimer <= 0 )
			{
				m_bAnimateEditionText = false;
				m_fAnimateEditionTextTimer = 0.5f;
				col.a = 1;
				ChooseEditionTextMesh.renderer.material.color = col;
			}
		}
		//fade out edition text
		if( m_bAnimateEditionText && m_bAnimating  && m_bFadeEditionTextInOrOut )
		{
			Debug.Log("Fade Out Title");
			// Fade out runs 1.2 times faster than fade in, so it ends after about 0.42 seconds
			// instead of 0.5; alpha is timer*2 and is pinned to 0 at the end.
			m_fAnimateEditionTextTimer -= Time.deltaTime * 1.2f;
			Color col = ChooseEditionTextMesh.renderer.material.color;
			col.a = m_fAnimateEditionTextTimer * 2;
			ChooseEditionTextMesh.renderer.material.color = col;
			if( m_fAnimateEditionTextTimer <= 0 )
			{
				m_fAnimateEditionTextTimer = 0.5f;
				m_bAnimateEditionText = false;
				col.a = 0;
				ChooseEditionTextMesh.renderer.material.color = col;
			}
		}
	}
	
		//start fade out method -> override for additional animations
	public override void StartFadeOut()
	{
		if( !m_bInit )
		{
			Start();
		}
		
		m_bFadeEditionTextInOrOut = true;
		m_bAnimateEditionText = true;
		
		// The difficulty button is hidden while the base fade out runs so it does not animate back
		// in, and is then made active again so later fade ins still find it.
		if( m_bDifficultyOut )
		{
			m_ButtonScriptArray[5].SetActive( false );
		}
		
		base.StartFadeOut();
		
		if( m_bDifficultyOut )
		{
			m_ButtonScriptArray[5].SetActive( true );
		}
		
			//if new game start pressed, fade title away
		if( m_iNextScene == 0 )
		{
			Debug.Log( "m_iNextScene == 0 fade title out" );
			m_GenericObjectsScript.FadeOut();
		}
		
			//fade triangle away
		m_GenericObjectsScript.FadeTriangleOut();
	
		switch( m_iNextScene )
		{
			case 0:
				Debug.Log( "Load Game" );
				//fade in game script
				m_GamePlayScript.StartFadeIn();
			break;
			
			case 1:
				Debug.Log( "FAde in of GameplayScript" );
				m_GenericObjectsScript.FadeOut();
			break;

			//fadeout for more screen
			case 2:
				Debug.Log( "FAde in of GameplayScript" );
				m_GenericObjectsScript.FadeOut();
			break;

			//fade out for photo mode
			case 3:
				m_GenericObjectsScript.FadeOut();
			break;
			
			case 4:
				Debug.Log("Fade In Photo Mode");
			break;
			
			case 30:
				Debug.Log("Start Fade In of Credits");
			break;

			default:
			break;
		}
	}
	//get the currently saved edition as int(1-4)
	public int GetEdition()
	{
		// Returns 0 only when no edition has been saved; callers then get -1 after subtracting 1,
		// which counts as a built in set because it is below 3.
		return PlayerPrefs.GetInt("edition", 0);
	}

		//fade out done method -> override for additional animations
	public override void FadeOutDone()
	{
		switch( m_iNextScene )
		{
				//continue game -> show game script
			case 0:

				// Saved editions run 1 to 4, while card sets and backgrounds are indexed from 0;
				// values 0 to 2 choose a built in icon set and 3 uses the player's own photo
				// texture.
				int gameModeEdition = GetEdition() - 1;
				
				Debug.Log( "Load Game" );
				if( gameModeEdition < 3 )
				{
					string filename = string.Empty;
					if( gameModeEdition == 0)
						filename = "game_icoset_classic";
					else if(gameModeEdition == 1)
						filename = "game_icoset_kids";
					else if(gameModeEdition == 2)
						filename = "game_icoset_biz";
						
					m_GamePlayScript.SetGameCardTexture( (Texture2D)Resources.Load( filename ) );
				}
				else
				{
					m_GamePlayScript.SetGameCardTexture( m_PhotoModeScript.GetCustomTexture() );
				}
				
				//adjust backgrounds
				m_GenericObjectsScript.SetBackgroundTextures( gameModeEdition );
				
					//set edition in helper
				Helper.instance.SetEdition( gameModeEdition );
				
				m_GamePlayScript.LoadGame();
				
				
				m_GenericObjectsScript.SetActiveScript( m_GamePlayScript );
				Debug.LogError( "Set Edition Background Texture") ;
				SetActive( false );
			break;
			
				//new game button pressed
			case 1:
				Debug.Log( "Start Game" );
				
					//start iAdventure or standard
				//first in list is mode -> 0 = one c/o, 1 = iAdventure, 2 = two player
				int iMode = ((WischButtonScript)m_ButtonScriptArray[4]).GetIndex();

				
					//how many players?
				int iPlayers = 1;
				if( iMode == 2 )
				{
					iPlayers = 2;
				}
				
					//second in list is difficulty, which means the game surface we vant to get
				int iDifficulty = ((WischButtonScript)m_ButtonScriptArray[5]).GetIndex();
				// Difficulty 0 gives a 4x4 board of 16 cards, 1 gives 6x6 with 36 and 2 gives 8x8
				// with 64; any other index falls back to 4x4.
				int iWidth = 4;
				int iHeight = 4;			
				if( iDifficulty == 1 )
				{
					iWidth = 6;
					iHeight = 6;
				}
				else if( iDifficulty == 2 )
				{
					iWidth = 8;
					iHeight = 8;
				}
				
				
				int iEdition = PlayerPrefs.GetInt( "edition" )-1;
				if( iEdition < 3)
				{
					string filename = string.Empty;
					if( iEdition == 0)
						filename = "game_icoset_classic";
					else if(iEdition == 1)
						filename = "game_icoset_kids";
					else if(iEdition == 2)
						filename = "game_icoset_biz";
						
					m_GamePlayScript.SetGameCardTexture( (Texture2D)Resources.Load( filename ) );
				}
				else
				{
					m_GamePlayScript.SetGameCardTexture(m_PhotoModeScript.GetCustomTexture());
				}
				
				//adjust backgrounds
				m_GenericObjectsScript.SetBackgroundTextures( iEdition );
				
					//set edition in helper
				Helper.instance.SetEdition( iEdition );
				
				if( iMode == 1 )
				{
					m_iAdventureScript.StartNewAdventure();
				}
				else
				{
					Debug.Log(iPlayers + "players");
					m_GamePlayScript.InitializeGame( iWidth, iHeight, iPlayers );
				}
				
				m_GenericObjectsScript.SetActiveScript( m_GamePlayScript );
				SetActive( false );
			break;
			
			case 2:
				m_MoreScript.SetActive( true );
				SetActive( false );
				m_GenericObjectsScript.SetActiveScript( m_MoreScript );
				m_MoreScript.StartFadeIn();
			break;
			
				//photo mode button pressed
			case 3:
				m_PhotoModeScript.SetActive( true );
				SetActive( false );
				m_GenericObjectsScript.SetActiveScript( m_PhotoModeScript );
				m_PhotoModeScript.StartFadeIn();
			break;
			
				//highscore button pressed
			case 4:
				m_HighscoreScript.SetActive( true );
				SetActive( false );
				m_HighscoreScript.SetNextScene( (int)MainLoop.eState.MENU_MAIN );
				m_GenericObjectsScript.SetActiveScript( m_HighscoreScript );
				m_HighscoreScript.StartFadeIn();
			break;

			case 30:
				m_CreditsScript.SetActive( true );
					//if this is false the menu won't fade in correctly
				SetActive( false );
				m_GenericObjectsScript.SetActiveScript( m_CreditsScript );
				m_CreditsScript.StartFadeIn();
			break;

				//quit the application
			case 50:
				SetActive( false );
				Application.Quit();
			break;
			
			default:
			break;
		}
		
			//disable this menu, cause we want to show the game script
		SetActive( false );
	}
	
		//button clicked method -> override for additional button changes
	public override void ButtonClicked( string strIdent )
	{
		Debug.Log( "Button Pressed Ident is " + strIdent );
		
			//New Game button clicked.. fade out and show game script ( fade in via fade out done method )
		if( strIdent == "continue" )
		{
			Debug.Log( "continue" );
			m_iNextScene = 0;
			m_GenericObjectsScript.SetNextSceneIdent( 0 );
			StartFadeOut();
			
		}
		else if( strIdent == "newgame" )
		{
			m_iNextScene = 1;
			m_GenericObjectsScript.SetNextSceneIdent( 1 );
			StartFadeOut();
		}
		

		
			//save language index
		else if( strIdent == "language" )
		{
			int iIndex = ((WischButtonScript)m_ButtonScriptArray[7]).GetIndex();
			PlayerPrefs.SetInt( "lang", iIndex );
			m_fReloadTextTimer = 0.35f;
			
		}
		
			//save edition index 
		else if( strIdent == "edition" )
		{
				//get index
			int iIndex = ((WischButtonScript)m_ButtonScriptArray[8]).GetIndex();
			PlayerPrefs.SetInt( "edition", iIndex );
		}
		
			//save game mode in playerprefs AND, if iAdventure show/hide difficulty button accordingly
		else if( strIdent == "gamemode" )
		{
			int iIndex = ((WischButtonScript)m_ButtonScriptArray[4]).GetIndex();
			
				//game mode iAdventure is selected! hide difficulty button
			if( iIndex == 1 && !m_bDifficultyOut )
			{
				m_ButtonScriptArray[5].StartAnimation( "out" + Helper.instance.GetDirectionPostFix() );
				m_bDifficultyOut = true;
			}
			if( iIndex != 1 && m_bDifficultyOut )
			{
				m_ButtonScriptArray[5].StartAnimation( "in" + Helper.instance.GetDirectionPostFix() );
				m_bDifficultyOut = false;
			}
			
			//save game mode in playerprefs
			PlayerPrefs.SetInt( "gamemode", iIndex );
		}
		
			//save difficulty level in playerprefs
		else if( strIdent == "difficulty" )
		{
			int iIndex = ((WischButtonScript)m_ButtonScriptArray[5]).GetIndex();
			
			//save difficulty level in playerprefs
			PlayerPrefs.SetInt( "difficulty", iIndex );
			
		}
		
			//exit application
		else if( strIdent == "exit" )
		{
				// Scene 50 makes FadeOutDone quit the application once the fade has finished.
				m_iNextScene = 50;
				m_GenericObjectsScript.FadeOut();
				StartFadeOut();
		}
		
			//show highscores
		else if( strIdent == "highscores" )
		{
			m_iNextScene = 4;
			StartFadeOut();
		}
		
			//show more screen
		else if( strIdent == "more" )
		{
			m_iNextScene = 2;
			StartFadeOut();
		}
		
			//show photo mode
		else if( strIdent == "photomode" )
		{
			m_PhotoModeScript.ResetButtons();
			m_iNextScene = 3;
			StartFadeOut();
		}
		
		//play sound
		else if( strIdent == "sound" )
		{
			int iIndex = ((WischButtonScript)m_ButtonScriptArray[6]).GetIndex();
			Debug.Log( "sound index is " + iIndex );
			PlayerPrefs.SetInt( "sound", iIndex );
			// Sound indices 0 and 2 turn background music on, while 0 and 1 fade the effect volume
			// up and any other index mutes it, so the two settings are set independently by one
			// index.
			Helper.instance.PlayBackgroundSound( iIndex == 0 || iIndex == 2 );
			if( iIndex == 0 || iIndex == 1 )
			{
				m_fSoundVolume = Helper.instance.GetSoundVolume();
				m_bFadeSound = true;
			}
			else
			{
				Helper.instance.SetSoundVolume( 0 );
			}
		}

		//change the current edition
		else if( strIdent.Contains( "edition_" ) )
		{
				//get index
				string substr = strIdent.Substring( strIdent.Length-1, 1 );
				Debug.Log( "Substring is " + substr );
				// Takes only the last character of the ident, so this relies on idents like
				// "edition_3" with a single digit; a non digit ending makes Convert.ToInt32 throw.
				int iIndex = System.Convert.ToInt32( substr );
			
				//get old
				int iOldIndex = PlayerPrefs.GetInt( "edition", 0 );
			
				Debug.Log( "index is " + iIndex + " and oldindex is " + iOldIndex );
			
				//different buttons pressed?
				if( iOldIndex != iIndex )
				{
					// Nothing is animated or saved when the same edition is picked again.
					m_GenericObjectsScript.SetBackgroundTextures( iIndex-1 );
					
				//process opacity
				newEditionButtonIndex = iIndex;
				oldEditionButtonIndex = iOldIndex;
				
				m_bEditionButtonAnimating = true;
				
					//start in animation for new edition button
				m_ButtonScriptArray[iIndex+8].StartAnimation( "pressed" + Helper.instance.GetDirectionPostFix() );
				// The old button's "repressed" animation is played after the new one's "pressed",
				// so both change together.
				m_ButtonScriptArray[iOldIndex+8].StartAnimation( "repressed" + Helper.instance.GetDirectionPostFix() );
				
				//safe in playerprefs
				PlayerPrefs.SetInt( "edition", iIndex );

				}
		}
		
	}
		
		//fade in method -> override for additional animations
	public override void FadeIn()
	{
			//if we have a gamemode which has the difficulty hidden .. keep it hidden
		Debug.Log("Start Fade in of gernerics");
		// Adventure mode, gamemode 1, keeps the difficulty button hidden when the menu comes back.
		if( PlayerPrefs.GetInt( "gamemode", 0 ) == 1 )
		{
			m_bDifficultyOut = true;
		}
		
		if( !m_bAnimating )
		{
			m_bBlockInput = false;
			m_bAnimating = true;
			m_bFadeIn = false;
			
			m_bAnimateEditionText = true;
			
			m_Root.position = new Vector3( 0, 0, 0 );
			
				//get current edition
			int iEdition = PlayerPrefs.GetInt( "edition" );
			Debug.LogError( "Edition " + iEdition + " is selected" );
			
			//start animation for all buttons, except difficulty button, skip it when animating out
			for( int i=0; i<m_ButtonScriptArray.Length; i++ )
			{
					//don't animate difficulty button when game mode says its out
				if( m_ButtonScriptArray[i].IsActive() )
				{
					if( i != 5 || !m_bDifficultyOut )
					{
						m_ButtonScriptArray[i].StartAnimation( "in" + Helper.instance.GetDirectionPostFix() );
					}
					
					// The saved edition's button also plays the "in_big" animation, which starts
					// after its "in" animation.
					if( iEdition+8 == i )
					{
						m_ButtonScriptArray[i].StartAnimation( "in_big" + Helper.instance.GetDirectionPostFix() );
					}
				}
			}
			
			//anim additional buttons
			for( int i=0; i<m_AdditionalAnimationArray.Length; i++ )
			{
				m_AdditionalAnimationArray[i].StartAnimation( "in" + Helper.instance.GetDirectionPostFix() );
			}
			
			m_GenericObjectsScript.FadeIn();
		}

		Debug.Log("1");
		//get and set game mode
		((WischButtonScript)m_ButtonScriptArray[4]).SetIndex( PlayerPrefs.GetInt( "gamemode", 0 ) );
		Debug.Log("2");
		//get and set difficulty level
		((WischButtonScript)m_ButtonScriptArray[5]).SetIndex( PlayerPrefs.GetInt( "difficulty", 0 ) );
		Debug.Log("3");
		//get and set sound
		((WischButtonScript)m_ButtonScriptArray[6]).SetIndex( PlayerPrefs.GetInt( "sound", 0 ) );
		// Replaying the sound and language clicks applies the saved settings again on every fade
		// in.
		ButtonClicked("sound");
		Debug.Log("4");
		//get and set language
		Debug.Log("lang index is " + PlayerPrefs.GetInt( "lang", -1));
		((WischButtonScript)m_ButtonScriptArray[7]).SetIndex( PlayerPrefs.GetInt( "lang", 0 ) );

		ButtonClicked( "language" );
		Debug.Log("5");
	}
		
		//start fade in method -> override for additional animations
	public override void StartFadeIn()
	{	
			//make the title invisible before fade in, otherwise click the menu button would make the small title visible for a very short time
		Color col = ChooseEditionTextMesh.renderer.material.color;
		// The title starts fully transparent so it does not flash before its fade in.
		col.a = 0;
		ChooseEditionTextMesh.renderer.material.color = col;
	
		//set edition
		int iEditionIndex = PlayerPrefs.GetInt( "edition" );
		m_GenericObjectsScript.SetBackgroundTextures( iEditionIndex-1 );
	
		m_bAnimateEditionText = true;
		m_bFadeEditionTextInOrOut = false;
	
		//fade in backgrounds
		m_GenericObjectsScript.FadeIn();
	
		base.StartFadeIn();
		
		// Button 8, the continue button, is shown only while a saved game (the "normal" key)
		// exists in PlayerPrefs.
		if( !PlayerPrefs.HasKey( "normal" ) )		
		{
			m_ButtonScriptArray[8].SetActive( false );
		}
		else
		{
			m_ButtonScriptArray[8].SetActive( true );
		}
	}
	
	/// <summary>
	/// Logs each product entry and then every file path in the documents directory; it changes no
	/// state, and Directory.GetFiles throws if that directory does not exist.
	/// </summary>
	public void ProductsReceived( ArrayList products )
	{
		Debug.Log("list of products");
		for(int i = 0; i < products.Count; i++)
		{
			Debug.Log(products[i]);
		}
		
		string path = Helper.instance.GetDocPath();
		Debug.Log("list of files in sandbox " + path);
		string[] entries = Directory.GetFiles( path );
			for ( int i = 0; i < entries.Length; i++)
			{
				Debug.Log("file 1: " + entries[i]);
			}
		

	}
		
}
