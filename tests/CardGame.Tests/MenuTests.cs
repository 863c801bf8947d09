/*
 * Checks the main menu and the screens it opens: first-start defaults, the language, mode, sound
 * and difficulty swipes, editions, credits, store links, exit, full screen and the command-line
 * wipe. Settings are read from PlayerPrefs.txt only after Quit, once the process has ended.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CardGame.Tests
{
	public class MenuTests
	{
		[Fact]
		public void StartUpWritesDefaultsAndLoadsTheMainMenu()
		{
			GameSession game = new GameSession();
			Assert.Equal("New game", game.Send("wait 1").Text("newgame_text"));
			game.Quit();
			// Without a settings file the program logs that it creates the loca key, writes the
			// defaults and copies a readme into My Photos.
			Assert.Contains("no loca key found create default key", game.Log);
			Assert.Contains("string loca=eng\n", game.Prefs);
			Assert.Contains("int edition=1\n", game.Prefs);
			Assert.True(File.Exists(Path.Combine(game.UserData, "My Photos", "Readme", "readme_en.txt")));
		}

		[Fact]
		public void MainMenuSpeaksTheSavedLanguageShowsTooltipsAndOpensTheCreditsInTheCorner()
		{
			// The first menu already appears in French because lang=2 is saved before start-up,
			// and with no saved game no Continue button is shown.
			GameSession game = GameSession.WithPrefs("int lang=2");
			List<string> screen = game.Send("wait 1", "move photomode", "wait 0.2").Screen();
			Assert.Equal("Nouvelle partie", GameSession.Text(screen, "newgame_text"));
			Assert.Equal("Français", GameSession.Text(screen, "language_2"));
			Assert.Equal("Jouer avec tes propres photos", GameSession.Text(screen, "tooltip"));
			Assert.Null(GameSession.Text(screen, "continue_text"));

			// Screen point 1000,50 lies in the corner of the 1024x768 window that opens the
			// credits.
			screen = game.Send("click 1000 50", "wait 2").Screen();
			Assert.Equal("Tous droits réservés. Tes photos restent à toi.", GameSession.Text(screen, "legal_line"));
			Assert.Null(GameSession.Text(screen, "newgame_text"));
			game.Quit();
		}

		[Fact]
		public void AdventureHidesTheDifficultyAndSoundSwitchesMusicAndEffects()
		{
			GameSession game = new GameSession();
			List<string> screen = game.Send("wait 1", "swipe gamemode up", "wait 1").Screen();
			Assert.Equal("Adventure", GameSession.Text(screen, "gamemode_2"));
			Assert.Null(GameSession.Text(screen, "difficulty_2"));
			// Each audio line gives the source's state, its volume, how many clips Play recorded
			// and the last one.
			Assert.Contains("audio music: playing volume 1.00 played 1 last music_loop", screen);
			Assert.Contains("audio effects: stopped volume 0.70 played 0", screen);

			// A second swipe up leaves the adventure, so the difficulty returns; the first sound
			// swipe keeps effects only, stopping and muting the music.
			screen = game.Send("swipe gamemode up", "swipe sound up", "wait 1").Screen();
			Assert.Equal("Easy", GameSession.Text(screen, "difficulty_2"));
			Assert.Equal("Effects only", GameSession.Text(screen, "sound_2"));
			Assert.Contains("audio music: stopped volume 0.00 played 1 last music_loop", screen);

			screen = game.Send("swipe sound up", "wait 1").Screen();
			// Turning the music on again calls Play once more, so its count reaches 2, while
			// effects drop to volume 0.00.
			Assert.Contains("audio music: playing volume 1.00 played 2 last music_loop", screen);
			Assert.Contains(screen, l => l.StartsWith("audio effects: stopped volume 0.00"));

			// A press that begins on another button and ends on a swipe turns the swipe.
			Assert.Equal("Medium", game.Send("drag newgame difficulty", "wait 1").Text("difficulty_2"));
			game.Quit();
			// After these swipes the saved indexes are gamemode 2, sound 2 and difficulty 1.
			Assert.Contains("int gamemode=2\n", game.Prefs);
			Assert.Contains("int sound=2\n", game.Prefs);
			Assert.Contains("int difficulty=1\n", game.Prefs);
		}

		[Fact]
		public void LanguageSwipeWrapsAroundAndReloadsEveryText()
		{
			GameSession game = GameSession.WithPrefs("int lang=4");
			Assert.Equal("Nueva partida", game.Send("wait 1").Text("newgame_text"));
			// From Spanish, a swipe up lands on Deutsch and every menu text switches, edition
			// labels included; swiping back restores Spanish and index 4.
			List<string> screen = game.Send("swipe language up", "wait 1").Screen();
			Assert.Equal("Deutsch", GameSession.Text(screen, "language_2"));
			Assert.Equal("Neues Spiel", GameSession.Text(screen, "newgame_text"));
			Assert.Equal("Wähle deine Edition", GameSession.Text(screen, "choose_edition"));
			Assert.Equal("Reisen", GameSession.Text(screen, "edition_3_text"));

			screen = game.Send("swipe language down", "wait 1").Screen();
			Assert.Equal("Nueva partida", GameSession.Text(screen, "newgame_text"));
			game.Quit();
			Assert.Contains("int lang=4\n", game.Prefs);
		}

		[Fact]
		public void EditionButtonsChangeTheBackgroundAndTheCardsOfTheNextGame()
		{
			GameSession game = new GameSession();
			// Each edition swaps both background textures, and the kids edition also gives the
			// next game its own card set.
			List<string> screen = game.Send("wait 1", "click edition_3", "wait 2").Screen();
			Assert.Contains("image generics/background biz_gui_elements_hrz 16x16", screen);
			Assert.Contains("image generics/background2 biz_gui_elements_vrt 16x16", screen);

			screen = game.Send("click edition_2", "wait 2", "click newgame", "wait 3").Screen();
			Assert.Contains("image generics/background kids_gui_elements_hrz 16x16", screen);
			Assert.Equal(16, screen.Count(l => l.StartsWith("image game/card_") && l.Contains(" game_icoset_kids 1024x1024")));
			game.Quit();
			Assert.Contains("int edition=2\n", game.Prefs);
		}

		[Fact]
		public void CreditsShowVersionAndLegalLineAndHomeReturns()
		{
			GameSession game = new GameSession();
			List<string> screen = game.Send("wait 1", "click 1000 50", "wait 2").Screen();
			Assert.Equal("v1.0.0", GameSession.Text(screen, "credits_version"));
			Assert.Equal("All rights reserved. Your photos stay yours.", GameSession.Text(screen, "legal_line"));
			Assert.Equal("New game", game.Send("click home", "wait 2").Text("newgame_text"));
			game.Quit();
		}

		[Fact]
		public void MoreOpensTheStoreLinksAndHomeReturns()
		{
			GameSession game = new GameSession();
			List<string> screen = game.Send("wait 1", "click more", "wait 2").Screen();
			Assert.Equal("Number puzzles", GameSession.Text(screen, "box1_text"));
			Assert.Equal("All our games", GameSession.Text(screen, "box3_text"));
			Assert.Null(GameSession.Text(screen, "newgame_text"));

			// Each box click prints an "open URL" line, which Screen moves into Output rather than
			// the listing, so Output holds exactly these three lines in box order.
			screen = game.Send("click box1", "wait 1", "click box2", "wait 1", "click box3", "wait 1", "click home", "wait 2").Screen();
			Assert.Equal("New game", GameSession.Text(screen, "newgame_text"));
			Assert.Equal(new[]
			{
				"open URL http://itunes.apple.com/de/app/mix-max-ipad-edition/id364619531?mt=8",
				"open URL http://itunes.apple.com/de/app/think-training-fur-den-kopf/id366449216?mt=8",
				"open URL http://itunes.com/GarrozaDigitalGmbH"
			}, game.Output);
			game.Quit();
		}

		[Fact]
		public void ExitQuitsAndSavesTheSettings()
		{
			GameSession game = new GameSession();
			// Exit ends the program by itself, so Quit keeps the input open and only drains the
			// rest of the output; the swipe down is still saved as lang=0.
			game.Send("wait 1", "swipe language down", "wait 1", "click exit", "wait 3");
			game.Quit(false);
			Assert.Contains("int lang=0\n", game.Prefs);
		}

		[Fact]
		public void FullScreenPicksAndRemembersResolutionAndQualityAndLeavingRestoresTheWindow()
		{
			GameSession game = new GameSession();
			// The header reports size, mode and quality: full screen defaults to 1920x1080 at
			// Beautiful, and leaving it restores the 1024x768 window.
			Assert.Equal("screen 1920x1080 fullscreen quality Beautiful", game.Send("wait 1", "fullscreen on", "wait 0.5").ScreenHeader());
			Assert.Equal("screen 1024x768 window quality Beautiful", game.Send("fullscreen off", "wait 0.5").ScreenHeader());
			game.Quit();
			Assert.Contains("string quality=best\n", game.Prefs);
			Assert.Contains("string width=1920\n", game.Prefs);

			// Saved quality and size replace the defaults, with good shown as Good.
			game = GameSession.WithPrefs("string quality=good", "string width=1280", "string height=1024");
			Assert.Equal("screen 1280x1024 fullscreen quality Good", game.Send("wait 1", "fullscreen on", "wait 0.5").ScreenHeader());
			game.Quit();
		}

		[Fact]
		public void DeleteAllKeysWipesTheSavedSettings()
		{
			// DeleteAllKeys goes on the command line; afterwards the saved score key is gone and
			// edition=1 and lang=1 are written again.
			GameSession game = new GameSession(GameSession.PrefsDir("int lang=2", "int edition=3", "string score_1=Zed_5000"), "DeleteAllKeys");
			game.Send("wait 1").Quit();
			Assert.Contains("Delete all PlayerPref Keys", game.Log);
			Assert.DoesNotContain("score_1", game.Prefs);
			Assert.Contains("int edition=1\n", game.Prefs);
			Assert.Contains("int lang=1\n", game.Prefs);
		}
	}
}
