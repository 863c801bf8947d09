/*
 * Drives the results screen shown after a round. FadeIn reads the player count, fills the
 * single-player or duel box through SetText and plays the entry animations. For one player,
 * SetText derives the score, tries bonus and time bonus, finds the highscore place and, when the
 * player is ranked, turns on name entry; OnGUI feeds that entry from key events and Update draws
 * it with a blinking underscore. A button click sets m_iNextScene and calls StartFadeOut, which
 * first saves any pending rank with the typed name; FadeOutDone then activates the chosen next
 * screen. In OnGUI, m_bPopUpDone decides whether buttons 0 to 2 or those from index 3 up take
 * input.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class for the menu results.
/// </summary>
public class MenuResult:MenuScript
{
	public MenuMain m_MainMenu;
	public BaseGamePlay m_GameScript;
	public GenericObjectsScript m_GenericObjectsScript;
	public MenuHighscores m_HighscoreScript;
	public AdventureScript m_AdventureScript;
	
	/// <summary>
	/// Copied from GetPlayerCount in FadeIn; SetText and StartFadeOut rely on it being 1 or 2, and
	/// StartFadeOut uses it minus one as the index into m_Boxes.
	/// </summary>
	private int m_iNumPlayers;
	
	/// <summary>
	/// Index 0 is the single-player result box and index 1 the duel box; SetActive enables only the
	/// one at player count minus one.
	/// </summary>
	public HeaderScript[] m_Boxes;
	public HeaderScript m_PopUp;
	
	private float m_fTextFadeInTimer;
	private int m_iScore;
	/// <summary>
	/// Overwritten several times per fade-in: FadeIn sets it to difficulty minus one or 3 (or -1
	/// for a duel), SetText switches it to 7 or the raw difficulty for the place lookup, and
	/// SendScoreToHighscores recomputes it before saving.
	/// </summary>
	private int m_iMode;
	private int m_iTime;
	private int m_iTries;
	/// <summary>
	/// Single-player total (score plus tries bonus, plus the time bonus outside adventure); this is
	/// the value saved and ranked.
	/// </summary>
	private int m_iSummary;
	/// <summary>
	/// Holds the place returned by SaveHighscore, which only happens when a pending rank is saved.
	/// </summary>
	private int m_iPlayerPlace;
	
	/// <summary>
	/// The m_f time to blink.
	/// </summary>
	private float m_fTimeToBlink;
	
	/// <summary>
	/// The m_b cheat.
	/// </summary>
	private bool m_bCheat;
	
	/// <summary>
	/// The m_b open game center.
	/// </summary>
	private bool m_bOpenGameCenter;
	
	/// <summary>
	/// The m_b use text input.
	/// </summary>
	private bool m_bUseTextInput;
	
	/// <summary>
	/// The m_b show under score.
	/// </summary>
	private bool m_bShowUnderScore;
	
	/// <summary>
	/// The m_b send high score.
	/// </summary>
	private bool m_bSendHighScore;
	
	/// <summary>
	/// The m_b keyboard shown.
	/// </summary>
	private bool m_bKeyboardShown;
	
	/// <summary>
	/// The m_b fade in done.
	/// </summary>
	private bool m_bFadeInDone;
	
	/// <summary>
	/// The m_b pop up done.
	/// </summary>
	private bool m_bPopUpDone;
	
	/// <summary>
	/// The m_b pop up active.
	/// </summary>
	private bool m_bPopUpActive;
	
	/// <summary>
	/// The m_b keyboard active.
	/// </summary>
	private bool m_bKeyboardActive;
	
	/// <summary>
	/// The m_b check for pop up deactiveate.
	/// </summary>
	private bool m_bCheckForPopUpDeactiveate;
	
	/// <summary>
	/// The m_b keyboard already done.
	/// </summary>
	private bool m_bKeyboardAlreadyDone;
	
	/// <summary>
	/// The player1 score.
	/// </summary>
	private int player1Score;
	
	/// <summary>
	/// The player2 score.
	/// </summary>
	private int player2Score;
	/// <summary>
	/// Place from GetPlaceWithScore; 0 means no rank, and 1 to 10 picks which three highscore rows
	/// are shown around the player.
	/// </summary>
	private int m_iCurrentPlace;
	/// <summary>
	/// Text slot in m_Boxes[0] that holds the player's name row (15, 9 or 12, depending on the
	/// place) and receives the typed name.
	/// </summary>
	private int m_iNameTextIndex;
	/// <summary>
	/// Name being typed; preloaded from the stored preferred name and written back to it when the
	/// score is saved.
	/// </summary>
	private string tmpName=string.Empty;
	/// <summary>
	/// Index 0 marks player 1 and index 1 marks player 2 as winner in the duel box.
	/// </summary>
	public Transform[] m_PlayerHighlights;
	
	/// <summary>
	/// Raises the fade out done event.
	/// </summary>
	public override void FadeOutDone()
	{
		// Mode 0 with difficulty minus one selects the normal highscore table; adventure runs
		// switch to mode 2 with difficulty 0.
		int i_Mode=0;
		int i_Difficulty=m_GameScript.GetDifficulty()-1;
		// m_iNextScene is set by ButtonClicked before the fade-out, so the branch taken here
		// matches the button that was pressed.
		switch(m_iNextScene)
		{
			case 1:	//to highscore
				if(m_GameScript.GetAdventureLevel()>0)
				{
					i_Mode=2;	
					i_Difficulty=0;
				}
				m_HighscoreScript.SetActive(true);
				m_GenericObjectsScript.SetActiveScript(m_HighscoreScript);
				m_HighscoreScript.SetSettings(i_Mode,i_Difficulty,true);
				m_HighscoreScript.StartFadeIn();
				break;
			case 2:	//new level
					// The edition is set from the main menu's value minus one, the same step
					// StartFadeIn performs.
					Helper.instance.SetEdition(m_MainMenu.GetEdition()-1);
					if(m_GameScript.GetAdventureLevel()>0)	//is advebnture mode, so go to next level
					{
						m_AdventureScript.NextLevel();
					}
					else
					{
					m_GameScript.KillGame();
					m_GenericObjectsScript.SetActiveScript(m_GameScript);
					// Restarts the game with the board size and player count of the round that
					// just ended.
					m_GameScript.InitializeGame(m_GameScript.GetSizeX(),m_GameScript.GetSizeY(),m_GameScript.GetPlayerCount());
					}
				break;
			case 3:	//back to main
				m_GenericObjectsScript.SetActiveScript(m_MainMenu);
				m_MainMenu.StartFadeIn();
				break;
			// Does nothing here, but the root below is still deactivated.
			case 999:	//fade out/in for game_center
				break;
			// Same as the highscore case, except that it omits SetActive(true) and calls
			// StartFadeIn(true).
			default:
				Debug.Log("Default case somthing was wrong");
				if(m_GameScript.GetAdventureLevel()>0)
				{
					i_Mode=2;	
					i_Difficulty=0;
				}
				m_GenericObjectsScript.SetActiveScript(m_HighscoreScript);
				m_HighscoreScript.SetSettings(i_Mode,i_Difficulty,true);
				m_HighscoreScript.StartFadeIn(true);
				break;
		}
		// Hides this whole screen after the next one has been started, whichever case ran.
		m_Root.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Startings the fade in.
	/// </summary>
	public override void StartFadeIn ()
	{
		base.StartFadeIn ();
		// The edition is set from the main menu's value minus one before the buttons are moved
		// away.
		Helper.instance.SetEdition(m_MainMenu.GetEdition()-1);
		for(int i_loop=0;i_loop<m_ButtonScriptArray.Length;i_loop++)
			m_ButtonScriptArray[i_loop].MoveAway();
	}
	
	/// <summary>
	/// Sets the cheat.
	/// </summary>
	/// <param name='bCheat'>
	/// If set to <c>true</c> b cheat.
	/// </param>
	public void setCheat(bool bCheat)
	{
		// When set, SetText replaces the computed summary with the stored highscore for the
		// current mode plus one; every button click clears it again.
		m_bCheat=bCheat;
	}
	
	/// <summary>
	/// Buttons the clicked.
	/// </summary>
	/// <param name='strIdent'>
	/// String ident.
	/// </param>
	public override void ButtonClicked(string strIdent)
	{
		if(strIdent=="highscore")	//show highscore menu
		{
			// Each button sets the target scene before StartFadeOut, because StartFadeOut reads
			// m_iNextScene to decide whether the generic objects also fade out.
			m_iNextScene=1;
			m_bCheat=false;
			StartFadeOut();
		}
		if(strIdent=="play")	//play new game
		{
			m_iNextScene=2;
			m_bCheat=false;
			StartFadeOut();
		}
		if(strIdent=="back")	//back to menu
		{
			m_iNextScene=3;
			m_bCheat=false;
			StartFadeOut();
		}
	}
	
	/// <summary>
	/// Sends the score to highscores.
	/// </summary>
	/// <param name='flag'>
	/// If set to <c>true</c> flag.
	/// </param>
	public void SendScoreToHighscores(bool flag)
	{
		Debug.Log ("Send Sore To Highscore "+flag);
		// Adventure scores go to mode 7, regular games to the raw difficulty value, matching the
		// mode used for the place lookup in SetText.
		if(m_GameScript.GetAdventureLevel()>0)	//adventure, so use special difficulty
			m_iMode=7;
		else
			m_iMode=m_GameScript.GetDifficulty();
		// Stores the summary locally; the upload only happens when flag is true, and both callers
		// in this class pass false.
		m_iPlayerPlace=m_HighscoreScript.SaveHighscore(m_iSummary,m_iMode,m_iTime);
		if(flag)
		m_HighscoreScript.UploadHighscore(m_iSummary,m_iMode,m_iTime);
	}
	
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	public override void OnGUI ()
	{
		Vector3 touchPos = CorrectMouseInput(Input.mousePosition);
		Event currentEvent= Event.current;
		
		// While a button press animation runs, all GUI events, including typed characters, are
		// ignored.
		if(m_bBlockInput)	//user input blocked
			return;
		
		if(m_bUseTextInput)	//user enters his name
		{
			// Keys are handled on release, so holding a key adds one character only.
			if(currentEvent.isKey && currentEvent.type==EventType.KeyUp)
			{
				if(currentEvent.keyCode==KeyCode.Return)	//enter key, so entering done
				{
					m_bUseTextInput=false;
					// Writes the final name without the blink underscore; Update stops redrawing
					// once m_bUseTextInput is false.
					m_Boxes[0].SetText(m_iNameTextIndex,tmpName);
				}
				if(currentEvent.keyCode==KeyCode.Backspace)	//delete chracter
				{
					if(tmpName.Length>0)
						tmpName=tmpName.Remove(tmpName.Length-1,1);
				}
				// Return and Backspace can also reach this branch, but their characters are not
				// letters or digits, so nothing is appended.
				if(!currentEvent.functionKey)	//not a special key, so add character
				{
					Debug.Log(currentEvent.character);
					// The length check runs before appending, so a name can reach 13 characters:
					// at 12 one more is still accepted.
					if(char.IsLetterOrDigit(currentEvent.character) && tmpName.Length<=12)
						tmpName+=currentEvent.character.ToString();
				}
			}
		}
		
		if(currentEvent.type==EventType.MouseUp)	//mini button pressed
		{
			// A release only counts after a press was registered on some eligible button in the
			// MouseDown branch below.
			if(m_bPressed)
			{
				for(int i_loop=0;i_loop<m_ButtonScriptArray.Length;i_loop++)
				{
					// Before the popup is done only buttons from index 3 up react, afterwards only
					// buttons 0 to 2; the same gate appears in all three mouse branches.
					if(!m_bPopUpDone && i_loop<3)
						continue;
					if(m_bPopUpDone && i_loop>=3)
						continue;
					if(m_ButtonScriptArray[i_loop].CheckForClick(touchPos))
					{
						m_iButtonIndex=i_loop;
						m_ButtonScriptArray[i_loop].StartAnimation("pressed"+Helper.instance.GetDirectionPostFix());
						Helper.instance.PlaySound((int)MainLoop.eSound.CLICK);
						// Input stays blocked while the pressed animation runs.
						m_bBlockInput=true;
						m_bAnimating=true;
					}
				}
				m_bPressed=false;
			}
		}
		if(currentEvent.type==EventType.MouseDown)	//check for button click
		{
			for(int i_loop=0;i_loop<m_ButtonScriptArray.Length;i_loop++)
			{
				if(!m_bPopUpDone && i_loop<3)
					continue;
				if(m_bPopUpDone && i_loop>=3)
					continue;
				if(m_ButtonScriptArray[i_loop].CheckForClick(touchPos))
				{
					m_bPressed=true;
				}
			}
		}
		if(currentEvent.type==EventType.MouseMove || currentEvent.type==EventType.MouseDrag)	//show button hover, if wanted
		{
			for(int i_loop=0;i_loop<m_ButtonScriptArray.Length;i_loop++)
			{
				if(!m_bPopUpDone && i_loop<3)
					continue;
				if(m_bPopUpDone && i_loop>=3)
					continue;
				// CheckForClick is called here only for its side effect on hover feedback; the
				// result is ignored.
				m_ButtonScriptArray[i_loop].CheckForClick(touchPos);
			}
		}
	}
	
	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	private void OnApplicationQuit()
	{
		// Saves a pending rank with the name typed so far if the application quits during name
		// entry, the same steps StartFadeOut performs.
		if(m_bSendHighScore)
		{
			m_bSendHighScore=false;
			m_bUseTextInput=false;
			PlayerPrefs.SetString("prefered_name",tmpName);
			SendScoreToHighscores(false);
		}
	}
	
	/// <summary>
	/// Fades the out pop up.
	/// </summary>
	public void FadeOutPopUp()
	{
	}
	
	/// <summary>
	/// Fades the in.
	/// </summary>
	public override void FadeIn ()
	{
		// Skipped while an animation runs, so a repeated call during the fade does not rebuild the
		// texts.
		if(!m_bAnimating)
		{
			if(PlayerPrefs.HasKey("normal"))	//delete a saved game
				PlayerPrefs.DeleteKey("normal");
			m_iNumPlayers=m_GameScript.GetPlayerCount();
			// Button 1 is shown only for single-player results.
			m_ButtonScriptArray[1].SetActive(m_iNumPlayers<=1);
			Debug.Log("3rd");
			for(int i_loop=0;i_loop<3;i_loop++)
			{
				if(m_ButtonScriptArray[i_loop].IsActive())
					m_ButtonScriptArray[i_loop].StartAnimation("in"+Helper.instance.GetDirectionPostFix());
			}
			m_iNumPlayers=m_GameScript.GetPlayerCount();
			if(m_iNumPlayers==1)	//one player game
			{
			// The adventure level is negative outside adventure mode, so any other value selects
			// the adventure difficulty 3 here.
			if(m_GameScript.GetAdventureLevel()<0)
			{
				m_iMode=m_GameScript.GetDifficulty()-1;
				Debug.Log("Modus "+m_iMode.ToString());
				}
				else
				{
					m_iMode=3;	//this is the adventure difficulty
				}
			}
			// SetText must run after m_iNumPlayers is set, since it branches on it; with the cheat
			// flag it also reads the highscore key for the m_iMode set just above.
			SetText();
			if(m_iNumPlayers==1)
			{
				m_Boxes[0].SetText(5,Helper.instance.GetLoca("results_sp"));	//sets single player popup
				m_Boxes[0].StartAnimation("in"+Helper.instance.GetDirectionPostFix());
				Debug.Log("Start Single Box fade in");
			}
			if(m_iNumPlayers==2)
			{
				m_Boxes[1].SetText(6,Helper.instance.GetLoca("results_mp"));	//sets multi player popup
				Debug.Log("Start Duel Box fade in");
				m_Boxes[1].StartAnimation("in"+Helper.instance.GetDirectionPostFix());
			}
			PlayerPrefs.DeleteKey("normal");	//game done, so delete saved game
			// Runs after SetText, so the m_iMode left here (-1 for a duel) replaces the value
			// SetText used for the place lookup.
			if(m_iNumPlayers==2)	//two player game
			{
				m_iMode=-1;		//very dirty: used to say that it is for a duell game
				for(int i_loop=0;i_loop<3;i_loop++)
				{
					if(m_ButtonScriptArray[i_loop].IsActive())
						m_ButtonScriptArray[i_loop].StartAnimation("in"+Helper.instance.GetDirectionPostFix());
				}
			}
			else if(m_GameScript.GetAdventureLevel()<0)
			{
				m_iMode=m_GameScript.GetDifficulty()-1;
				Debug.Log("Modus"+m_iMode.ToString());
			}
			else
			{
				m_iMode=3;
			}
			if(!m_bAnimating)
			{
				m_bAnimating=true;
				m_bFadeIn=false;
				// Moves the result root to the origin before the generic objects fade in.
				m_Root.position=new Vector3(0f,0f,0f);
			}
			m_GenericObjectsScript.FadeIn();
		}
	}
	
	/// <summary>
	/// Fades the pop up in.
	/// </summary>
	public void FadePopUpIn()
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update ()
	{
		base.Update();
		if(m_bUseTextInput)		//blink the char/text focus
		{
			// Redraws the name every frame, alternating between a trailing underscore and none to
			// show a cursor.
			if(m_bShowUnderScore)
				m_Boxes[0].SetText(m_iNameTextIndex,tmpName+"_");
			else
				m_Boxes[0].SetText(m_iNameTextIndex,tmpName);
			m_fTimeToBlink-=Time.deltaTime;
			if(m_fTimeToBlink<=0f)
			{
				m_bShowUnderScore=!m_bShowUnderScore;
				// Each toggle happens one second after the last, so the underscore is on for one
				// second and off for one second.
				m_fTimeToBlink=1f;
			}
		}
		if(m_bCheckForPopUpDeactiveate)	//deactivate popup and activate with the normal buttons
		{
			// Waits for the popup animation to end before hiding it and its buttons 3 and 4, then
			// brings in the active buttons 0 to 2.
			if(!m_PopUp.isPlaying())
			{
			
				m_bCheckForPopUpDeactiveate=false;
				m_PopUp.SetActive(false);
				m_ButtonScriptArray[3].SetActive(false);
				m_ButtonScriptArray[4].SetActive(false);
				for(int i_loop=0;i_loop<3;i_loop++)
				{
					if(m_ButtonScriptArray[i_loop].IsActive())
						m_ButtonScriptArray[i_loop].StartAnimation("in"+Helper.instance.GetDirectionPostFix());
				}
			}
		}
		// The countdown pauses while the keyboard is shown.
		if(m_fTextFadeInTimer>0f && !m_bKeyboardShown)
		{
			m_fTextFadeInTimer-=Time.deltaTime;
			if(m_fTextFadeInTimer<=0f)
			{
				m_bFadeInDone=true;
				// In a duel there is no name entry, so the popup is marked done at once; the early
				// return also skips the hover check and the stored mouse position for this frame.
				if(m_iNumPlayers==2)
				{
					m_bPopUpDone=true;
					Debug.Log("AAAAAAAAAA");
					return;
				}
				// For one player the popup is only marked done when no keyboard entry is active or
				// already finished.
				if(!m_bKeyboardActive && !m_bKeyboardAlreadyDone)
					m_bPopUpDone=true;
			}
		}
		if(Input.mousePosition!=m_vOldMousePos)	//mouse moved, so check for mouse over
		{
			Vector3 touchPos = CorrectMouseInput(Input.mousePosition);
			
			for(int i_loop=0;i_loop<m_ButtonScriptArray.Length;i_loop++)
			{
				// Swipe buttons get no hover check, and no button is checked while an animation
				// runs.
				if(m_ButtonScriptArray[i_loop] is WischButtonScript)
					continue;
				if(!m_bAnimating)
				{
					if(m_ButtonScriptArray[i_loop].CheckForHover(touchPos))
					{
						
					}
				}
			}
		}
		// Stored every frame so the next frame only does hover checks after the mouse has moved.
		m_vOldMousePos=Input.mousePosition;
	}
	
	/// <summary>
	/// Sets the text.
	/// </summary>
	private void SetText()
	{
		if(m_iNumPlayers==1)
		{
			string tmpString;
			m_iScore=m_GameScript.GetScore(0);
			// Tries bonus is found pairs divided by turns, scaled by the maximum bonus: 8 pairs in
			// 16 turns with a 1000 maximum gives 0.5 times 1000, which is 500.
			m_iTries=(int)((m_GameScript.GetNumberOfFoundPairs(0)/(float)m_GameScript.GetTurns(0))*m_GameScript.GetMaxTryBonus());
			
			//adaption for exponential points
			m_iTime=(int)(Mathf.Pow(m_GameScript.GetMinimumTime(),1.5f)/Mathf.Pow(m_GameScript.GetTime(),1.5f)*m_GameScript.GetTimeBonus());
			// The result is clamped to between 0 and the full time bonus, so finishing faster than
			// the minimum time still yields the full bonus only.
			if(m_iTime<0)
				m_iTime=0;
			if(m_iTime>m_GameScript.GetTimeBonus())
				m_iTime=m_GameScript.GetTimeBonus();
			
			if(m_GameScript.GetAdventureLevel()<0)	//no adventure, so there are time points, too
			{
				m_iSummary=m_iScore+m_iTries+m_iTime;
				m_Boxes[0].SetText(0,Helper.instance.GetLoca("game_score")+"\n"+Helper.instance.GetLoca("game_time")+" "+Helper.instance.GetLoca("result_bonus")+"\n"+Helper.instance.GetLoca("game_tries")+" "+Helper.instance.GetLoca("result_bonus"));
				// Numbers of 1000 and up get a dot as thousands separator: 12345 becomes 12 and
				// 345, shown as "12.345"; 1005 keeps its padding as "1.005".
				if(m_iScore>=1000)
					tmpString=(m_iScore/1000)+"."+(m_iScore%1000).ToString("000");
				else tmpString=m_iScore.ToString();
				tmpString+="\n";
				
				if(m_iTime>=1000)
					tmpString+=(m_iTime/1000)+"."+(m_iTime%1000).ToString("000");
				else tmpString+=m_iTime.ToString();
				tmpString+="\n";
				
				if(m_iTries>=1000)
					tmpString+=(m_iTries/1000)+"."+(m_iTries%1000).ToString("000");
				else tmpString+=m_iTries.ToString();
				
				m_Boxes[0].SetText(1,tmpString);
			}
			else	//adventure, so no time points
			{
				m_iSummary=m_iScore+m_iTries;
				m_Boxes[0].SetText(0,Helper.instance.GetLoca("game_score")+"\n"+Helper.instance.GetLoca("game_tries")+" "+Helper.instance.GetLoca("result_bonus"));
				if(m_iScore>=1000)
					tmpString=(m_iScore/1000)+"."+(m_iScore%1000).ToString("000");
				else tmpString=m_iScore.ToString();
				tmpString+="\n";
				if(m_iTries>=1000)
					tmpString+=(m_iTries/1000)+"."+(m_iTries%1000).ToString("000");
				else tmpString+=m_iTries.ToString();
				
				m_Boxes[0].SetText(1,tmpString);
			}
			m_Boxes[0].SetText(2,Helper.instance.GetLoca("result_summary"));
			// With the cheat flag the summary becomes one more than the stored highscore for the
			// current mode, so it ranks first.
			if(m_bCheat)
				m_iSummary=(PlayerPrefs.GetInt("highscore_"+m_iMode,0)+1);
			if(m_iSummary>=1000)
				tmpString=(m_iSummary/1000)+"."+(m_iSummary%1000).ToString("000");
			else tmpString=m_iSummary.ToString();
			m_Boxes[0].SetText(3,tmpString);
			m_Boxes[0].SetText(4,string.Empty);
			for(int i_loop=0;i_loop<5;i_loop++)
			{
				m_Boxes[0].SetTextColor(i_loop,Color.white);
			}
			if(m_GameScript.GetAdventureLevel()>0)
				m_iMode=7;
			else
				m_iMode=m_GameScript.GetDifficulty();
			// The place lookup uses mode 7 for adventure or the raw difficulty, the same mode
			// SendScoreToHighscores later saves under.
			m_iCurrentPlace=m_HighscoreScript.GetPlaceWithScore(m_iSummary,m_iMode);
			int i_Place1,i_Place2;
			i_Place1=0;
			i_Place2=0;
			tmpName=PlayerPrefs.GetString("prefered_name",string.Empty);
			// Place 0 means the summary does not enter the table: the rows show places 9 and 10,
			// the third row is blanked, and name entry stays off.
			if(m_iCurrentPlace==0)
			{
				i_Place1=9;
				i_Place2=10;
				MenuHighscores.ScoreObject o1,o2;
				o1=m_HighscoreScript.GetScoreAtPlace(i_Place1,m_iMode);
				o2=m_HighscoreScript.GetScoreAtPlace(i_Place2,m_iMode);
				
				m_Boxes[0].SetText(8,i_Place1+".");
				m_Boxes[0].SetText(9,o1.Name);
				// Highscore rows always use the dotted form, so a score of 500 shows as "0.500".
				tmpString=(o1.Score/1000)+"."+(o1.Score%1000).ToString("000");
				m_Boxes[0].SetText(10,tmpString);
				m_Boxes[0].SetText(11,i_Place2+".");
				m_Boxes[0].SetText(12,o2.Name);
				tmpString=(o2.Score/1000)+"."+(o2.Score%1000).ToString("000");
				m_Boxes[0].SetText(13,tmpString);
				m_Boxes[0].SetText(14,string.Empty);
				m_Boxes[0].SetText(15,string.Empty);
				m_Boxes[0].SetText(16,string.Empty);
				m_Boxes[0].SetTextColor(8,Color.white);
				m_Boxes[0].SetTextColor(9,Color.white);
				m_Boxes[0].SetTextColor(10,Color.white);
				m_Boxes[0].SetTextColor(11,Color.white);
				m_Boxes[0].SetTextColor(12,Color.white);
				m_Boxes[0].SetTextColor(13,Color.white);
				tmpString=Helper.instance.GetLoca("result_no_rank");
				m_Boxes[0].SetText(17,tmpString);
			}
			else if(m_iCurrentPlace==10)
			{
				i_Place1=8;
				i_Place2=9;
				MenuHighscores.ScoreObject o1,o2;
				o1=m_HighscoreScript.GetScoreAtPlace(i_Place1,m_iMode);
				o2=m_HighscoreScript.GetScoreAtPlace(i_Place2,m_iMode);
				
				m_Boxes[0].SetText(8,i_Place1+".");
				m_Boxes[0].SetText(9,o1.Name);
				tmpString=(o1.Score/1000)+"."+(o1.Score%1000).ToString("000");
				m_Boxes[0].SetText(10,tmpString);
				
				m_Boxes[0].SetText(11,i_Place2+".");
				m_Boxes[0].SetText(12,o2.Name);
				tmpString=(o2.Score/1000)+"."+(o2.Score%1000).ToString("000");
				m_Boxes[0].SetText(13,tmpString);
				
				m_Boxes[0].SetText(14,m_iCurrentPlace+".");
				m_Boxes[0].SetText(15,tmpName);
				tmpString=(m_iSummary/1000)+"."+(m_iSummary%1000).ToString("000");
				m_Boxes[0].SetText(16,tmpString);
				m_Boxes[0].SetTextColor(8,Color.white);
				m_Boxes[0].SetTextColor(9,Color.white);
				m_Boxes[0].SetTextColor(10,Color.white);
				m_Boxes[0].SetTextColor(11,Color.white);
				m_Boxes[0].SetTextColor(12,Color.white);
				m_Boxes[0].SetTextColor(13,Color.white);
				
				m_Boxes[0].SetTextColor(14,Color.yellow);
				m_Boxes[0].SetTextColor(15,Color.yellow);
				m_Boxes[0].SetTextColor(16,Color.yellow);
				tmpString=Helper.instance.GetLoca("result_got_rank").Replace("[rank]",m_iCurrentPlace.ToString());
				m_Boxes[0].SetText(17,tmpString);
				m_iNameTextIndex=15;
				m_fTimeToBlink=1f;
				m_bSendHighScore=true;
				m_bUseTextInput=true;
			}
			else if(m_iCurrentPlace==1)
			{
				i_Place1=1;
				i_Place2=2;
				MenuHighscores.ScoreObject o1,o2;
				o1=m_HighscoreScript.GetScoreAtPlace(i_Place1,m_iMode);
				o2=m_HighscoreScript.GetScoreAtPlace(i_Place2,m_iMode);
				
				m_Boxes[0].SetText(8,m_iCurrentPlace+".");
				m_Boxes[0].SetText(9,tmpName);
				tmpString=(m_iSummary/1000)+"."+(m_iSummary%1000).ToString("000");
				m_Boxes[0].SetText(10,tmpString);
				
				m_Boxes[0].SetText(11,i_Place1+1+".");
				
				m_Boxes[0].SetText(12,o1.Name);
				tmpString=(o1.Score/1000)+"."+(o1.Score%1000).ToString("000");
				m_Boxes[0].SetText(13,tmpString);
				
				m_Boxes[0].SetText(14,i_Place2+1+".");
				
				m_Boxes[0].SetText(15,o2.Name);
				tmpString=(o2.Score/1000)+"."+(o2.Score%1000).ToString("000");
				m_Boxes[0].SetText(16,tmpString);
				
				m_Boxes[0].SetTextColor(14,Color.white);
				m_Boxes[0].SetTextColor(15,Color.white);
				m_Boxes[0].SetTextColor(16,Color.white);
				m_Boxes[0].SetTextColor(11,Color.white);
				m_Boxes[0].SetTextColor(12,Color.white);
				m_Boxes[0].SetTextColor(13,Color.white);
				
				m_Boxes[0].SetTextColor(8,Color.yellow);
				m_Boxes[0].SetTextColor(9,Color.yellow);
				m_Boxes[0].SetTextColor(10,Color.yellow);
				tmpString=Helper.instance.GetLoca("result_got_rank").Replace("[rank]",m_iCurrentPlace.ToString());
				m_Boxes[0].SetText(17,tmpString);
				m_iNameTextIndex=9;
				m_fTimeToBlink=1f;
				m_bSendHighScore=true;
				m_bUseTextInput=true;
			}
			else
			{
				// For places 2 to 9 the row above keeps its place, the player takes the place
				// found, and the entry now there moves down one: place 4 shows 3, then the player
				// as 4, then the old fourth entry as 5.
				i_Place1=m_iCurrentPlace-1;
				i_Place2=m_iCurrentPlace;
				MenuHighscores.ScoreObject o1,o2;
				o1=m_HighscoreScript.GetScoreAtPlace(i_Place1,m_iMode);
				o2=m_HighscoreScript.GetScoreAtPlace(i_Place2,m_iMode);
				m_Boxes[0].SetText(8,i_Place1+".");
				m_Boxes[0].SetText(9,o1.Name);
				tmpString=(o1.Score/1000)+"."+(o1.Score%1000).ToString("000");
				m_Boxes[0].SetText(10,tmpString);
				
				m_Boxes[0].SetText(11,m_iCurrentPlace+".");
				
				m_Boxes[0].SetText(12,tmpName);
				tmpString=(m_iSummary/1000)+"."+(m_iSummary%1000).ToString("000");
				m_Boxes[0].SetText(13,tmpString);
				
				m_Boxes[0].SetText(14,i_Place2+1+".");
				
				m_Boxes[0].SetText(15,o2.Name);
				tmpString=(o2.Score/1000)+"."+(o2.Score%1000).ToString("000");
				m_Boxes[0].SetText(16,tmpString);
				
				m_Boxes[0].SetTextColor(14,Color.white);
				m_Boxes[0].SetTextColor(15,Color.white);
				m_Boxes[0].SetTextColor(16,Color.white);
				m_Boxes[0].SetTextColor(8,Color.white);
				m_Boxes[0].SetTextColor(9,Color.white);
				m_Boxes[0].SetTextColor(10,Color.white);
				
				m_Boxes[0].SetTextColor(11,Color.yellow);
				m_Boxes[0].SetTextColor(12,Color.yellow);
				m_Boxes[0].SetTextColor(13,Color.yellow);
				tmpString=Helper.instance.GetLoca("result_got_rank").Replace("[rank]",m_iCurrentPlace.ToString());
				m_Boxes[0].SetText(17,tmpString);
				// Enabling text input here is what makes Update blink the name and StartFadeOut
				// save the score.
				m_iNameTextIndex=12;
				m_fTimeToBlink=1f;
				m_bSendHighScore=true;
				m_bUseTextInput=true;
			}
		}
		else if(m_iNumPlayers==2)
		{
			string tmpString;
			m_iScore=m_GameScript.GetScore(0);
			// Duel totals use score plus tries bonus only, with no time bonus and no highscore
			// entry.
			m_iTries=(int)((m_GameScript.GetNumberOfFoundPairs(0)/(float)m_GameScript.GetTurns(0))*m_GameScript.GetMaxTryBonus());
			m_iSummary=m_iScore+m_iTries;
			// Kept so SetActive can set the winner highlight again on a later activation.
			this.player1Score=m_iSummary;
			if(m_iSummary>=1000)
				tmpString=(m_iSummary/1000)+"."+(m_iSummary%1000).ToString("000");
			else tmpString=m_iSummary.ToString();
			m_Boxes[1].SetText(0,Helper.instance.GetLoca("result_player")+" 1");
			m_Boxes[1].SetText(1,Helper.instance.GetLoca("result_summary")+" "+tmpString);
			
			m_iScore=m_GameScript.GetScore(1);
			m_iTries=(int)((m_GameScript.GetNumberOfFoundPairs(1)/(float)m_GameScript.GetTurns(1))*m_GameScript.GetMaxTryBonus());
			m_iSummary=m_iScore+m_iTries;
			this.player2Score=m_iSummary;
			if(m_iSummary>=1000)
				tmpString=(m_iSummary/1000)+"."+(m_iSummary%1000).ToString("000");
			else tmpString=m_iSummary.ToString();
			m_Boxes[1].SetText(3,Helper.instance.GetLoca("result_player")+" 2");
			m_Boxes[1].SetText(4,Helper.instance.GetLoca("result_summary")+" "+tmpString);
			
			// Slots 0 to 2 belong to player 1 and 3 to 5 to player 2; the winning side gets black
			// text and the first message, the losing side white text and the second.
			if(player1Score>player2Score)
			{
				for(int i_loop=0;i_loop<3;i_loop++)
				{
					m_Boxes[1].SetTextColor(i_loop,Color.black);
				}
				for(int i_loop=3;i_loop<6;i_loop++)
				{
					m_Boxes[1].SetTextColor(i_loop,Color.white);
				}
				m_Boxes[1].SetText(2,Helper.instance.GetLoca("result_msg1"));
				m_Boxes[1].SetText(5,Helper.instance.GetLoca("result_msg2"));
				m_PlayerHighlights[0].renderer.enabled=true;
				m_PlayerHighlights[1].renderer.enabled=false;
			}
			else if(player1Score==player2Score)
			{
				for(int i_loop=0;i_loop<3;i_loop++)
				{
					m_Boxes[1].SetTextColor(i_loop,Color.black);
				}
				for(int i_loop=3;i_loop<6;i_loop++)
				{
					m_Boxes[1].SetTextColor(i_loop,Color.black);
				}
				m_Boxes[1].SetText(2,Helper.instance.GetLoca("result_msg1"));
				m_Boxes[1].SetText(5,Helper.instance.GetLoca("result_msg1"));
				m_PlayerHighlights[1].renderer.enabled=true;
				m_PlayerHighlights[0].renderer.enabled=true;
			}
			else
			{
				for(int i_loop=0;i_loop<3;i_loop++)
				{
					m_Boxes[1].SetTextColor(i_loop,Color.white);
				}
				for(int i_loop=3;i_loop<6;i_loop++)
				{
					m_Boxes[1].SetTextColor(i_loop,Color.black);
				}
				m_Boxes[1].SetText(2,Helper.instance.GetLoca("result_msg2"));
				m_Boxes[1].SetText(5,Helper.instance.GetLoca("result_msg1"));
				m_PlayerHighlights[1].renderer.enabled=true;
				m_PlayerHighlights[0].renderer.enabled=false;
			}
		}
	}
	
	/// <summary>
	/// Resets the script.
	/// </summary>
	public void ResetScript()
	{
		// Marking the popup done makes OnGUI react only to buttons 0 to 2.
		m_bPopUpDone=true;
	}
	
	/// <summary>
	/// Startings the fade out.
	/// </summary>
	public override void StartFadeOut ()
	{
		m_bFadeOut=true;
		m_bAnimating=true;
		// The pending rank is saved before the fade-out animations start, so leaving by any button
		// keeps the typed name and score.
		if(m_bSendHighScore)
		{
			m_bSendHighScore=false;
			m_bUseTextInput=false;
			PlayerPrefs.SetString("prefered_name",tmpName);
			SendScoreToHighscores(false);
		}
		if(m_bPopUpActive && !m_bPopUpDone)	//popup still there, so hide
		{
			FadeOutPopUp();
		}
		else	//console out
		{
			// Buttons 0 to 2 animate out.
			for(int i_loop=0;i_loop<3;i_loop++)
			{
				m_ButtonScriptArray[i_loop].StartAnimation("out"+Helper.instance.GetDirectionPostFix());
			}
		}
		for(int i_loop=0;i_loop<m_AdditionalAnimationArray.Length;i_loop++)
			m_AdditionalAnimationArray[i_loop].StartAnimation("out"+Helper.instance.GetDirectionPostFix());
		Debug.Log("Fade out of result box");
		// Depends on m_iNumPlayers being 1 or 2, which FadeIn sets.
		m_Boxes[m_iNumPlayers-1].StartAnimation("out"+Helper.instance.GetDirectionPostFix());
		// The generic objects only fade out when going to the highscores or a new round, not back
		// to the main menu.
		if(m_iNextScene==2 || m_iNextScene==1)
			m_GenericObjectsScript.FadeOut();
	}
	
	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name='flag'>
	/// If set to <c>true</c> flag.
	/// </param>
	public override void SetActive (bool flag)
	{
		base.SetActive (flag);
		int i_Player=-1;
		if(flag)
		{
			// Uses the live player count rather than m_iNumPlayers, since FadeIn may not have run
			// yet.
			i_Player=m_GameScript.GetPlayerCount();
			for(int i_loop=0;i_loop<m_Boxes.Length;i_loop++)
			{
				m_Boxes[i_loop].SetActive(i_Player-1==i_loop);
			}
			// Uses the duel totals stored by the last SetText; on a tie only player 2's highlight
			// is turned on here, and when player 2 leads the highlights are left as they were.
			if(player1Score>player2Score)
			{
				m_PlayerHighlights[0].renderer.enabled=true;
				m_PlayerHighlights[1].renderer.enabled=false;
			}
			else if(player1Score==player2Score)
			{
				m_PlayerHighlights[1].renderer.enabled=true;
				m_PlayerHighlights[0].renderer.enabled=false;
			}
			m_PopUp.gameObject.SetActiveRecursively(false);
		}
	}
}
