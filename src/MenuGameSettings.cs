/*
 * Game setup screen with three wrapping selectors (mode, edition, difficulty), each holding an
 * index from 0 to 2. Every click stores its button ident in m_strFadeAction and starts a fade-out.
 * "back", "button_play" and an empty action slide the whole screen; a selector ident animates only
 * that selector's text behind an enabled cover. Update waits until all animations stop, then calls
 * FadeIn or FadeOutDone. FadeOutDone starts the chosen game, or re-enters StartFadeIn to bring in
 * the new text. Start must run before StartFadeIn, because it allocates the arrays StartFadeIn
 * fills.
 */
using System;
using UnityEngine;

public class MenuGameSettings : MenuScript
{
	public MenuMain m_MainMenu;

	public AdventureScript m_iAdventureScript;

	public GenericObjectsScript m_GenericObjectsScript;

	public BaseGamePlay m_GamePlayScript;

	public Transform m_Cover;

	private int m_iNextScreen;

	private int m_iMode;

	private int m_iDifficulty;

	private int m_iEdition;

	private string[] m_strModeText;

	private string[] m_strDifficultText;

	private string[] m_strEditionText;

	private string[] m_strModeDescriptionText;

	private string[] m_strDifficultDescriptionText;

	/// <summary>
	/// A maximum of 2 gives three choices, indices 0 to 2; Start sizes each text array as maximum
	/// plus one.
	/// </summary>
	private int m_iMaxMode = 2;

	private int m_iMaxDifficulty = 2;

	private int m_iMaxEdition = 2;

	private bool m_bTextAnimation;

	private bool m_bTextAnimationIn;

	private int m_iTextAnimationIndex;

	/// <summary>
	/// Empty means the screen has not yet been left through any button, so StartFadeIn and FadeIn
	/// treat it like a full entry.
	/// </summary>
	private string m_strFadeAction = string.Empty;

	public override void Start()
	{
		base.Start();
		this.m_strModeText = new string[this.m_iMaxMode + 1];
		this.m_strDifficultText = new string[this.m_iMaxDifficulty + 1];
		this.m_strEditionText = new string[this.m_iMaxEdition + 1];
		this.m_strModeDescriptionText = new string[this.m_iMaxMode + 1];
		this.m_strDifficultDescriptionText = new string[this.m_iMaxDifficulty + 1];
	}

	public override void FadeOutDone()
	{
		if (this.m_strFadeAction == "back" || this.m_strFadeAction == "button_play")
		{
			this.m_Root.gameObject.SetActiveRecursively(false);
			if (this.m_strFadeAction == "back")
			{
				// The main menu fade-in was already started in StartFadeOut, so "back" only needs
				// to hide this screen.
				return;
			}
			Debug.Log("m_iEditions is " + this.m_iEdition);
			this.m_GamePlayScript.SetGameCardTexture(this.m_GenericObjectsScript.GetEditionTexture(this.m_iEdition));
			int tilesX = 4;
			int tilesY = 4;
			int players = 1;
			if (this.m_iMode == 1)
			{
				players = 2;
			}
			// The grid is 4x4 for difficulty 0, 6x6 for 1 and 8x8 for 2. Mode 1 gives 2 players,
			// for example a 6x6 two-player game.
			if (this.m_iDifficulty == 1)
			{
				tilesX = tilesY = 6;
			}
			else if (this.m_iDifficulty == 2)
			{
				tilesX = tilesY = 8;
			}
			// Mode 2 starts an adventure and ignores the grid size and player count computed
			// above.
			if (this.m_iMode == 2)
			{
				this.m_iAdventureScript.StartNewAdventure();
			}
			else
			{
				this.m_GamePlayScript.InitializeGame(tilesX, tilesY, players);
				this.m_GamePlayScript.StartFadeIn();
			}
		}
		else
		{
			// A selector changed: bring the screen back so the new text animates in, then write
			// the texts for the current indices.
			this.StartFadeIn();
			this.SetButtonTexts();
		}
	}

