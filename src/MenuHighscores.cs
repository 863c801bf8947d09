using UnityEngine;
using System;

/* 
 * THIS IS THE STATE FOR THE HIGHSCORE LIST
 * All functions working with the highscores are here
 * */
public class MenuHighscores : MenuScript{	
	
	private string authToken="token123";	
	
	//online highscore API url
	private string url="https://scores.example/memory/score";
	
	public MenuMain m_MainMenu;
	
	public GenericObjectsScript m_GenericScripts;
	public HeaderScript[] m_Boxes;
	private int m_iGameMode;
	private int m_iDifficulty;
	
	private int[] m_iHighscores;
	
	private bool m_bLoadScoreNew;
	
	bool m_bLocal=true;	
	
	private string result=string.Empty;
	
	private ScoreObject[] m_LocalScoreArray=new ScoreObject[10];
	
	/* 
	 * STANDARD POSITION IS BOX 0
	 * This array has one element per pressbutton that is animatable (same number of elements as the Cover array
	 * 0 is always the first element
	 * These elements are in the same order as the Cover/Handle arrays
	 * */
	public Transform[] m_Cover;
	public Transform[] m_Handle;
	public Transform[] m_TextParent;
	
	public TextMesh[] m_strTitle;
	
	public Transform m_Highlight;
	private int m_iGUIIndex;
	
	public TextMesh m_PlaceText;
	public TextMesh m_NameText;
	public TextMesh m_ScoreText;
	public Transform m_ScoreTextRoot;
	public TextMesh m_MessageText;	
	
	private string[] m_Names;
	private string[] m_Scores;
	private string m_Place;		
	
	private int m_PlayerPlace = -1;
	private int m_OnlinePlayerPlace = -1;
	private int m_iUserPlayedMode = -1;
	private int m_iUserDifficulty = -1;
	
	private string[] m_strModeText;
	
	private int m_iTextRows = 1;
	private int m_iActiveDifficultyButton=2;
	private int m_iMaxNameLength=13;
	
	private bool m_bBoxDragged;
	private bool m_bUpload;
	
	private bool m_bDifficultyOut;
	
	private Vector3 m_oldMousePos;
	
	private float m_fTextFadeInTimer;

	public ButtonScript[] m_HandleScripts;
	private bool m_bHandlePressed;
	private Vector3 m_vDragStartPos;
	private float m_fDragStartTime;
	private float m_fDragForce;
	private bool m_bDragForceActive;
	
	private bool m_bFadeTextIn;
	private bool m_bFadeTextOut;
	
	public override void Start(){
		base.Start();
		m_strModeText=new string[2];
		m_strModeText[0]=Helper.instance.GetLoca("settings_game_mode_classic");
		m_strModeText[1]=Helper.instance.GetLoca("settings_game_mode_adventure");
		
		m_iHighscores=new int[4];
		
		m_vOldMousePos=Input.mousePosition;
		
		
		if(Helper.instance.GetBuildType()==BUILDTYPE.CLASSIC)
			authToken="YOUR_AUTH_TOKEN_NORMAL";
		else if(Helper.instance.GetBuildType()==BUILDTYPE.KIDS)
			authToken="YOUR_AUTH_TOKEN_KIDS";
		else if(Helper.instance.GetBuildType()==BUILDTYPE.PHOTO)
			authToken="YOUR_AUTH_TOKEN_PHOTO";
		else if(Helper.instance.GetBuildType()==BUILDTYPE.TRAVEL)
			authToken="YOUR_AUTH_TOKEN_TRAVEL";
		
		GenerateStrings();
	}
	
	public void SetGameMode(int iGameMode){
		m_iGameMode=iGameMode;
	}
	
	public void SetDifficulty(int iDifficuly){
		m_iDifficulty=iDifficuly;
	}
	
	public override void FadeIn(){
		if(!m_bAnimating){
			m_bAnimating=true;
			m_bFadeIn=false;			
			
			//The animations are all relative to zero, so make the root root that at first
			m_Root.position=new Vector3(0,0,0);
			
			//start the animations on the buttons
			//every element will yoyo out so there's no need to play the out animations
			//only play the active box's animation
			for(int i=0;i<m_ButtonScriptArray.Length;i++){
				if(m_ButtonScriptArray[i].IsActive()){
					m_ButtonScriptArray[i].StartAnimation("in"+Helper.instance.GetDirectionPostFix());
				}
				//set index for wisch buttons...
				//wisch buttons have no hidden state and don't animate
				if(m_ButtonScriptArray[i] is WischButtonScript){
					// Index 1 is the game mode wisch button and index 0 the difficulty one;
					// ButtonClicked reads them back by the same indexes.
					if(i==1){
						((WischButtonScript)m_ButtonScriptArray[i]).SetIndex(Mathf.Clamp(m_iGameMode,0,1));
					}
					if(i==0){
						((WischButtonScript)m_ButtonScriptArray[i]).SetIndex(m_iDifficulty);
					}
				}
			}

			//now if there are additional animations like occlusion lines or other 2nd order animations they are started here
			for(int i=0;i<m_AdditionalAnimationArray.Length;i++){
				m_AdditionalAnimationArray[i].StartAnimation("in"+Helper.instance.GetDirectionPostFix());			
			}
		}
	}
	
