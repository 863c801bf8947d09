/// <summary>
/// Scene and sound numbers that the photo mode shares with the other screens.
/// </summary>
public class MainLoop
{
	public enum eState
	{
		MENU_MAIN = 0,				// back to the main menu
		FIRST_CONTROLLERS = 3		// first popup button, after home, delete and select
	}
	
	public enum eSound
	{
		CLICK = 0					// the button click
	}
}
