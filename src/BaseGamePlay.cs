using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game board: a memory game of sizeX x sizeY cards for one or two players. It deals the
/// pairs, turns the cards, scores each move through Player, counts the time and hands the
/// finished game to the results screen. A game left with "home" is saved under "normal".
/// </summary>
public class BaseGamePlay : MenuScript
{
	public MemoryCard[] m_Cards;							//the 64 cards of the scene, the board uses the first sizeX x sizeY
	public GenericObjectsScript m_GenericObjectsScript;
	public MenuMain m_MainMenu;
	public MenuResult m_ResultScript;
	public AdventureScript m_AdventureScript;
	public TextMesh[] m_PlayerTexts;						//score and tries, one text a player
	public TextMesh m_TimeText;
	
	//the board is 7.04 units (704 pixels) wide and high, right of the texts
	private const float m_fBoardSize = 7.04f;
	private const float m_fBoardX = 6.0f;
	private const float m_fBoardY = 3.84f;
	
	private Player[] m_Players;
	private int m_iSizeX;
	private int m_iSizeY;
	private int m_iPlayerCount;
	private int m_iCurrentPlayer;
	private int m_iAdventureLevel = -1;
	private float m_fTime;
	
	private bool m_bInGame;									//a game runs, so home and quit save it
	private bool m_bGameOver;								//all pairs found, the results follow
	
	private MemoryCard[] m_SelectedCards = new MemoryCard[2];
	private int m_iSelected;								//cards turned in this move
	
	public void InitializeGame(int sizeX, int sizeY, int players)
	{
		m_iAdventureLevel = -1;
		NewBoard(sizeX, sizeY, players);
	}
	
	/// <summary>
	/// Level 1 is 4x4, level 2 is 6x6, level 3 and on are 8x8; score, turns and time go on from the
	/// totals carried in.
	/// </summary>
	public void InitializeAdventureGame(int level, int score, int turns, int time)
	{
		int size = 8;
		if(level == 1)
			size = 4;
		else if(level == 2)
			size = 6;
		
		m_iAdventureLevel = level;
		NewBoard(size, size, 1);
		m_Players[0].Score = score;
		m_Players[0].Turn = turns;
		m_fTime = time;
	}
	
	/// <summary>
	/// Deals (sizeX x sizeY)/2 pairs of symbols drawn at random from the 32, shuffled, and shows the
	/// board.
	/// </summary>
	private void NewBoard(int sizeX, int sizeY, int players)
	{
		m_iSizeX = sizeX;
		m_iSizeY = sizeY;
		m_iPlayerCount = players;
		m_iCurrentPlayer = 0;
		m_fTime = 0;
		m_Players = new Player[players];
		for(int i = 0; i < players; i++)
		{
			m_Players[i] = new Player();
		}
		
		List<int> symbols = new List<int>();
		for(int i = 0; i < 32; i++)
		{
			symbols.Add(i);
		}
		int[] board = new int[sizeX * sizeY];
		for(int i = 0; i < board.Length / 2; i++)
		{
			int index = UnityEngine.Random.Range(0, symbols.Count);
			board[i * 2] = symbols[index];
			board[i * 2 + 1] = symbols[index];
			symbols.RemoveAt(index);
		}
		for(int i = board.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			int tmp = board[i];
			board[i] = board[j];
			board[j] = tmp;
		}
		
		for(int i = 0; i < board.Length; i++)
		{
			m_Cards[i].Initialize(board[i], GetDifficulty());
		}
		ShowBoard();
	}
	
	/// <summary>
	/// Lays the cards out in the 1024x768 design and fades the board in.
	/// </summary>
	private void ShowBoard()
	{
		m_bInGame = true;
		m_bGameOver = false;
		m_iSelected = 0;
		
		float step = m_fBoardSize / m_iSizeX;
		for(int i = 0; i < m_iSizeX * m_iSizeY; i++)
		{
			int col = i % m_iSizeX;
			int row = i / m_iSizeX;
			m_Cards[i].m_Root.localPosition = new Vector3(m_fBoardX + (col - (m_iSizeX - 1) / 2f) * step, m_fBoardY + ((m_iSizeY - 1) / 2f - row) * step, 0);
		}
		
		m_GenericObjectsScript.SetActiveScript(this);
		StartFadeIn();
	}
	
	/// <summary>
	/// Shows the root with the cards of the board that are not found yet; the other cards stay
	/// hidden.
	/// </summary>
	public override void SetActive(bool flag)
	{
		base.SetActive(flag);
		if(!flag)
			return;
		
		for(int i = 0; i < m_Cards.Length; i++)
		{
			m_Cards[i].SetActive(i < m_iSizeX * m_iSizeY && !m_Cards[i].GetFound());
		}
	}
	
	public override void FadeIn()
	{
		bool bStart = !m_bAnimating;
		base.FadeIn();
		if(!bStart)
			return;
		
		//the cards come in one after another
		for(int i = 0; i < m_iSizeX * m_iSizeY; i++)
		{
			if(m_Cards[i].GetFound())
				continue;
			m_Cards[i].SetAnimationDelay(0.02f * i);
			m_Cards[i].StartAnimation("in");
		}
	}
	