	public override void FadeOutDone(){
		// Only MENU_MAIN is handled; any other value leaves this menu where it is.
		if(m_iNextScene==(int)MainLoop.eState.MENU_MAIN){
			
			//fix for difficulty
			m_bDifficultyOut=false;									
			
			//reset "place in highscore" for highlight
			m_PlayerPlace=-1;
			m_OnlinePlayerPlace=-1;
			m_iUserDifficulty=-1;
			
			//set active script to next menu,play the animation and end this script
			m_GenericScripts.SetActiveScript(m_MainMenu);
			m_MainMenu.StartFadeIn();
			m_Root.gameObject.SetActiveRecursively(false);
		}		
	}
	
	//catch the button click events here
	public override void ButtonClicked(string strIdent){
		Debug.Log("Button clicked with ident "+strIdent);
		//handle buttons
		
		//the different actions are predefined here and must not be changed locally
		if(strIdent=="home"){
			m_iNextScene=(int)MainLoop.eState.MENU_MAIN;
			StartFadeOut();
		}
		else if(strIdent=="difficulty" || strIdent=="gamemode"){
			// Both wisch buttons are read on either ident, so mode and difficulty always match
			// what the buttons show.
			m_iDifficulty=((WischButtonScript)m_ButtonScriptArray[0]).GetIndex();
			m_iGameMode=((WischButtonScript)m_ButtonScriptArray[1]).GetIndex();
			//if the score mode is adventure fade out the difficulty button
			if(m_iGameMode==1 && !m_bDifficultyOut){
				m_bDifficultyOut=true;
				m_ButtonScriptArray[0].StartAnimation("out"+Helper.instance.GetDirectionPostFix());
				m_ButtonScriptArray[0].SetActive(false);
			}
			//otherwise fade in
			else if(m_iGameMode==0 && m_bDifficultyOut){
				m_bDifficultyOut=false;
				m_ButtonScriptArray[0].SetActive(true);
				m_ButtonScriptArray[0].StartAnimation("in"+Helper.instance.GetDirectionPostFix());
			}
			
			//fade out current text and fade in with new text					
			m_bFadeTextOut=true;
			m_bFadeTextIn=false;
			Debug.Log("FadeText Out at "+Time.time);
		}
	}
	