	public override void ButtonClicked(string strIdent)
	{
		Debug.Log("Button with stringIdent " + strIdent + " pressed");
		// The ident is stored before any branch, because StartFadeOut, FadeIn and FadeOutDone all
		// choose their path from it.
		this.m_strFadeAction = strIdent;
		if (strIdent == "diff_back")
		{
			this.m_iDifficulty--;
			// Stepping back from 0 wraps to the maximum, so diff_back at easy selects index 2;
			// stepping forward past the maximum wraps to 0.
			if (this.m_iDifficulty < 0)
			{
				this.m_iDifficulty = this.m_iMaxDifficulty;
			}
		}
		else if (strIdent == "diff_fwd")
		{
			this.m_iDifficulty++;
			if (this.m_iDifficulty > this.m_iMaxDifficulty)
			{
				this.m_iDifficulty = 0;
			}
		}
		else if (strIdent == "mode_back")
		{
			// Leaving mode 2 plays "outFast" on buttons 1 and 2 and the third text group; arriving
			// at mode 2 plays "inFast". For example, going forward from 1 to 2 plays only the
			// in-animations, and from 2 to 0 only the out-animations.
			if (this.m_iMode == 2)
			{
				this.m_ButtonScriptArray[1].StartAnimation("outFast");
				this.m_ButtonScriptArray[2].StartAnimation("outFast");
				this.m_AdditionalAnimationArray[2].StartAnimation("outFast");
			}
			this.m_iMode--;
			if (this.m_iMode < 0)
			{
				this.m_iMode = this.m_iMaxMode;
			}
			if (this.m_iMode == 2)
			{
				this.m_ButtonScriptArray[1].StartAnimation("inFast");
				this.m_ButtonScriptArray[2].StartAnimation("inFast");
				this.m_AdditionalAnimationArray[2].StartAnimation("inFast");
			}
		}
		else if (strIdent == "mode_fwd")
		{
			if (this.m_iMode == 2)
			{
				this.m_ButtonScriptArray[1].StartAnimation("outFast");
				this.m_ButtonScriptArray[2].StartAnimation("outFast");
				this.m_AdditionalAnimationArray[2].StartAnimation("outFast");
			}
			this.m_iMode++;
			if (this.m_iMode > this.m_iMaxMode)
			{
				this.m_iMode = 0;
			}
			if (this.m_iMode == 2)
			{
				this.m_ButtonScriptArray[1].StartAnimation("inFast");
				this.m_ButtonScriptArray[2].StartAnimation("inFast");
				this.m_AdditionalAnimationArray[2].StartAnimation("inFast");
			}
		}
		else if (strIdent == "edition_back")
		{
			Debug.Log("--");
			this.m_iEdition--;
			if (this.m_iEdition < 0)
			{
				this.m_iEdition = this.m_iMaxEdition;
			}
		}
		else if (strIdent == "edition_fwd")
		{
			Debug.Log("++");
			this.m_iEdition++;
			if (this.m_iEdition > this.m_iMaxEdition)
			{
				this.m_iEdition = 0;
			}
		}
		else if (strIdent == "back")
		{
			Debug.Log("Button with stringIdent " + strIdent + " pressed");
		}
		else if (strIdent == "buton_play")
		{
			Debug.Log("Button with stringIdent " + strIdent + " pressed");
		}
		// Every ident fades out, including selector arrows, which take the text-only path in
		// StartFadeOut.
		this.StartFadeOut();
	}

	public override void StartFadeOut()
	{
		Debug.Log("Start Fade out for " + this.ToString());
		this.m_bFadeOut = true;
		this.m_bAnimating = true;
		// Forward arrows slide content out to the left and every other action slides it out to the
		// right, so the new text appears to come from the arrow's side.
		string animation = "outRight";
		if (this.m_strFadeAction.EndsWith("fwd"))
		{
			animation = "outLeft";
		}
		if (this.m_strFadeAction == "back" || this.m_strFadeAction == "button_play" || this.m_strFadeAction == string.Empty)
		{
			this.m_Cover.renderer.enabled = false;
			if (this.m_strFadeAction == "button_play")
			{
				this.m_GenericObjectsScript.FadeOut();
			}
			for (int i = 0; i < this.m_ButtonScriptArray.Length; i++)
			{
				this.m_ButtonScriptArray[i].StartAnimation(animation);
			}
			for (int j = 0; j < this.m_AdditionalAnimationArray.Length; j++)
			{
				this.m_AdditionalAnimationArray[j].StartAnimation(animation);
			}
			// The main menu fades in alongside this screen's exit instead of waiting for
			// FadeOutDone.
			if (this.m_strFadeAction == "back")
			{
				this.m_MainMenu.StartFadeIn();
			}
		}
		else
		{
			Debug.Log("start animation");
			// Text-only change: the cover stays on while the selector's text animates out; the
			// first argument is true for back arrows.
			this.m_Cover.renderer.enabled = true;
			if (this.m_strFadeAction.EndsWith("fwd"))
			{
				this.StartTextAnimation(false, false);
			}
			else
			{
				this.StartTextAnimation(true, false);
			}
		}
	}

