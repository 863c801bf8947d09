/*
 * At startup, shows the build version from the "build" text resource, writes default "loca" and
 * "sound" preferences when they are missing, then loads the "main" scene.
 */
using UnityEngine;

public class StartUpScript : MonoBehaviour 
{

	public GUIText m_TextVersionNumber;
	
	bool m_bInit;

	// Use this for initialization
	void Start () 
	{
		
		m_bInit = true;
		
		TextAsset build = Resources.Load("build") as TextAsset;
		
		if(build == null)
		{
			
			Debug.LogError("could not load Text Asset");
			// Returning here also skips the preference defaults and the scene load.
			return;
		}
		
		// Split the text into lines
		string[] buildNumber = build.text.Split("\n"[0]);
		m_TextVersionNumber.text = "v";
		for(int i=0; i<3; i++)
		{
			
			m_TextVersionNumber.text += buildNumber[i] ;
			if(i<2)
			{
				
				m_TextVersionNumber.text += ".";
				
			}
			
		}
		
		if(PlayerPrefs.HasKey("loca") == false)
		{
		
			Debug.Log("no loca key found create default key");
			PlayerPrefs.SetString("loca", "eng");
		}
		else
		{
			
			Debug.Log("loca key found its ident is "+ PlayerPrefs.GetString("loca"));
			
		}
		
		if(PlayerPrefs.HasKey("sound") == false)
		{
		
			Debug.Log("no sound key found create default key");
			PlayerPrefs.SetString("sound", "true");
		}
		else
		{
			
			Debug.Log("sound key found its ident is "+ PlayerPrefs.GetString("sound"));
			
		}
				
			
		Debug.Log("start up nearly done");
		
		Application.LoadLevel("main");
		
		return;
		
	}

}