	//this function is called every frame
	public override void Update(){

		//handle device input using this function
		if(m_iCurrentScreenWidth!=Screen.width || m_iCurrentScreenHeight!=Screen.height){
			m_iCurrentScreenWidth=Screen.width;
			m_iCurrentScreenHeight=Screen.height;
			InitAspectCorrection();
		}
		
		Vector3 v3CorrectedMousePos=CorrectMouseInput(Input.mousePosition);
		
		//ButtonScripts are short to repeat same behaviour on several buttons
		//the function isHovered() compares the current mouse position with the rect
		for(int i=0;i<m_ButtonScriptArray.Length;i++){
			if(!m_bAnimating && m_ButtonScriptArray[i].CheckForHover(v3CorrectedMousePos)){
				continue;
			}
		}
		
		m_vOldMousePos=Input.mousePosition;
		
		if(m_bFadeTextOut){
			Color color=m_NameText.renderer.material.color;
			color.a-=Time.deltaTime*2f;
			m_NameText.renderer.material.color=color;
			m_ScoreText.renderer.material.color=color;
			m_PlaceText.renderer.material.color=color;
			Debug.Log("m_bFadeText Out with alpha == "+color.a);
			// Only once the text is fully transparent is the new list loaded and the fade in
			// started, so the content swap is never visible.
			if(color.a<=0f){
				Debug.Log("m_bFadeTextOut Done Load highscore");
				m_bFadeTextOut=false;
				m_bFadeTextIn=true;
				LoadHighscore();
			}
		}
		else if(m_bFadeTextIn){
			Color color=m_NameText.renderer.material.color;
			color.a+=Time.deltaTime*2f;
			m_NameText.renderer.material.color=color;
			m_ScoreText.renderer.material.color=color;
			m_PlaceText.renderer.material.color=color;
			Debug.Log("m_bFadeText In with alpha == "+color.a);
			if(color.a>=1f){
				m_bFadeTextIn=false;
			}
		}
		
		// The score text root stays hidden for 0.75 seconds after StartFadeIn (set there) so it
		// appears only after the cover animation.
		if(m_fTextFadeInTimer>0){
			m_fTextFadeInTimer-=Time.deltaTime;
			if(m_fTextFadeInTimer<=0){
				m_bFadeTextIn=true;
				m_ScoreTextRoot.gameObject.SetActiveRecursively(true);
			}
		}
		
		
		//if a button is clicked and this button isn't animating anymore, execute the Clicked function and reset wind
		if(m_iButtonIndex>=0){
			if(!m_ButtonScriptArray[m_iButtonIndex].IsAnimating()){
				ButtonClicked(m_ButtonScriptArray[m_iButtonIndex].m_strIdent);
				m_ButtonScriptArray[m_iButtonIndex].SetButtonTex(1);
				m_iButtonIndex=-1;
				m_bBlockInput=false;
			}
			return;
		}
		//handle the animation process
		//this is not only for the buttons but also for additional animations that don't fit into the "fade in/out" animation name scheme
		else if(m_bAnimating){
			//check for the buttons to finish first, because we wait for all animations to play out
			for(int i=0;i<m_ButtonScriptArray.Length;i++){
				if(!m_ButtonScriptArray[i].IsActive())continue;
				if(m_ButtonScriptArray[i].IsAnimating()){
					return;
				}
			}
			//check for additional animations
			for(int i=0;i<m_AdditionalAnimationArray.Length;i++){
				if(m_AdditionalAnimationArray[i]!=null && m_AdditionalAnimationArray[i].isPlaying()){
					return;
				}
			}
			//if everything is done then set animation bool to false
			m_bAnimating=false;	
		}
		else if(m_bLoadScoreNew){
			// The list is reloaded only once entry animations have finished, and m_bLoadScoreNew
			// is cleared so this happens once.
			m_bLoadScoreNew=false;
			m_bFadeTextOut=true;
		}

		//reset the input is not needed as its cleared within the helper which is also a singleton
		
		//this is only needed when starting and stopping a fade in/out
		//the nice thing is, that at this state the bool m_bAnimating is false and the animation had been done
		//so just call the functions accordingly
		if(m_bFadeIn){
			FadeIn();
		}
		else if(m_bFadeOut && !m_bAnimating){
			m_bFadeOut=false;
			FadeOutDone();
		}

		// Replies from the score service come in through the player preference "sb_result"; it is
		// cleared as soon as it has been read, so each reply is handled only once.
		result=PlayerPrefs.GetString("sb_result");
		
		//check for loaded websites
		if(result!=string.Empty){
			Debug.Log("result is "+result);
			PlayerPrefs.SetString("sb_result","");
			if(result.IndexOf("addScoreResponse")>=0){
				m_bUpload=false;
				m_OnlinePlayerPlace=ParseUploadHighscore(result);
			}
			else if(result.IndexOf("getScoresResponse")>=0){
				m_MessageText.text="";
				Helper.instance.LoadingIcon(false);
				ParseGetRequest();
				LoadHighscoreCalculate();
			}
			result="";
			SetHighlightPosition();
		}
	}
	
