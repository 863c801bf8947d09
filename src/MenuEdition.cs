/// <summary>
/// The "Button1" button fades this menu out; afterwards the main menu fades in and this menu's root
/// is hidden.
/// </summary>
public class MenuEdition : MenuScript
{
	public MenuMain m_MainMenu;

	public override void FadeOutDone()
	{
		this.m_MainMenu.StartFadeIn();
		this.m_Root.gameObject.SetActiveRecursively(false);
	}

	public override void ButtonClicked(string strIdent)
	{
		if (strIdent == "Button1")
		{
			this.StartFadeOut();
		}
	}
}