	public void SetGameCardTexture(Texture2D tex)
	{
		for(int i = 0; i < m_Cards.Length; i++)
		{
			m_Cards[i].SetTexture(tex);
		}
	}
	
	public override void Update()
	{
		if(m_bInGame && !m_bGameOver)
		{
			m_fTime += Time.deltaTime;
			
			//hover, every frame, so the tooltip stays while the pointer rests on a card
			Vector3 vMousePos = CorrectMouseInput(Input.mousePosition);
			for(int i = 0; i < m_iSizeX * m_iSizeY; i++)
			{
				if(m_Cards[i].gameObject.active)
					m_Cards[i].CheckForHover(vMousePos, m_iSelected);
			}
			
			//the move is done once the second card has turned
			if(m_iSelected == 2 && !m_SelectedCards[0].IsAnimating() && !m_SelectedCards[1].IsAnimating())
			{
				CompleteTurn();
			}
		}
		
		//all pairs found: once the last cards are gone the results take over
		if(m_bGameOver && !m_bFadeOut && !CardsAnimating())
		{
			m_bInGame = false;
			m_iNextScene = 1;
			StartFadeOut();
		}
		
		if(m_Players != null)
			UpdateTexts();
		
		base.Update();
	}
	
	/// <summary>
	/// A pair is found and leaves the board, a miss turns back; in a duel a miss passes the turn.
	/// </summary>
	private void CompleteTurn()
	{
		MemoryCard first = m_SelectedCards[0];
		MemoryCard second = m_SelectedCards[1];
		bool correct = first.GetTexIndex() == second.GetTexIndex();
		
		//cards turned before this move score less
		int cardsAlreadySelected = 0;
		if(first.GetSelectedCounter() > 1)
			cardsAlreadySelected++;
		if(second.GetSelectedCounter() > 1)
			cardsAlreadySelected++;
		
		if(correct)
		{
			first.Found();
			second.Found();
		}
		first.Select();
		second.Select();
		m_iSelected = 0;
		
		m_Players[m_iCurrentPlayer].TurnCompleted(correct, cardsAlreadySelected);
		if(!correct)
		{
			m_iCurrentPlayer = (m_iCurrentPlayer + 1) % m_iPlayerCount;
		}
		
		m_bGameOver = true;
		for(int i = 0; i < m_iSizeX * m_iSizeY; i++)
		{
			if(!m_Cards[i].GetFound())
				m_bGameOver = false;
		}
	}
	
	private bool CardsAnimating()
	{
		for(int i = 0; i < m_iSizeX * m_iSizeY; i++)
		{
			if(m_Cards[i].IsAnimating())
				return true;
		}
		return false;
	}
	
	private void UpdateTexts()
	{
		for(int p = 0; p < m_PlayerTexts.Length; p++)
		{
			string text = string.Empty;
			if(p < m_iPlayerCount)
			{
				text = Helper.instance.GetLoca("game_score") + " " + GetScore(p) + "\n" + Helper.instance.GetLoca("game_tries") + " " + GetTurns(p);
				if(m_iPlayerCount > 1)
				{
					//the player on turn is marked
					string name = Helper.instance.GetLoca("result_player") + " " + (p + 1);
					if(p == m_iCurrentPlayer)
						name = "> " + name;
					text = name + "\n" + text;
				}
			}
			m_PlayerTexts[p].text = text;
		}
		
		if(m_iPlayerCount == 1)
			m_TimeText.text = Helper.instance.GetLoca("game_time") + " " + GetTime();
		else
			m_TimeText.text = string.Empty;
	}
	
	public override void OnGUI()
	{
		base.OnGUI();
		
		Event e = Event.current;
		if(m_bBlockInput || !m_bInGame || m_bGameOver || m_bFadeOut || e.type != EventType.MouseUp || m_iSelected >= 2)
			return;
		
		Vector3 vMousePos = CorrectMouseInput(Input.mousePosition);
		for(int i = 0; i < m_iSizeX * m_iSizeY; i++)
		{
			MemoryCard card = m_Cards[i];
			if(card.gameObject.active && !card.GetFound() && !card.IsSelected() && !card.IsAnimating() && card.CheckForClick(vMousePos))
			{
				card.Select();
				m_SelectedCards[m_iSelected] = card;
				m_iSelected++;
				return;
			}
		}
	}
	
	public override void ButtonClicked(string strIdent)
	{
		if(strIdent == "home")
		{
			SaveGame();
			m_iNextScene = (int)MainLoop.eState.MENU_MAIN;
			StartFadeOut();
		}
	}
	
	public override void FadeOutDone()
	{
		SetActive(false);
		switch(m_iNextScene)
		{
			//back to the main menu
			case (int)MainLoop.eState.MENU_MAIN:
				m_GenericObjectsScript.SetActiveScript(m_MainMenu);
				m_MainMenu.StartFadeIn();
			break;
			
			//game over, show the results
			case 1:
				m_ResultScript.ResetScript();
				m_GenericObjectsScript.SetActiveScript(m_ResultScript);
				m_ResultScript.StartFadeIn();
			break;
		}
	}
	