	public override void OnGUI(){	

		Vector3 v3CorrectedMousePos=CorrectMouseInput(Input.mousePosition);
		
		Event e=Event.current;
		
		if(m_bBlockInput)return;
		
		if(e.type==EventType.MouseUp){//mouse up
			if(m_bPressed){
				for(int i=0;i<m_ButtonScriptArray.Length;i++){
					if(!m_ButtonScriptArray[i].m_Root.gameObject.active){
						continue;
					}
					if(m_ButtonScriptArray[i].CheckForClick(v3CorrectedMousePos)){
						if(m_ButtonScriptArray[i] is WischButtonScript){
							m_ButtonScriptArray[i].StartAnimation("up"+Helper.instance.GetDirectionPostFix());
							// This uses the index saved on mouse down; a press that began on
							// another button counts here.
							ButtonClicked(m_ButtonScriptArray[m_WischButtonPressedIndex>=0?m_WischButtonPressedIndex:i].m_strIdent);
						}
						else{
							m_ButtonScriptArray[i].StartAnimation("pressed"+Helper.instance.GetDirectionPostFix());
						}
						m_iButtonIndex=i;
						Debug.Log("try to play sound");
						if(m_ButtonScriptArray[i].m_bPlayClickSound)							
							Helper.instance.PlaySound((int)MainLoop.eSound.CLICK);
						m_bBlockInput=true;
						m_bAnimating=true;
					}
				}
				m_bPressed=false;
				m_WischButtonPressedIndex=-1;
			}
		}
		else if(e.type==EventType.MouseDown){//mouse down
			for(int i=0;i<m_ButtonScriptArray.Length;i++){
				if(m_ButtonScriptArray[i].CheckForClick(v3CorrectedMousePos)){
					m_bPressed=true;
					if(m_ButtonScriptArray[i] is WischButtonScript){
						//save the location of the mouse for wisch buttons...
						//the buttons will compare the current location with the saved location for their direction (up/down)
						m_PressedLocation=v3CorrectedMousePos;
						m_WischButtonPressedIndex=i;
					}
				}
			}
		}
		else if(e.type==EventType.MouseDrag || e.type==EventType.MouseMove){
			//check for the mouse status on some buttons(are cancelled if mouse is leaving via drag for example
			for(int i=0;i<m_ButtonScriptArray.Length;i++){
				m_ButtonScriptArray[i].CheckForClick(v3CorrectedMousePos);
			}
			
			if(m_bPressed && m_WischButtonPressedIndex>=0 && m_ButtonScriptArray[m_WischButtonPressedIndex] is WischButtonScript){
				// A vertical drag of more than 10 units from the press point counts as a swipe,
				// fires the click once and ends the press, so one drag triggers only one change.
				if(v3CorrectedMousePos.y-m_PressedLocation.y>10f){
					m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation("up"+Helper.instance.GetDirectionPostFix());
					ButtonClicked(m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent);
					m_WischButtonPressedIndex=-1;
					m_bPressed=false;
				}
				else if(v3CorrectedMousePos.y-m_PressedLocation.y<-10f){
					m_ButtonScriptArray[m_WischButtonPressedIndex].StartAnimation("down"+Helper.instance.GetDirectionPostFix());
					ButtonClicked(m_ButtonScriptArray[m_WischButtonPressedIndex].m_strIdent);
					m_WischButtonPressedIndex=-1;
					m_bPressed=false;
				}
			}
		}
	}
	
	public void SetSettings(int mode,int diff,bool local){
		m_iDifficulty=diff;
		m_iUserDifficulty=diff;
		m_iGameMode=mode;
		

	}
	
	public override void StartFadeIn(bool FadeDirection){
		//set alpha of text to 0
		Color color=m_NameText.renderer.material.color;
		color.a=0f;
		m_NameText.renderer.material.color=color;
		m_ScoreText.renderer.material.color=color;
		m_PlaceText.renderer.material.color=color;
		
		if(m_iNextScene!=999){
			Debug.Log("set position of handle to zero");
		}
		
		Debug.Log("Start FAde In");
		
		m_bLoadScoreNew=true;
		
		m_Highlight.gameObject.SetActiveRecursively(false);
		
		m_ScoreTextRoot.parent=m_TextParent[m_iGUIIndex];
		m_MessageText.transform.parent=m_TextParent[m_iGUIIndex];		
		Vector3 pos=m_MessageText.transform.localPosition;
		pos.x=0;
		m_MessageText.transform.localPosition=pos;
		
		m_ScoreTextRoot.localPosition=new Vector3(0,0,0.2f);
		
		m_ScoreTextRoot.gameObject.SetActiveRecursively(false);
		
		m_fTextFadeInTimer=0.75f;
		
		// Only index 0 is visited, so only the first cover is shown or hidden here.
		for(int i=0;i<1;i++){
			m_Cover[i].gameObject.SetActiveRecursively(i==m_iGUIIndex);
		}		
		// The cover animation picks its direction by the helper postfix, so both directions need
		// "in" and "out" clips of this name.
		m_Cover[m_iGUIIndex].animation.Play("in"+Helper.instance.GetDirectionPostFix());
		
		
		//fadeout of difficulty setting for adventure mode
		//the difficulty fade out doesnt matter for classic mode
		//the fade out or in (depending on game mode) text wont be done in this function which is
		//just called on a class change not on settings change
		if(m_iGameMode!=0){
			m_bDifficultyOut=true;
			m_ButtonScriptArray[0].SetActive(false);
		}
		else{
			m_bDifficultyOut=false;
			m_ButtonScriptArray[0].SetActive(true);
		}
		
		m_bFadeIn=true;
	}
	
