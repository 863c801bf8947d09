/*
 * Plays whole games through GameSession and checks scores, turns, board sizes, results and saved
 * progress. Turns are chosen from the symbols each card shows, so a fixed plan works on any deal.
 * The waits after clicks let animations and screen changes finish before the next read.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CardGame.Tests
{
	public class GameTests
	{
		[Fact]
		public void ClassicGameIsPlayedToTheResultsOnceTheLastPairIsFound()
		{
			GameSession game = new GameSession().NewGame();
			List<string> screen = game.Screen();
			Assert.Equal(16, screen.Count(l => l.StartsWith("image game/card_") && l.Contains(" game_icoset_classic 1024x1024 clip in")));
			// The listing writes each line break in a text as a backslash followed by n, and the
			// expected strings match that.
			Assert.Equal("Score 0\\nTries 0", GameSession.Text(screen, "player_1"));
			Assert.StartsWith("Time ", GameSession.Text(screen, "time"));

			List<string[]> pairs = game.Pairs();
			// Seven of the eight pairs are matched without a miss, so two cards remain and the
			// results are not up yet.
			foreach (string[] pair in pairs.Take(7)) game.Turn(pair[0], pair[1]);
			screen = game.Send("wait 2").Screen();
			Assert.Equal("Score 5600\\nTries 7", GameSession.Text(screen, "player_1"));
			Assert.Equal(2, screen.Count(l => l.StartsWith("image game/card_")));
			Assert.Null(GameSession.Text(screen, "result_single_2"));

			// The tooltip asks to turn a card until one is turned, then asks for its twin.
			Assert.Equal("Turn a card", game.Send("move " + pairs[7][0], "wait 0.2").Text("tooltip"));
			Assert.Equal("Find its twin", game.Send("click " + pairs[7][0], "move " + pairs[7][1], "wait 0.5").Text("tooltip"));
			screen = game.Send("click " + pairs[7][1], "wait 3").Screen();
			Assert.Equal("Total", GameSession.Text(screen, "result_single_2"));
			Assert.Null(GameSession.Text(screen, "player_1"));
			Assert.DoesNotContain(screen, l => l.StartsWith("image game/card_"));
			game.Quit();
		}

		[Fact]
		public void DifficultyPicksTheBoardSize()
		{
			GameSession game = new GameSession();
			game.Send("wait 1", "swipe difficulty up").NewGame();
			Assert.Equal(36, game.Cards().Count);
			// Home keeps the difficulty, so a second swipe up goes from 36 cards to 64.
			game.Send("click home", "wait 2", "swipe difficulty up").NewGame();
			Assert.Equal(64, game.Cards().Count);
			game.Quit();
		}

		[Fact]
		public void ScoreFallsForCardsSeenBeforeAndGrowsWithTheStreak()
		{
			GameSession game = new GameSession().NewGame();
			List<string[]> pairs = game.Pairs();
			// This miss shows pairs[0][0] and pairs[1][0], so the later matches use seen cards.
			// The asserted steps are +150, +300 and +600 along the streak, then +100 after two
			// misses break it.
			game.Turn(pairs[0][0], pairs[1][0]);
			Assert.Equal("Score 0\\nTries 1", game.Text("player_1"));
			game.Turn(pairs[0][0], pairs[0][1]);
			Assert.Equal("Score 150\\nTries 2", game.Text("player_1"));
			game.Turn(pairs[1][1], pairs[1][0]);
			Assert.Equal("Score 450\\nTries 3", game.Text("player_1"));
			game.Turn(pairs[2][0], pairs[2][1]);
			Assert.Equal("Score 1050\\nTries 4", game.Text("player_1"));
			game.Turn(pairs[3][0], pairs[4][0]).Turn(pairs[3][1], pairs[4][1]);
			Assert.Equal("Score 1050\\nTries 6", game.Text("player_1"));
			game.Turn(pairs[3][0], pairs[3][1]);
			Assert.Equal("Score 1150\\nTries 7", game.Text("player_1"));
			game.Quit();
		}

		[Fact]
		public void DuelPassesTheTurnOnAMissAndEndsWithTheWinner()
		{
			GameSession game = new GameSession();
			game.Send("wait 1", "swipe gamemode down").NewGame();
			List<string> screen = game.Screen();
			Assert.Equal("> Player 1\\nScore 0\\nTries 0", GameSession.Text(screen, "player_1"));
			Assert.Equal("Player 2\\nScore 0\\nTries 0", GameSession.Text(screen, "player_2"));
			Assert.Null(GameSession.Text(screen, "time"));

			List<string[]> pairs = game.Pairs();
			// The miss passes the turn to Player 2, who matches pairs[0] for 150 and keeps the
			// turn; Solve then gives Player 2 every remaining pair.
			game.Turn(pairs[0][0], pairs[1][0]);
			screen = game.Turn(pairs[0][0], pairs[0][1]).Screen();
			Assert.Equal("Player 1\\nScore 0\\nTries 1", GameSession.Text(screen, "player_1"));
			Assert.Equal("> Player 2\\nScore 150\\nTries 1", GameSession.Text(screen, "player_2"));

			screen = game.Solve().Screen();
			Assert.Equal("Player 1", GameSession.Text(screen, "result_duel_0"));
			Assert.Equal("Player 2", GameSession.Text(screen, "result_duel_3"));
			Assert.Equal("Next time!", GameSession.Text(screen, "result_duel_2"));
			Assert.Equal("Winner!", GameSession.Text(screen, "result_duel_5"));
			Assert.Null(GameSession.Text(screen, "play_text"));

			Assert.Equal("New game", game.Send("click back", "wait 2").Text("newgame_text"));
			game.Quit();
		}

		[Fact]
		public void AdventurePlayGoesOnToTheNextLevelWithTheRunningTotals()
		{
			GameSession game = new GameSession();
			game.Send("wait 1", "swipe gamemode up").NewGame();
			Assert.Equal(16, game.Cards().Count);
			List<string> screen = game.Solve().Screen();
			Assert.Equal("Score\\nTries bonus", GameSession.Text(screen, "result_single_0"));
			// Substring(5) drops the leading "Time " to read the seconds shown on level 2.
			int time = int.Parse(game.Send("key Return", "click play", "wait 3").Text("time").Substring(5));

			screen = game.Screen();
			Assert.Equal(36, game.Cards().Count);
			// Score and tries carry over from level 1, and the clock keeps running.
			Assert.Equal("Score 7200\\nTries 8", GameSession.Text(screen, "player_1"));
			Assert.True(time > 6, "time goes on from level 1: " + time);
			game.Send("click home", "wait 2").Quit();

			// A new process in the same folder continues at level 2, so solving it leads to the
			// 64-card level.
			game = new GameSession(game.Dir);
			game.Send("wait 1", "click continue", "wait 3").Solve().Send("key Return", "click play", "wait 4");
			Assert.Equal(64, game.Cards().Count);
			game.Quit();
		}

		[Fact]
		public void HomeSavesTheGameAndContinueRestoresItAlsoAfterARestart()
		{
			GameSession game = new GameSession().NewGame();
			List<string[]> pairs = game.Pairs();
			// One match and one miss, so pairs[1][0] has already been seen when play resumes.
			game.Turn(pairs[0][0], pairs[0][1]).Turn(pairs[1][0], pairs[2][0]);
			Dictionary<string, string> cards = game.Cards();
			List<string> screen = game.Send("click home", "wait 2").Screen();
			Assert.Equal("Continue", GameSession.Text(screen, "continue_text"));

			game.Send("click continue", "wait 3");
			Assert.Equal(cards, game.Cards());
			Assert.Equal("Score 200\\nTries 2", game.Text("player_1"));
			game.Quit();
			// The saved game sits in the prefs under the normal key; only its first values are
			// checked.
			Assert.Contains("string normal=4,4,1,0,", game.Prefs);

			// After a restart the layout is the same, so the old pairs list still fits, and
			// matching the seen card adds 150.
			game = new GameSession(game.Dir);
			game.Send("wait 1", "click continue", "wait 3");
			Assert.Equal(cards, game.Cards());
			game.Turn(pairs[1][0], pairs[1][1]);
			Assert.Equal("Score 350\\nTries 3", game.Text("player_1"));
			game.Quit();
		}
	}
}