	/// <summary>
	/// Picks the text group from the stored ident: mode is 0, edition 1 and difficulty 2, the same
	/// order SetButtonTexts uses. Textin is false when fading out and true when fading in.
	/// </summary>
	private void StartTextAnimation(bool direction, bool Textin)
	{
		this.m_bTextAnimation = true;
		this.m_bTextAnimationIn = true;
		this.m_iTextAnimationIndex = 0;
		if (this.m_strFadeAction.IndexOf("mode") >= 0)
		{
			this.m_iTextAnimationIndex = 0;
		}
		else if (this.m_strFadeAction.IndexOf("edition") >= 0)
		{
			this.m_iTextAnimationIndex = 1;
		}
		else if (this.m_strFadeAction.IndexOf("diff") >= 0)
		{
			this.m_iTextAnimationIndex = 2;
		}
		this.m_AdditionalAnimationArray[this.m_iTextAnimationIndex].AnimateText(Textin, direction);
	}

	public override void StartFadeIn()
	{
		this.m_AdditionalAnimationArray[0].SetOffset(0, new Vector3(0f, 0.03f, -0.2f));
		this.m_AdditionalAnimationArray[0].SetOffset(1, new Vector3(0f, 0.03f, -0.2f));
		this.m_AdditionalAnimationArray[1].SetOffset(0, new Vector3(0f, 0.03f, -0.2f));
		this.m_AdditionalAnimationArray[2].SetOffset(0, new Vector3(0f, 0.03f, -0.2f));
		this.m_AdditionalAnimationArray[2].SetOffset(1, new Vector3(0f, 0.03f, -0.2f));
		// The localized strings are reloaded on every fade-in, so they are filled before
		// SetButtonTexts reads them, including the call made right after this method in
		// FadeOutDone.
		this.m_strModeText[0] = Helper.instance.GetLoca("settings_game_mode_classic");
		this.m_strModeText[1] = Helper.instance.GetLoca("settings_game_mode_duel");
		this.m_strModeText[2] = Helper.instance.GetLoca("settings_game_mode_adventure");
		this.m_strDifficultText[0] = Helper.instance.GetLoca("settings_easy");
		this.m_strDifficultText[1] = Helper.instance.GetLoca("settings_medium");
		this.m_strDifficultText[2] = Helper.instance.GetLoca("settings_hard");
		this.m_strEditionText[0] = Helper.instance.GetLoca("settings_edition_classic");
		this.m_strEditionText[1] = Helper.instance.GetLoca("settings_edition_kids");
		this.m_strEditionText[2] = Helper.instance.GetLoca("settings_edition_photo");
		this.m_strModeDescriptionText[0] = Helper.instance.GetLoca("settings_game_mode_classic_desc");
		this.m_strModeDescriptionText[1] = Helper.instance.GetLoca("settings_game_mode_duel_desc");
		this.m_strModeDescriptionText[2] = Helper.instance.GetLoca("settings_game_mode_adventure_desc");
		this.m_strDifficultDescriptionText[0] = Helper.instance.GetLoca("settings_easy_desc");
		this.m_strDifficultDescriptionText[1] = Helper.instance.GetLoca("settings_medium_desc");
		this.m_strDifficultDescriptionText[2] = Helper.instance.GetLoca("settings_hard_desc");
		// Full entry: texts are written, buttons reset, and m_bFadeIn lets Update call FadeIn once
		// earlier animations have finished.
		if (this.m_strFadeAction == string.Empty || this.m_strFadeAction == "back" || this.m_strFadeAction == "button_play")
		{
			this.SetButtonTexts();
			this.m_Cover.renderer.enabled = false;
			base.SetActive(true);
			for (int i = 0; i < this.m_ButtonScriptArray.Length; i++)
			{
				this.m_ButtonScriptArray[i].SetButtonTex(1);
				this.m_ButtonScriptArray[i].MoveTextAway();
			}
			this.m_bFadeIn = true;
		}
		else
		{
			this.m_Cover.renderer.enabled = true;
			if (this.m_strFadeAction.EndsWith("fwd"))
			{
				this.StartTextAnimation(false, true);
			}
			else
			{
				this.StartTextAnimation(true, true);
			}
		}
	}