	public override void StartFadeOut(){
		m_bFadeOut=true;
		m_bAnimating=true;

		m_ScoreTextRoot.gameObject.SetActiveRecursively(false);

		m_Cover[m_iGUIIndex].animation.Play("out"+Helper.instance.GetDirectionPostFix());
		m_Handle[m_iGUIIndex].animation.Play("out"+Helper.instance.GetDirectionPostFix());
		base.StartFadeOut();
	}
	
	private void SetLoadHighscore(){	
		m_bLoadScoreNew=true;
		m_Highlight.gameObject.active=false;
	}
	
	//this function is called if settings (gamemode or difficulty) changed or fade in
	//settings and loads the new highscore list depending on the settings
	private void LoadHighscore(){
		float start=5.55f;
		m_GenericScripts.StartLoadingIcon();
		Vector3 p=m_ScoreTextRoot.position;
		p.y=start;
		m_ScoreTextRoot.position=p;
		//load highscore depending on mode
		if(m_bLocal){

			string mode="highscores_0";
			int playMode=0;
			if(m_iGameMode==0){
				playMode=m_iDifficulty;
			}
			else{
				playMode=3;
				mode="highscores_1";
			}
			//place or perfect score, separated with newline is on right side
			m_PlaceText.text=m_Place;
			//name is on middle
			m_NameText.text=m_Names[playMode];
			//score is on left
			m_ScoreText.text=m_Scores[playMode];
			
			m_strTitle[m_iGUIIndex].text=Helper.instance.GetLoca(mode);
			
			SetHighlightPosition();
		}
		
		LoadHighscoreCalculate();
	}
	
	//this functions adjust the textmesh using the number of rows which rise the "row" index
	private void LoadHighscoreCalculate(){
		m_iTextRows=1;
		for(int i=0;i<m_PlaceText.text.Length;i++){
			if(m_PlaceText.text[i]=='\n'){
				m_iTextRows++;
			}
		}		
		// Up to nine rows keep scale 1; each row past eight divides it further (twelve rows gives
		// size 4, scale 0.25), and 0.1 is the lowest it can go.
		float size=(m_iTextRows-8);
		if(size<1)size=1;
		float scale=1f/size;
		if(scale<0.1f)scale=0.1f;	
		
		float offset=2.54f+(1.84f-1.84f*scale)/2f;
		if(scale==1f){
		offset=2.54f+(1.84f-1.84f*scale)/2f;}

	}
	
	//parse xml-request into strings
	private void ParseGetRequest(){
		m_GenericScripts.StopLoadingIcon();
		m_NameText.text="";
		m_PlaceText.text="";
		m_ScoreText.text="";
		int begin=0,end;
		int loadScore=1;
		// Each pass moves begin past one <score> block: the outer <score>, its <userName>, then
		// the inner <score> value and its closing tags. Any tag that is missing ends parsing with
		// what has been read so far.
		while(begin<result.Length){
			
			//search for a score
			begin=GetOpenTag(begin,"score",result);
			
			//if there are no new scores break
			if(begin==-1)break;
			
			//score was found
			begin+=7;
			
			//so search for userName
			begin=GetOpenTag(begin,"userName",result);
			
			//if there's no user name break
			if(begin==-1)break;
			
			end=GetCloseTag(begin,"userName",result);
			
			//now check if this is the first one, every other player name needs a newline
			if(loadScore!=1){
				m_PlaceText.text+="\n";
				m_NameText.text+="\n";

			}			
			
			// 10 is the length of "<userName>", so the substring is only the text between the
			// tags.
			string searched=result.Substring(begin+10,end-begin-10);
			//if username length is too long the the highscore textmesh goes into the score textmesh
			//not ideally hard coded but in space it works as we know the font size that is used.
			if(searched.Length>m_iMaxNameLength){
				// The name is cut to m_iMaxNameLength characters so that it does not run into the
				// score column, which is sized for the font in use.
				searched=searched.Substring(0,m_iMaxNameLength);
			}
			m_NameText.text+=searched;
			//for the place there's only the number to add
			m_PlaceText.text+=(loadScore.ToString()+".");
			
			//after the playername there must be a score
			begin=end+11;
			
			//search for open score tag
			begin=GetOpenTag(begin,"score",result);
			//if there's no score break
			if(begin==-1)break;
			//search for the open score tag
			end=GetCloseTag(begin,"score",result);
			//if this is not the first score add a new line so add line breaks for name and place list
			if(loadScore!=1){				
				m_ScoreText.text+="\n";
			}
			//now here are your scores...hurray
			m_ScoreText.text+=result.Substring(begin+7,end-begin-7);
			
			//changes in syntax?
			//may cause an index out of bounds exception
			begin=end+8;
			//the next should be the closing tag
			begin=GetCloseTag(begin,"score",result);
			
			if(begin==-1)break;
			
			begin+=8;
			
			//loaded + 1
			loadScore++;			
		}
		
		m_iTextRows=1;
		for(int i=0;i<m_PlaceText.text.Length;i++){
			if(m_PlaceText.text[i]=='\n'){
				m_iTextRows++;
			}
		}
	}
	
