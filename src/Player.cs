/// <summary>
/// Keeps one player's turn count, score, streak and found pairs. TurnCompleted counts the turn and
/// extends the streak when the outcome matches the previous one, or restarts it at 1 when the
/// outcome changes. It then adds points, which CalculateScore gives only for correct turns.
/// </summary>
public class Player {

	private int m_iTurns;
	private int m_iScore;
	private int m_iStreak;
	private int m_iFoundPairs;
	
	private bool m_bLastCorrect;
	
	public Player()
	{
		
		m_iTurns = 0;
		m_iScore = 0;
		m_iStreak = 0;
		m_bLastCorrect = true;
		
	}
	
	public int Score
	{
		
		get { return m_iScore;}
		set { m_iScore = value;}
		
	}
	
	public int Turn
	{
		get { return m_iTurns;}
		set { m_iTurns = value;}		
	}

	public int Streak
	{
		get { return m_iStreak;}
		set { m_iStreak = value;}
		
	}

	public int FoundPairs
	{
		get  { return m_iFoundPairs;}
		set { m_iFoundPairs = value;}
		
	}
	
	public bool LastCorrect
	{
		
		get { return m_bLastCorrect;}
		set { m_bLastCorrect = value;}
		
	}
	
	public int TurnCompleted(bool correct, int cardsAlreadySelected)
	{
		
		Turn++;
		
		if(correct == m_bLastCorrect)
		{
		
			Streak++;
			
		}
		else
		{
	
			m_bLastCorrect = correct;
			Streak = 1;
			
		}
		
		int points = CalculateScore(cardsAlreadySelected);
		
		Score += points;
		
		return points;
		
	}
	
	int CalculateScore(int cardsAlreadySelected)
	{
		
		int turnScore = 0;

		// Positive points for correct pair
		// Multiplied by 'streak' modifier
		
		// correct pair
		if(m_bLastCorrect)
		{
			
			FoundPairs++;	
			if(cardsAlreadySelected == 0)
			{
				
				turnScore = 200;
				
			}
			else if(cardsAlreadySelected == 1)
			{
				
				turnScore = 150;
				
			}
			else if(cardsAlreadySelected >= 2)
			{
				
				turnScore = 100;
				
			}
			
			// Base points fall as more cards were already selected, and are multiplied by the
			// streak. A third correct turn in a row with one card already selected scores 150 × 3
			// = 450. A negative count scores 0.
			turnScore *= Streak;
			
			
		}

		return turnScore;
		
	}
}