	public override void FadeIn()
	{
		// Runs only when nothing is animating, and clears m_bFadeIn, so a single call from Update
		// starts the slide-in once.
		if (!this.m_bAnimating)
		{
			this.m_bAnimating = true;
			this.m_bFadeIn = false;
			string animation = "inRight";
			if (this.m_strFadeAction.EndsWith("fwd") || this.m_strFadeAction == string.Empty || this.m_strFadeAction == "back")
			{
				Debug.Log("set left anim in ");
				animation = "inLeft";
			}
			this.m_Root.position = new Vector3(0f, 0f, 0f);
			for (int i = 0; i < this.m_ButtonScriptArray.Length; i++)
			{
				// After a selector change, button 0 is not animated again; every other element is
				// animated in.
				if (i != 0 || (!this.m_strFadeAction.EndsWith("_back") && !this.m_strFadeAction.EndsWith("fwd")))
				{
					this.m_ButtonScriptArray[i].StartAnimation(animation);
				}
			}
			for (int j = 0; j < this.m_AdditionalAnimationArray.Length; j++)
			{
				this.m_AdditionalAnimationArray[j].StartAnimation(animation);
			}
		}
	}

	public override void Update()
	{
		// A non-negative index marks a pressed button. Its click is handled only after its press
		// animation ends; the button's texture and pressed state are then reset and the index is
		// cleared.
		if (this.m_iButtonIndex >= 0)
		{
			if (!this.m_ButtonScriptArray[this.m_iButtonIndex].IsAnimating())
			{
				this.m_ButtonScriptArray[this.m_iButtonIndex].SetButtonTex(1);
				this.m_ButtonScriptArray[this.m_iButtonIndex].SetPressed(false);
				this.ButtonClicked(this.m_ButtonScriptArray[this.m_iButtonIndex].m_strIdent);
				this.m_iButtonIndex = -1;
			}
		}
		else
		{
			if (this.m_bAnimating)
			{
				for (int i = 0; i < this.m_ButtonScriptArray.Length; i++)
				{
					if (this.m_ButtonScriptArray[i].IsAnimating())
					{
						return;
					}
				}
				// Input unblocks as soon as every button is still, even while text animations
				// play; m_bAnimating clears only when both sets have stopped.
				this.m_bBlockInput = false;
				for (int j = 0; j < this.m_AdditionalAnimationArray.Length; j++)
				{
					if (this.m_AdditionalAnimationArray[j].isPlaying())
					{
						return;
					}
				}
				this.m_bAnimating = false;
			}
			if (this.m_bFadeIn)
			{
				this.FadeIn();
			}
			else if (this.m_bFadeOut && !this.m_bAnimating)
			{
				this.m_bFadeOut = false;
				this.FadeOutDone();
			}
		}
	}

	private void SetButtonTexts()
	{
		// Each selector's current index picks its label, and mode and difficulty also get a
		// description line.
		this.m_AdditionalAnimationArray[0].SetText(0, this.m_strModeText[this.m_iMode]);
		this.m_AdditionalAnimationArray[0].SetText(1, this.m_strModeDescriptionText[this.m_iMode]);
		this.m_AdditionalAnimationArray[1].SetText(0, this.m_strEditionText[this.m_iEdition]);
		this.m_AdditionalAnimationArray[2].SetText(0, this.m_strDifficultText[this.m_iDifficulty]);
		this.m_AdditionalAnimationArray[2].SetText(1, this.m_strDifficultDescriptionText[this.m_iDifficulty]);
	}
}