	//utility
	//search for an xml open tag
	private int GetOpenTag(int begin,string tag,string searchIn){
		return searchIn.IndexOf("<"+tag+">",begin);
	}
	
	//utility
	//search for an xml close tag, basically its the same as the open tag with a "/" in front of the tag
	private int GetCloseTag(int begin,string tag,string searchIn){
		return GetOpenTag(begin,"/"+tag,searchIn);
	}
	
	public int SaveHighscore(int score,int mode,int time){
		// Only the local list is updated here; time is not stored.
		Debug.Log("SaveHighscore   score="+score+"   mode="+mode);
		string preferedName=PlayerPrefs.GetString("prefered_name");
		int place=AddScoreLocal(preferedName,score,mode);
		m_PlayerPlace=place;
		return place;
	}
	
	public void UploadHighscore(int score,int mode,int time){
	}
	
	public ScoreObject GetScoreAtPlace(int iPlace, int iMode){
		// iPlace is one based (1 to 10) and reads whatever mode was loaded last; iMode is not used
		// to pick the list.
		if(m_LocalScoreArray!=null && iPlace>0 && m_LocalScoreArray.Length>=iPlace){
			return m_LocalScoreArray[iPlace-1];
		}
		return null;
	}
	
	public int GetPlaceWithScore(int score,int mode){
			Debug.Log("GetPlace");
			Debug.Log("1 size of local score array is "+m_LocalScoreArray.Length);
			//calling load before adding/evaluating
			//to assure we work with the most recent highscores (especially helpful on multiple child usage)
			LoadLocalScore(mode);
			Debug.Log("2 size of local score array is "+m_LocalScoreArray.Length);
			
			int place=0;

			//backward loop to find position of score
			for(int i=m_LocalScoreArray.Length;i>=0;i--){
				//break if i hits 0
				//or if the score is lower than the current loop
				//but check for the loop variable constrains as the array might be cleared earlier...
				//wrong output may be possible
				if(i==0 || (m_LocalScoreArray[i-1]!=null && score<=m_LocalScoreArray[i-1].Score)){
					//nothing found...set place 0
					if(i==m_LocalScoreArray.Length){
						place=0;
						break;
					}
					// i is the count of entries scoring at least as much as the new one, so place
					// i+1 is one based; with scores 1000,900,800 and score 850, i=2 and place is
					// 3. A tie goes below the existing entry.
					place=i+1;
					break;
				}
			}
			
			return place;
	}
	
	private int AddScoreLocal(string name,int score,int mode){
		Debug.Log("AddScoreLocal");
				Debug.Log("1 size of local score array is "+m_LocalScoreArray.Length);
		//calling load before adding/evaluating
		//to assure we work with the most recent highscores (especially helpful on multiple child usage)
		LoadLocalScore(mode);
				Debug.Log("2 size of local score array is "+m_LocalScoreArray.Length);
		
		int place=0;

		//backward loop to find position of score
		for(int i=m_LocalScoreArray.Length;i>=0;i--){
			//break if i hits 0
			//or if the score is lower than the current loop
			//but check for the loop variable constrains as the array might be cleared earlier...
			//wrong output may be possible
			if(i==0 || (m_LocalScoreArray[i-1]!=null && score<=m_LocalScoreArray[i-1].Score)){
				//nothing found...set place 0
				if(i==m_LocalScoreArray.Length){
					place=0;
					break;
				}
				//if score is not the first element then set involved scores one down
				//j must be >= the current found array element position
				for(int j=m_LocalScoreArray.Length-2;j>=i;j--){
					//remember this loop is starting from the bottom so every value is within the constraints
					if(m_LocalScoreArray[j]==null)continue;
					m_LocalScoreArray[j+1]=new ScoreObject();
					m_LocalScoreArray[j+1].Score=m_LocalScoreArray[j].Score;
					m_LocalScoreArray[j+1].Name=m_LocalScoreArray[j].Name;
				}					
				m_LocalScoreArray[i]=new ScoreObject();
				m_LocalScoreArray[i].Score=score;
				m_LocalScoreArray[i].Name=name;
				place=i+1;
				break;
			}
		}
		Debug.Log("3 size of local score array is "+m_LocalScoreArray.Length);
		
		//resave highscores
		SaveScoreArray(mode);

		Debug.Log("4 size of local score array is "+m_LocalScoreArray.Length);
		
		//generate new strings for loading
		GenerateStrings();

		Debug.Log("5 size of local score array is "+m_LocalScoreArray.Length);
		
		return place;
	}

