/*
 * Credits screen that shows a version label built from a bundled text resource and a localized
 * legal line. The "home" button records the next scene and starts the fade-out. When the fade
 * finishes, this menu deactivates and hands control to the main menu.
 */
using System;
using UnityEngine;

public class MenuCredits : MenuScript
{
	public MenuMain m_MainMenu;

	public GenericObjectsScript m_GenericObjectsScript;

	public TextMesh m_TextVersionNumber;

	public GUIText m_tmpLegalLine;

	public TextMesh m_LegalLine;

	public override void Start()
	{
		base.Start();
		// Expects a "build" text resource whose first three lines are the version parts; fewer
		// than three lines makes buildNumber[i] throw.
		TextAsset build = Resources.Load("build") as TextAsset;
		if (build == null)
		{
			Debug.LogError("could not load Text Asset");
			return;
		}
		string[] buildNumber = build.text.Split('\n');
		// If the resource's first lines are 1, 4 and 2, the label reads v1.4.2, with a dot between
		// parts but none after the third.
		this.m_TextVersionNumber.text = "v";
		for (int i = 0; i < 3; i++)
		{
			this.m_TextVersionNumber.text += buildNumber[i];
			if (i < 2)
			{
				this.m_TextVersionNumber.text += ".";
			}
		}
		this.m_TextVersionNumber.renderer.material.color = Color.black;
	}

	public override void StartFadeIn()
	{
		base.StartFadeIn();
		Debug.Log("Load");
		this.m_LegalLine.text = Helper.instance.GetLoca("legal_line");
	}

	public override void FadeOutDone()
	{
		// Any value other than 999 switches to the main menu; ButtonClicked sets the main menu
		// state before fading out.
		if (this.m_iNextScene != 999)
		{
			base.SetActive(false);
			this.m_GenericObjectsScript.SetActiveScript(this.m_MainMenu);
			this.m_MainMenu.StartFadeIn();
		}
	}

	public override void ButtonClicked(string strIdent)
	{
		if (strIdent == "home")
		{
			this.m_iNextScene = (int)MainLoop.eState.MENU_MAIN;
			this.StartFadeOut();
		}
	}
}
