/*
 * Tracks adventure level progression, starting at level 1 with zeroed totals and passing the
 * gameplay script's score, turns and time into each next level.
 */
using UnityEngine;

public class AdventureScript : MonoBehaviour {
	private int m_iLevel;
	public BaseGamePlay m_GamePlayScript;
	public MenuResult m_ResultScreen;
	

	public void StartNewAdventure()
	{
		m_iLevel = 1;
		m_GamePlayScript.InitializeAdventureGame(m_iLevel, 0, 0, 0);
	}

	public void NextLevel()
	{
		int score = m_GamePlayScript.GetScore(0);
		int turnUsed = m_GamePlayScript.GetTurns(0);
		int time = m_GamePlayScript.GetTime();
		m_iLevel++;
		m_GamePlayScript.InitializeAdventureGame(m_iLevel, score, turnUsed, time);
	}
	
	/// <summary>
	/// Only sets the counter; the game is not reinitialized here.
	/// </summary>
	public void SetAdventureLevel(int level)
	{
		m_iLevel = level;
	}
}
