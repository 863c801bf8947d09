/*
 * Program registers BuildStartUp and BuildMain with PlayerLoop under the scene names "startup" and
 * "main". BuildMain first creates the shared generic objects and keeps them in s_Generics, because
 * every button and card helper copies that reference. It then creates the bare screens, so the
 * per-screen builders can cross-link screens that already exist. The small helpers Make, Quad,
 * Text and Animated stack into ButtonRoot, Button, Swipe, Header and Card, which fill the fields
 * the scripts read. Last, every screen but the main menu is switched off.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes that the engine would load, built in code: every object and field that the scripts
/// use, wired as their code expects. Positions are world units, a hundredth of the 1024x768 design.
/// A button's object is named after its ident, cards card_00 to card_63, photo cards photo_00 to
/// photo_31.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set by BuildMain before anything else; ButtonRoot and the screen builders copy it into their
	/// scripts, so it must hold the current scene's generics before any of them runs.
	/// </summary>
	private static GenericObjectsScript s_Generics;

	/// <summary>
	/// Each argument is looked up as a type in this assembly. Names that are not MonoBehaviour
	/// subclasses are reported on standard error and skipped. The others each get an object of
	/// their own, built before the start-up script's object.
	/// </summary>
	public static void BuildStartUp(string[] components)
	{
		foreach (string name in components)
		{
			// Assembly.GetType wants the full, case-sensitive name, namespace included, and gives
			// null when nothing matches; MonoBehaviour itself fails IsSubclassOf, so it is
			// rejected too.
			Type type = typeof(Scenes).Assembly.GetType(name);
			if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour)))
			{
				Console.Error.WriteLine("no component named " + name);
				continue;
			}
			new GameObject(name).AddComponent(type);
		}
		
		// Only the version text field of the start-up script is wired here.
		StartUpScript startUp = new GameObject("startup").AddComponent<StartUpScript>();
		startUp.m_TextVersionNumber = Make("version", null, 0.5f, 0.5f).AddComponent<GUIText>();
	}

	/// <summary>
	/// The main menu is the only screen active at load.
	/// </summary>
	public static void BuildMain()
	{
		// Must come first: the button, card and screen builders below read s_Generics.
		s_Generics = BuildGenerics();
		// The adventure script is not a screen, so it gets no m_Root and is left out of the
		// deactivation at the end.
		AdventureScript adventure = new GameObject("adventure").AddComponent<AdventureScript>();
		MenuMain main = MakeScreen<MenuMain>("main");
		BaseGamePlay game = MakeScreen<BaseGamePlay>("game");
		MenuResult result = MakeScreen<MenuResult>("result");
		MenuHighscores highscores = MakeScreen<MenuHighscores>("highscores");
		PhotoMode photo = MakeScreen<PhotoMode>("photomode");
		MenuCredits credits = MakeScreen<MenuCredits>("credits");
		MenuMore more = MakeScreen<MenuMore>("more");

		adventure.m_GamePlayScript = game;
		adventure.m_ResultScreen = result;
		s_Generics.photoModeScript = photo;
		// The main menu starts as the generics' active screen; it is also the one screen not
		// switched off at the end.
		s_Generics.m_ActiveScript = main;

		// All screens already exist, so these builders only fill fields, and their order among
		// each other does not matter.
		BuildMainMenu(main, game, result, highscores, photo, credits, more, adventure);
		BuildGame(game, main, result, adventure);
		BuildResult(result, main, game, highscores, adventure);
		BuildHighscores(highscores, main);
		BuildPhotoMode(photo, main);
		BuildCredits(credits, main);
		BuildMore(more, main);

		// Runs after every child is attached, so the recursive call also hides the buttons, cards
		// and texts of each screen; the main menu is left out of the list.
		foreach (MenuScript screen in new MenuScript[] { game, result, highscores, photo, credits, more })
		{
			screen.gameObject.SetActiveRecursively(false);
		}
	}

	private static GameObject Make(string name, Transform parent, float x, float y)
	{
		// The parent is assigned before the local position, so x and y are relative to the parent,
		// or world coordinates when the parent is null.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	private static Transform Quad(string name, Transform parent, float x, float y, Material material)
	{
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<MeshFilter>();
		// A null material gets a fresh one per quad; a passed material is shared, as Card does for
		// all symbol planes of one screen.
		go.AddComponent<Renderer>().sharedMaterial = material ?? new Material();
		return go.transform;
	}

	private static TextMesh Text(string name, Transform parent, float x, float y)
	{
		GameObject go = Make(name, parent, x, y);
		// Text meshes get their own renderer and material like any quad, but no mesh filter.
		go.AddComponent<Renderer>().sharedMaterial = new Material();
		return go.AddComponent<TextMesh>();
	}

	private static Transform Animated(string name, Transform parent, float x, float y)
	{
		GameObject go = Make(name, parent, x, y);
		// The returned transform carries the Animation; callers hang the visible pieces under it
		// so they move with it.
		go.AddComponent<Animation>();
		return go.transform;
	}

	private static T MakeScreen<T>(string name) where T : MenuScript
	{
		T screen = new GameObject(name).AddComponent<T>();
		// m_Root is the screen's own transform, so every object built under screen.transform falls
		// under that root.
		screen.m_Root = screen.transform;
		return screen;
	}

	/// <summary>
	/// The parts every button has: its root named after the ident, the animated part, a hit area 2
	/// wide and 0.6 high.
	/// </summary>
	private static T ButtonRoot<T>(Transform parent, string ident, float x, float y) where T : ButtonScript
	{
		GameObject root = Make(ident, parent, x, y);
		T button = root.AddComponent<T>();
		button.m_Root = root.transform;
		// All visible parts of a button hang under this animated child at the button's origin.
		button.m_AnimationObject = Animated("anim", root.transform, 0, 0);
		button.m_strIdent = ident;
		// This is the default hit size; Swipe lowers the height to 0.45 and BuildMainMenu narrows
		// the edition buttons to 1.4.
		button.m_fSizeX = 2f;
		button.m_fSizeY = 0.6f;
		button.m_GenericObjects = s_Generics;
		return button;
	}

	/// <summary>
	/// A button with its mesh, icon and (with a loca tag) its text.
	/// </summary>
	private static ButtonScript Button(Transform parent, string ident, float x, float y, string text, string toolTip)
	{
		ButtonScript button = ButtonRoot<ButtonScript>(parent, ident, x, y);
		button.m_ButtonObject = Quad(ident + "_button", button.m_AnimationObject, 0, 0, null);
		button.m_IconObject = Quad(ident + "_icon", button.m_AnimationObject, 0, 0, null);
		// Buttons given a null text, such as each home button, get no TextMesh and leave
		// m_ButtonText unset.
		if (text != null)
		{
			button.m_TextMesh = Text(ident + "_text", button.m_AnimationObject, 0, 0);
			button.m_ButtonText = text;
		}
		button.m_ToolTipIdent = toolTip;
		return button;
	}

	/// <summary>
	/// A swipe button: five entries of the circular list one above the other, the current one in
	/// the middle slot (2), which is the hit area.
	/// </summary>
	private static WischButtonScript Swipe(Transform parent, string ident, float x, float y, string[] texts, string[] toolTips)
	{
		WischButtonScript swipe = ButtonRoot<WischButtonScript>(parent, ident, x, y);
		swipe.m_ButtonObjectArray = new Transform[5];
		swipe.m_IconObjectArray = new Transform[5];
		swipe.m_TextMeshArray = new TextMesh[5];
		for (int i = 0; i < 5; i++)
		{
			// Slots are 0.45 apart from the top down: i=0 sits at 0.9, i=2 at 0 and i=4 at -0.9,
			// so the middle slot lies on the button's origin.
			float slotY = (2 - i) * 0.45f;
			swipe.m_ButtonObjectArray[i] = Quad(ident + "_button_" + i, swipe.m_AnimationObject, 0, slotY, null);
			swipe.m_IconObjectArray[i] = Quad(ident + "_icon_" + i, swipe.m_AnimationObject, 0, slotY, null);
			swipe.m_TextMeshArray[i] = Text(ident + "_" + i, swipe.m_AnimationObject, 0, slotY);
		}
		// The lists are not sized to the five slots: difficulty has three entries, language five.
		swipe.m_strIdentArray = texts;
		swipe.m_strTooltipIdentArray = toolTips;
		// The hit height matches the slot spacing of 0.45; the width keeps the default 2.
		swipe.m_fSizeY = 0.45f;
		return swipe;
	}

	/// <summary>
	/// A header box with its texts, named after the box with their index; a text's loca tag empty
	/// means the script fills it.
	/// </summary>
	private static HeaderScript Header(Transform parent, string name, string[] tags, Vector3[] positions)
	{
		GameObject root = Make(name, parent, 0, 0);
		HeaderScript header = root.AddComponent<HeaderScript>();
		Transform anim = Animated("anim", root.transform, 0, 0);
		header.m_AnimationObject = new Transform[] { anim };
		// The tag array also sets the text count; positions needs at least as many entries, or the
		// loop throws IndexOutOfRangeException.
		header.m_strText = tags;
		header.m_Text = new TextMesh[tags.Length];
		for (int i = 0; i < tags.Length; i++)
		{
			header.m_Text[i] = Text(name + "_" + i, anim, positions[i].x, positions[i].y);
		}
		return header;
	}

	/// <summary>
	/// A card: root, animated part, its back and 32 symbol planes that share one material.
	/// </summary>
	private static Transform Card(Transform parent, string name, Material symbols, out Transform anim, out GameObject[] planes)
	{
		Transform root = Make(name, parent, 0, 0).transform;
		anim = Animated("anim", root, 0, 0);
		// There are 32 planes, one for each of the 32 symbols NewBoard draws from.
		planes = new GameObject[32];
		for (int i = 0; i < 32; i++)
		{
			// The "00" format pads the index, giving symbol_00 to symbol_31.
			planes[i] = Quad("symbol_" + i.ToString("00"), anim, 0, 0, symbols).gameObject;
		}
		return root;
	}

	private static string[] Empty(int count)
	{
		// BuildResult passes these for both boxes, so none of their texts carries a loca tag.
		string[] texts = new string[count];
		for (int i = 0; i < count; i++) texts[i] = string.Empty;
		return texts;
	}

	private static string[] Loca(string prefix, params string[] names)
	{
		// Joins the prefix to each name: Loca("settings_", "easy", "hard") gives settings_easy and
		// settings_hard.
		return Array.ConvertAll(names, n => prefix + n);
	}

	private static GenericObjectsScript BuildGenerics()
	{
		GameObject go = new GameObject("generics");
		GenericObjectsScript generics = go.AddComponent<GenericObjectsScript>();
		// Both backgrounds sit at 5.12, 3.84, the middle of the 10.24 by 7.68 design.
		generics.m_Background = Quad("background", go.transform, 5.12f, 3.84f, new Material());
		generics.m_Background2 = Quad("background2", go.transform, 5.12f, 3.84f, new Material());
		generics.m_Title = Quad("title", go.transform, 5.12f, 7.2f, null);
		// Title and arrow carry the Animation on the quad itself, with no separate animated child.
		generics.m_Title.gameObject.AddComponent<Animation>();
		generics.m_Triangle = Quad("arrow", go.transform, 9.7f, 0.5f, null);
		generics.m_Triangle.gameObject.AddComponent<Animation>();
		generics.m_Icon = Quad("credits_icon", go.transform, 9.9f, 0.4f, null);
		generics.m_ToolTipMesh = Text("tooltip", go.transform, 5.12f, 0.25f);
		generics.m_CardToolTips = new string[] { "tool_card_first", "tool_card_second" };
		// Index 0 is the click, matching MainLoop.eSound.CLICK = 0.
		generics.m_SoundEffects = new AudioClip[] { new AudioClip("click") };
		generics.m_SoundLoop = new AudioClip("music_loop");
		generics.m_AudioSource = Make("effects", go.transform, 0, 0).AddComponent<AudioSource>();
		generics.m_AudioSource2 = Make("music", go.transform, 0, 0).AddComponent<AudioSource>();
		// Only the music source gets a clip, the loop; the effects source is left without one.
		generics.m_AudioSource2.clip = generics.m_SoundLoop;
		return generics;
	}

	/// <summary>
	/// Buttons 0 newgame, 1 highscores, 2 photomode, 3 exit, 4 to 7 the swipes game mode,
	/// difficulty, sound and language, 8 continue, 9 to 12 the editions, 13 more.
	/// </summary>
	private static void BuildMainMenu(MenuMain main, BaseGamePlay game, MenuResult result, MenuHighscores highscores, PhotoMode photo, MenuCredits credits, MenuMore more, AdventureScript adventure)
	{
		Transform root = main.transform;
		main.m_GenericObjectsScript = s_Generics;
		main.m_GamePlayScript = game;
		main.m_ResultScript = result;
		main.m_HighscoreScript = highscores;
		main.m_PhotoModeScript = photo;
		main.m_CreditsScript = credits;
		main.m_MoreScript = more;
		main.m_iAdventureScript = adventure;
		main.m_ClassicKids = new Color(0.2f, 0.3f, 0.6f);
		main.m_TravelerPhoto = new Color(0.6f, 0.3f, 0.2f);
		main.ChooseEditionTextMesh = Text("choose_edition", root, 5.75f, 1.35f);
		main.m_ButtonScriptArray = new ButtonScript[]
		{
			Button(root, "newgame", 2f, 5.6f, "main_menu_newgame", "tool_newgame"),
			Button(root, "highscores", 2f, 4f, "main_menu_highscores", "tool_highscores"),
			Button(root, "photomode", 2f, 3.2f, "main_menu_photomode", "tool_photomode"),
			Button(root, "exit", 2f, 1.6f, "main_menu_exit", "tool_exit"),
			Swipe(root, "gamemode", 5f, 5f, Loca("settings_game_mode_", "classic", "adventure", "duel"), Loca("settings_game_mode_", "classic_desc", "adventure_desc", "duel_desc")),
			Swipe(root, "difficulty", 7.6f, 5f, Loca("settings_", "easy", "medium", "hard"), Loca("settings_", "easy_desc", "medium_desc", "hard_desc")),
			Swipe(root, "sound", 5f, 2.8f, Loca("sound_", "all", "effects", "music", "off"), new string[] { "tool_sound", "tool_sound", "tool_sound", "tool_sound" }),
			Swipe(root, "language", 7.6f, 2.8f, Loca("language_", "ger", "eng", "fra", "ita", "esp"), new string[] { "tool_language", "tool_language", "tool_language", "tool_language", "tool_language" }),
			Button(root, "continue", 2f, 4.8f, "main_menu_continue", "tool_continue"),
			Button(root, "edition_1", 3.5f, 0.8f, "settings_edition_classic", "tool_edition"),
			Button(root, "edition_2", 5f, 0.8f, "settings_edition_kids", "tool_edition"),
			Button(root, "edition_3", 6.5f, 0.8f, "settings_edition_travel", "tool_edition"),
			Button(root, "edition_4", 8f, 0.8f, "settings_edition_photo", "tool_edition"),
			Button(root, "more", 2f, 2.4f, "main_menu_more", "tool_more")
		};
		// The editions stand 1.5 apart (3.5, 5, 6.5, 8), less than the default width 2; 1.4 fits
		// within that spacing.
		foreach (ButtonScript edition in new ButtonScript[] { main.m_ButtonScriptArray[9], main.m_ButtonScriptArray[10], main.m_ButtonScriptArray[11], main.m_ButtonScriptArray[12] })
		{
			edition.m_fSizeX = 1.4f;
		}
	}

	/// <summary>
	/// The board's home button, the 64 cards and the texts for the players and the time.
	/// </summary>
	private static void BuildGame(BaseGamePlay game, MenuMain main, MenuResult result, AdventureScript adventure)
	{
		Transform root = game.transform;
		game.m_GenericObjectsScript = s_Generics;
		game.m_MainMenu = main;
		game.m_ResultScript = result;
		game.m_AdventureScript = adventure;
		// This is the board's only button; BaseGamePlay.ButtonClicked reacts to its ident "home".
		game.m_ButtonScriptArray = new ButtonScript[] { Button(root, "home", 1.2f, 7f, null, "tool_home") };
		// BaseGamePlay.UpdateTexts writes one text per element and blanks those beyond the player
		// count, so player_2 stays empty in single-player games.
		game.m_PlayerTexts = new TextMesh[] { Text("player_1", root, 0.3f, 5.5f), Text("player_2", root, 0.3f, 3.5f) };
		game.m_TimeText = Text("time", root, 0.3f, 1.5f);
		// One material serves the symbol planes of all 64 cards, separate from photo mode's.
		Material symbols = new Material();
		// 64 covers the 8x8 board, the largest InitializeAdventureGame deals.
		game.m_Cards = new MemoryCard[64];
		for (int i = 0; i < 64; i++)
		{
			Transform anim;
			GameObject[] planes;
			Transform card = Card(root, "card_" + i.ToString("00"), symbols, out anim, out planes);
			MemoryCard memoryCard = card.gameObject.AddComponent<MemoryCard>();
			memoryCard.m_Root = card;
			memoryCard.m_AnimationObject = anim;
			memoryCard.m_SymbolPlaneArray = planes;
			// The back is a sibling of the 32 symbol planes under the animated part, with its own
			// material.
			memoryCard.m_BackTexture = Quad("back", anim, 0, 0, null);
			memoryCard.m_GenericObjects = s_Generics;
			game.m_Cards[i] = memoryCard;
		}
	}

	/// <summary>
	/// Buttons 0 highscore, 1 play, 2 back; box 0 with 18 texts for one player, box 1 with 7 for
	/// the duel, the popup and the two player highlights.
	/// </summary>
	private static void BuildResult(MenuResult result, MenuMain main, BaseGamePlay game, MenuHighscores highscores, AdventureScript adventure)
	{
		Transform root = result.transform;
		result.m_MainMenu = main;
		result.m_GameScript = game;
		result.m_GenericObjectsScript = s_Generics;
		result.m_HighscoreScript = highscores;
		result.m_AdventureScript = adventure;
		result.m_ButtonScriptArray = new ButtonScript[]
		{
			Button(root, "highscore", 2.5f, 1f, "result_highscore", "tool_highscores"),
			Button(root, "play", 5.12f, 1f, "result_play", "tool_play"),
			Button(root, "back", 7.7f, 1f, "result_back", "tool_back")
		};
		// Texts 6 and 7 share the spot 5.12, 6.6.
		Vector3[] single = new Vector3[18];
		single[0] = new Vector3(2.5f, 6f, 0);
		single[1] = new Vector3(6f, 6f, 0);
		single[2] = new Vector3(2.5f, 4.8f, 0);
		single[3] = new Vector3(6f, 4.8f, 0);
		single[4] = new Vector3(6f, 4.4f, 0);
		single[5] = new Vector3(5.12f, 7f, 0);
		single[6] = new Vector3(5.12f, 6.6f, 0);
		single[7] = new Vector3(5.12f, 6.6f, 0);
		// Three rows of three columns fill indices 8 to 16, 0.4 apart, with row 0 at y 3.6 and row
		// 2 at 2.8; for example, index 13 is (6, 3.2).
		for (int row = 0; row < 3; row++)
		{
			single[8 + row * 3] = new Vector3(2.5f, 3.6f - row * 0.4f, 0);
			single[9 + row * 3] = new Vector3(3.5f, 3.6f - row * 0.4f, 0);
			single[10 + row * 3] = new Vector3(6f, 3.6f - row * 0.4f, 0);
		}
		single[17] = new Vector3(5.12f, 2.2f, 0);
		Vector3[] duel = new Vector3[7];
		for (int i = 0; i < 6; i++)
		{
			// Indices 0 to 2 go in the left column at x 2.5 and 3 to 5 in the right at 6.5, each
			// 0.5 lower than the last; i=4 gives (6.5, 5.5).
			duel[i] = new Vector3(i < 3 ? 2.5f : 6.5f, 6f - (i % 3) * 0.5f, 0);
		}
		duel[6] = new Vector3(5.12f, 7f, 0);
		result.m_Boxes = new HeaderScript[]
		{
			Header(root, "result_single", Empty(18), single),
			Header(root, "result_duel", Empty(7), duel)
		};
		result.m_PopUp = Header(root, "popup", new string[] { "" }, new Vector3[] { new Vector3(5.12f, 4f, 0) });
		// The highlights sit at x 2.5 and 6.5, the two duel columns.
		result.m_PlayerHighlights = new Transform[] { Quad("highlight_1", root, 2.5f, 5.5f, null), Quad("highlight_2", root, 6.5f, 5.5f, null) };
	}

	/// <summary>
	/// Swipes difficulty (0) and game mode (1), home (2); the list texts hang under the score
	/// text root.
	/// </summary>
	private static void BuildHighscores(MenuHighscores highscores, MenuMain main)
	{
		Transform root = highscores.transform;
		highscores.m_MainMenu = main;
		highscores.m_GenericScripts = s_Generics;
		highscores.m_ButtonScriptArray = new ButtonScript[]
		{
			Swipe(root, "difficulty", 8.2f, 5f, Loca("settings_", "easy", "medium", "hard"), Loca("settings_", "easy_desc", "medium_desc", "hard_desc")),
			Swipe(root, "gamemode", 8.2f, 3f, Loca("settings_game_mode_", "classic", "adventure"), Loca("settings_game_mode_", "classic_desc", "adventure_desc")),
			Button(root, "home", 1.2f, 7f, null, "tool_home")
		};
		highscores.m_Cover = new Transform[] { Animated("cover", root, 4f, 3.84f) };
		highscores.m_Handle = new Transform[] { Animated("handle", root, 4f, 0.8f) };
		Transform textParent = Make("list", root, 2f, 0).transform;
		highscores.m_TextParent = new Transform[] { textParent };
		highscores.m_strTitle = new TextMesh[] { Text("title", root, 4f, 6.6f) };
		highscores.m_Highlight = Quad("highlight", root, 4f, 5f, null);
		highscores.m_ScoreTextRoot = Make("scores", textParent, 0, 0).transform;
		// Columns sit at x 0, 1 and 3.5 under the score root, which sits at the list's origin;
		// relative to the screen they lie at 2, 3 and 5.5.
		highscores.m_PlaceText = Text("places", highscores.m_ScoreTextRoot, 0, 0);
		highscores.m_NameText = Text("names", highscores.m_ScoreTextRoot, 1f, 0);
		highscores.m_ScoreText = Text("scores_text", highscores.m_ScoreTextRoot, 3.5f, 0);
		// The message hangs under the list, not the score root, 1.5 above it.
		highscores.m_MessageText = Text("message", textParent, 0, 1.5f);
	}

	/// <summary>
	/// Buttons 0 home, 1 delete, 2 select; 32 photo cards and the original 1024x1024 atlas.
	/// </summary>
	private static void BuildPhotoMode(PhotoMode photo, MenuMain main)
	{
		Transform root = photo.transform;
		photo.m_MenuMainScript = main;
		photo.m_GenericObjectsScript = s_Generics;
		// The cast throws InvalidCastException if the asset is not a Texture2D; a null result
		// passes through as null.
		photo.m_OrigTex = (Texture2D)Resources.Load("photo_atlas");
		photo.m_ButtonScriptArray = new ButtonScript[]
		{
			Button(root, "home", 1.2f, 7f, null, "tool_home"),
			Button(root, "delete", 3.5f, 0.6f, "photo_delete", "tool_photo_delete"),
			Button(root, "select", 6.7f, 0.6f, "photo_select", "tool_photo_select")
		};
		photo.m_TextBox = Animated("textbox", root, 5.12f, 1.45f);
		// The message is a child of the text box, so it moves with the box's animation.
		photo.m_Message = Text("photo_message", photo.m_TextBox, 0, 0);
		Material symbols = new Material();
		photo.m_Cards = new PhotoModeCard[32];
		for (int i = 0; i < 32; i++)
		{
			Transform anim;
			GameObject[] planes;
			Transform card = Card(root, "photo_" + i.ToString("00"), symbols, out anim, out planes);
			// This back is a child only; the photo card keeps no field for it.
			Quad("game_card_back", anim, 0, 0, null);
			PhotoModeCard photoCard = card.gameObject.AddComponent<PhotoModeCard>();
			photoCard.m_Root = card;
			photoCard.m_AnimationObject = anim;
			photoCard.m_SymbolPlaneArray = planes;
			photo.m_Cards[i] = photoCard;
		}
	}

	private static void BuildCredits(MenuCredits credits, MenuMain main)
	{
		Transform root = credits.transform;
		credits.m_MainMenu = main;
		credits.m_GenericObjectsScript = s_Generics;
		credits.m_ButtonScriptArray = new ButtonScript[] { Button(root, "home", 1.2f, 7f, null, "tool_home") };
		credits.m_TextVersionNumber = Text("credits_version", root, 5.12f, 4.5f);
		credits.m_LegalLine = Text("legal_line", root, 5.12f, 3.5f);
	}

	/// <summary>
	/// Seven buttons read by index parity: the links box1 at 0, box2 at 2, box3 at 4, home at 6;
	/// the odd ones are the unused second page.
	/// </summary>
	private static void BuildMore(MenuMore more, MenuMain main)
	{
		Transform root = more.transform;
		more.m_MainMenu = main;
		more.m_GenericObjectsScript = s_Generics;
		more.m_ButtonScriptArray = new ButtonScript[7];
		for (int i = 0; i < 3; i++)
		{
			string box = "box" + (i + 1);
			// Both indices of a pair get the same ident and position, so two objects named after
			// the box lie on top of each other; i=1 puts box2 at indices 2 and 3, both at y 4.
			more.m_ButtonScriptArray[i * 2] = Button(root, box, 5.12f, 5.5f - i * 1.5f, "more_" + box, "tool_" + box);
			more.m_ButtonScriptArray[i * 2 + 1] = Button(root, box, 5.12f, 5.5f - i * 1.5f, "more_" + box, "tool_" + box);
		}
		more.m_ButtonScriptArray[6] = Button(root, "home", 1.2f, 7f, null, "tool_home");
	}
}