	private void SaveScoreArray(int mode){
		string playerName="";
		for(int i=0;i<m_LocalScoreArray.Length;i++){
			if(m_LocalScoreArray[i]==null){
				break;
			}
			if(i!=0){
				playerName+="_";
			}
			playerName+=m_LocalScoreArray[i].Name+"_"+m_LocalScoreArray[i].Score.ToString();
		}
		
		PlayerPrefs.SetString("score_"+mode,playerName);	
		Debug.Log("Save Score Array \n"+playerName);
	}
	
	//loading local scores adding new highscores and save them to register
	private void LoadLocalScore(int mode){
		//clear the array
		for(int i=0;i<m_LocalScoreArray.Length;i++){
			m_LocalScoreArray[i]=null;
		}
		
		//if score does not exist create default scores
		if(!PlayerPrefs.HasKey("score_"+mode.ToString())){
			CreateDefaultScores("score_"+mode.ToString());
		}
		
		//get scores from this difficulty and split them into an array
		string name=PlayerPrefs.GetString("score_"+mode);
		char[] seperator=new char[1];
		seperator[0]='_';
		// Pairs are read two tokens at a time: "Betty_1000_Peter_900" splits into four tokens and
		// fills slots 0 and 1 with Betty/1000 and Peter/900.
		string[] split=name.Split(seperator);
		
		//first element is the player name and second element is the score
		//stop if there's no element...
		if(split.Length<=1){
			// An empty stored string splits into a single empty token, so the array stays all null
			// and the list shows no rows.
			return;
		}
		
		//so lets go load that highscore
		for(int i=0;i<split.Length;i+=2){
			//score list
			m_LocalScoreArray[i/2]=new ScoreObject();
			name=split[i];
			if(name.Length>m_iMaxNameLength){
				name=name.Substring(0,m_iMaxNameLength);
			}
			m_LocalScoreArray[i/2].Name=name;
			//convert to int
			m_LocalScoreArray[i/2].Score=Convert.ToInt32(split[i+1]);
		}		
	}
	
	public void ReloadText(){
		for(int i=0;i<m_ButtonScriptArray.Length;i++){
			m_ButtonScriptArray[i].ReloadText();
		}
	}
	
	//creating default scores if no scores are available per mode
	//will be shown on fresh device or after deleting all app data
	private void CreateDefaultScores(string ident){
		string playerName="";
		for(int i=0;i<10;i++){
			playerName+="player"+i.ToString()+"_"+((100-i)*10).ToString();
			if(i<9){
				playerName+="_";
			}
		}		
		// The score string stores name and score pairs joined by '_', so a name that contains '_'
		// shifts every later pair when LoadLocalScore splits it.
		PlayerPrefs.SetString(ident,"Betty_1000_Peter_900_Steffi_800_Hans_700_Heike_600_Klaus_500_Verena_400_Sigi_300_Ulrike_200_Mario_100");
	}
	
	private void SetHighlightPosition(){
	}
	
	//request templates for the online highscore service
	private static string xmlGetRequest="<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:mem=\"http://memory.scores.example/\"><soapenv:Header><mem:UserIPHeader></mem:UserIPHeader><mem:AuthenticationHeader>{0}</mem:AuthenticationHeader></soapenv:Header><soapenv:Body><mem:getScores><getScoresRequest><gameType>{1}</gameType><start>{2}</start><limit>{3}</limit></getScoresRequest></mem:getScores></soapenv:Body></soapenv:Envelope>";
	
	private static string xmlAddRequest="<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:mem=\"http://memory.scores.example/\"><soapenv:Header><mem:UserIPHeader /><mem:AuthenticationHeader>{0}</mem:AuthenticationHeader></soapenv:Header><soapenv:Body><mem:addScore><addScoreRequest><score><position></position><userId>{1}</userId><userName>{2}</userName><gameType>{3}</gameType><score>{4}</score><time>{5}</time></score></addScoreRequest></mem:addScore></soapenv:Body></soapenv:Envelope>";
	
	private int ParseUploadHighscore(string str){
		// In the editor no reply is parsed and the online place is always 1.
		if(Application.isEditor)
			return 1;
		int begin=GetOpenTag(0,"position",str);
		int end=GetCloseTag(0,"position",str);
		// 10 skips "<position>"; the text between the tags must be an integer, or Convert.ToInt32
		// throws.
		string searched=str.Substring(begin+10,end-begin-10);
		int place=Convert.ToInt32(searched);
		return place;
	}
	