	/// <summary>
	/// Saves what LoadGame needs to put the same board back, e.g.
	/// "4,4,1,0,12,-1|600,5,2,2,1|3:0:1,7:1:2,...": size, players, player on turn, time, adventure
	/// level; per player score, turns, streak, found pairs, last correct; per card symbol, found,
	/// selected counter.
	/// </summary>
	private void SaveGame()
	{
		List<string> parts = new List<string>();
		parts.Add(m_iSizeX + "," + m_iSizeY + "," + m_iPlayerCount + "," + m_iCurrentPlayer + "," + GetTime() + "," + m_iAdventureLevel);
		for(int p = 0; p < m_iPlayerCount; p++)
		{
			Player player = m_Players[p];
			parts.Add(player.Score + "," + player.Turn + "," + player.Streak + "," + player.FoundPairs + "," + (player.LastCorrect ? 1 : 0));
		}
		List<string> cards = new List<string>();
		for(int i = 0; i < m_iSizeX * m_iSizeY; i++)
		{
			cards.Add(m_Cards[i].GetTexIndex() + ":" + (m_Cards[i].GetFound() ? 1 : 0) + ":" + m_Cards[i].GetSelectedCounter());
		}
		parts.Add(string.Join(",", cards.ToArray()));
		PlayerPrefs.SetString("normal", string.Join("|", parts.ToArray()));
		Debug.Log("Game saved");
	}
	
	public void LoadGame()
	{
		string[] parts = PlayerPrefs.GetString("normal").Split('|');
		string[] head = parts[0].Split(',');
		m_iSizeX = int.Parse(head[0]);
		m_iSizeY = int.Parse(head[1]);
		m_iPlayerCount = int.Parse(head[2]);
		m_iCurrentPlayer = int.Parse(head[3]);
		m_fTime = int.Parse(head[4]);
		m_iAdventureLevel = int.Parse(head[5]);
		
		m_Players = new Player[m_iPlayerCount];
		for(int p = 0; p < m_iPlayerCount; p++)
		{
			string[] values = parts[p + 1].Split(',');
			m_Players[p] = new Player();
			m_Players[p].Score = int.Parse(values[0]);
			m_Players[p].Turn = int.Parse(values[1]);
			m_Players[p].Streak = int.Parse(values[2]);
			m_Players[p].FoundPairs = int.Parse(values[3]);
			m_Players[p].LastCorrect = values[4] == "1";
		}
		
		string[] cards = parts[m_iPlayerCount + 1].Split(',');
		for(int i = 0; i < cards.Length; i++)
		{
			string[] card = cards[i].Split(':');
			m_Cards[i].Initialize(int.Parse(card[0]), GetDifficulty());
			if(card[1] == "1")
				m_Cards[i].Found();
			m_Cards[i].SetSelectedCounter(int.Parse(card[2]));
		}
		//the adventure goes on from the restored level
		if(m_iAdventureLevel > 0)
			m_AdventureScript.SetAdventureLevel(m_iAdventureLevel);
		Debug.Log("Game loaded");
		ShowBoard();
	}
	
	/// <summary>
	/// Clears the board; size and player count stay for the next game.
	/// </summary>
	public void KillGame()
	{
		m_bInGame = false;
		m_bGameOver = false;
		m_iSelected = 0;
		for(int i = 0; i < m_Cards.Length; i++)
		{
			m_Cards[i].SetActive(false);
		}
	}
	
	public void OnApplicationQuit()
	{
		if(m_bInGame)
			SaveGame();
	}
	
	public int GetScore(int player)
	{
		return m_Players[player].Score;
	}
	
	public int GetTurns(int player)
	{
		return m_Players[player].Turn;
	}
	
	public int GetNumberOfFoundPairs(int player)
	{
		return m_Players[player].FoundPairs;
	}
	
	//whole seconds played, in adventure the running total
	public int GetTime()
	{
		return (int)m_fTime;
	}
	
	public int GetPlayerCount()
	{
		return m_iPlayerCount;
	}
	
	public int GetSizeX()
	{
		return m_iSizeX;
	}
	
	public int GetSizeY()
	{
		return m_iSizeY;
	}
	
	//1, 2, 3 for 4x4, 6x6, 8x8
	public int GetDifficulty()
	{
		return m_iSizeX / 2 - 1;
	}
	
	//the level in adventure, -1 otherwise
	public int GetAdventureLevel()
	{
		return m_iAdventureLevel;
	}
	
	//bonus ceilings and the fastest plausible time grow with the number of pairs
	public int GetMaxTryBonus()
	{
		return m_iSizeX * m_iSizeY / 2 * 100;
	}
	
	public int GetTimeBonus()
	{
		return m_iSizeX * m_iSizeY / 2 * 100;
	}
	
	public int GetMinimumTime()
	{
		return m_iSizeX * m_iSizeY / 2 * 2;
	}
}
