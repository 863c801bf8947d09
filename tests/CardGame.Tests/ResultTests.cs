/*
 * End-to-end tests drive a GameSession through scripted input commands, read screen element texts
 * by id, and check the stored preference text after Quit. Each test starts a fresh session,
 * sometimes seeded with score lists, and chains Send calls with waits between screen changes
 * before reading the screen.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CardGame.Tests
{
	public class ResultTests
	{
		[Fact]
		public void ResultsRankTheTotalTakeTheTypedNameAndSaveItToTheHighscores()
		{
			GameSession game = new GameSession().NewGame();
			List<string> screen = game.Solve().Screen();
			Assert.Equal("Score\\nTime bonus\\nTries bonus", GameSession.Text(screen, "result_single_0"));
			// The total 8.800 is the score 7.200 plus the time and tries bonuses of 800 each; the
			// dot groups thousands, as the stored raw value 8800 shows.
			Assert.Equal("7.200\\n800\\n800", GameSession.Text(screen, "result_single_1"));
			Assert.Equal("8.800", GameSession.Text(screen, "result_single_3"));
			Assert.Equal("Rank 1! Type your name and press enter.", GameSession.Text(screen, "result_single_17"));
			Assert.Equal("Betty", GameSession.Text(screen, "result_single_12"));

			// Backspace removes the x, but the expected name keeps neither the hyphen nor the
			// final 0, stopping at 13 characters, and the z typed after Return is not added.
			game.Send("type Ann-x", "key Backspace", "type y1234567890", "key Return", "type z", "wait 0.5");
			Assert.Equal("Anny123456789", game.Text("result_single_9"));

			screen = game.Send("click highscore", "wait 3").Screen();
			Assert.Equal("Highscores classic", GameSession.Text(screen, "title"));
			Assert.StartsWith("Anny123456789\\nBetty\\nPeter", GameSession.Text(screen, "names"));
			Assert.StartsWith("8.800\\n1.000\\n900", GameSession.Text(screen, "scores_text"));
			game.Quit();
			// Stored scores form one underscore-joined list of name and raw score pairs, with the
			// new entry first.
			Assert.Contains("string score_1=Anny123456789_8800_Betty_1000_", game.Prefs);
			Assert.Contains("string prefered_name=Anny123456789\n", game.Prefs);
		}

		[Fact]
		public void UnrankedResultsTakeNoNameAndPlayAgainDealsTheSameBoardSize()
		{
			// Builds a ten-entry list, Top1_99999 through Top10_99990, so the solved game earns no
			// place.
			string best = string.Join("_", Enumerable.Range(1, 10).Select(i => "Top" + i + "_" + (100000 - i)));
			GameSession game = GameSession.WithPrefs("string score_2=" + best);
			game.Send("wait 1", "swipe difficulty up").NewGame();
			List<string> screen = game.Solve().Send("type abc", "key Return", "wait 0.5").Screen();
			Assert.Equal("No place in the highscores this time.", GameSession.Text(screen, "result_single_17"));
			// The result screen shows the last list entry, Top10 with 99.990, and has no
			// result_single_15 element.
			Assert.Equal("Top10", GameSession.Text(screen, "result_single_12"));
			Assert.Equal("99.990", GameSession.Text(screen, "result_single_13"));
			Assert.Null(GameSession.Text(screen, "result_single_15"));

			screen = game.Send("click play", "wait 3").Screen();
			// Play again deals 36 cards and resets score and tries to 0.
			Assert.Equal(36, screen.Count(l => l.StartsWith("image game/card_")));
			Assert.Equal("Score 0\\nTries 0", GameSession.Text(screen, "player_1"));
			game.Quit();
			// The unranked game leaves the stored list unchanged.
			Assert.Contains("string score_2=" + best + "\n", game.Prefs);
		}

		[Fact]
		public void HighscoresSwitchListsBySwipingAndGoHome()
		{
			GameSession game = GameSession.WithPrefs("string score_2=Zed_5000", "string score_7=Ada_9000_Bob_10");
			List<string> screen = game.Send("wait 1", "click highscores", "wait 3").Screen();
			Assert.Equal("Highscores classic", GameSession.Text(screen, "title"));
			Assert.StartsWith("Betty\\nPeter", GameSession.Text(screen, "names"));

			// Swiping difficulty up shows the seeded score_2 list.
			screen = game.Send("swipe difficulty up", "wait 2").Screen();
			Assert.Equal("Zed", GameSession.Text(screen, "names"));
			Assert.Equal("5.000", GameSession.Text(screen, "scores_text"));

			// The gamemode swipe shows the score_7 adventure list and hides the difficulty label;
			// a second swipe returns to classic at Medium.
			screen = game.Send("swipe gamemode up", "wait 2").Screen();
			Assert.Equal("Highscores adventure", GameSession.Text(screen, "title"));
			Assert.Equal("Ada\\nBob", GameSession.Text(screen, "names"));
			Assert.Equal("9.000\\n10", GameSession.Text(screen, "scores_text"));
			Assert.Null(GameSession.Text(screen, "difficulty_2"));

			screen = game.Send("swipe gamemode up", "wait 2").Screen();
			Assert.Equal("Zed", GameSession.Text(screen, "names"));
			Assert.Equal("Medium", GameSession.Text(screen, "difficulty_2"));

			// Dragging home on difficulty shows Hard with the Betty and Peter list.
			screen = game.Send("drag home difficulty", "wait 2").Screen();
			Assert.Equal("Hard", GameSession.Text(screen, "difficulty_2"));
			Assert.StartsWith("Betty\\nPeter", GameSession.Text(screen, "names"));

			Assert.Equal("New game", game.Send("click home", "wait 2").Text("newgame_text"));
			game.Quit();
		}
	}
}