	public void GenerateStrings(){
		//generate place string
		//it's the same for all modes naturally
		m_Place="";
		// Place numbers "1." to "10." are split by newlines, with no newline after the last, so
		// the place column lines up with the ten name rows.
		for(int i=0;i<10;i++){
			m_Place+=(i+1)+".";
			if(i<9){
				m_Place+="\n";
			}			
		}
		
		//generate names and scores string for every mode
		m_Names=new string[4];
		m_Scores=new string[4];
		
		//classic mode, easy
		LoadLocalScore(1);
		m_Names[0]="";
		m_Scores[0]="";	
		for(int i=0;i<m_LocalScoreArray.Length;i++){
			if(m_LocalScoreArray[i]==null)break;
			if(i>0){
				m_Names[0]+="\n";
				m_Scores[0]+="\n";
			}
			// An empty name would give a blank line in the text mesh, so it is shown as "empty";
			// this only changes the loaded copy, not what is stored.
			if(m_LocalScoreArray[i].Name==""){
				m_LocalScoreArray[i].Name="empty";
			}
			m_Names[0]+=m_LocalScoreArray[i].Name;
			if(m_LocalScoreArray[i].Score>999){
				// Scores above 999 get a point between the thousands and the rest, padded to three
				// digits: 12045 shows as "12.045" and 1005 as "1.005".
				m_Scores[0]+=(m_LocalScoreArray[i].Score/1000)+"."+(m_LocalScoreArray[i].Score%1000).ToString("000");
			}
			else
				m_Scores[0]+=m_LocalScoreArray[i].Score;			
		}
		
		//classic mode, mid
		LoadLocalScore(2);
		m_Names[1]="";
		m_Scores[1]="";
		for(int i=0;i<m_LocalScoreArray.Length;i++){
			if(m_LocalScoreArray[i]==null)break;
			if(i>0){
				m_Names[1]+="\n";
				m_Scores[1]+="\n";
			}
			if(m_LocalScoreArray[i].Name==""){
				m_LocalScoreArray[i].Name="empty";
			}
			m_Names[1]+=m_LocalScoreArray[i].Name;
			//seperate thousand with a point when there are more than 999 points to show
			if(m_LocalScoreArray[i].Score>999){
				m_Scores[1]+=(m_LocalScoreArray[i].Score/1000)+"."+(m_LocalScoreArray[i].Score%1000).ToString("000");
			}
			else
				m_Scores[1]+=m_LocalScoreArray[i].Score;
		}		

		//classic mode, hard
		LoadLocalScore(3);		
		m_Names[2]="";
		m_Scores[2]="";
		for(int i=0;i<m_LocalScoreArray.Length;i++){
			if(m_LocalScoreArray[i]==null)break;
			if(i>0){
				m_Names[2]+="\n";
				m_Scores[2]+="\n";
			}
			if(m_LocalScoreArray[i].Name==""){
				m_LocalScoreArray[i].Name="empty";
			}
			m_Names[2]+=m_LocalScoreArray[i].Name;
			if(m_LocalScoreArray[i].Score>999){
				m_Scores[2]+=(m_LocalScoreArray[i].Score/1000)+"."+(m_LocalScoreArray[i].Score%1000).ToString("000");
			}
			else
				m_Scores[2]+=m_LocalScoreArray[i].Score;
		}
		
		//adventure
		LoadLocalScore(7);
		m_Names[3]="";
		m_Scores[3]="";
		for(int i=0;i<m_LocalScoreArray.Length;i++){
			if(m_LocalScoreArray[i]==null)break;
			if(i>0){
				m_Names[3]+="\n";
				m_Scores[3]+="\n";
			}
			if(m_LocalScoreArray[i].Name==""){
				m_LocalScoreArray[i].Name="empty";
			}
			m_Names[3]+=m_LocalScoreArray[i].Name;
			if(m_LocalScoreArray[i].Score>999){
				m_Scores[3]+=(m_LocalScoreArray[i].Score/1000)+"."+(m_LocalScoreArray[i].Score%1000).ToString("000");
			}
			else
				m_Scores[3]+=m_LocalScoreArray[i].Score;
		}
	}
	
	//little class holding name and score of one highscore entry
	public class ScoreObject{
		private int m_iScore;
		private string m_strName;
		
		public ScoreObject(){			
		}
		
		public int Score{
			get{ return m_iScore;}
			set{ m_iScore=value;}			
		}
		
		public string Name{
			get{ return m_strName;}
			set{ m_strName=value;}
		}		
	}
	
	
}
