/*
 * Tests a console space-cheese board game by reaching its non-public static members through
 * reflection. Set, Get and Place write the shared static state (player count, player array, dice)
 * before a call, and Play swaps in scripted console input and captures everything printed during
 * that one call. A Random subclass that returns a fixed roll makes moves predictable enough to
 * trace square by square.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace SpaceCheeseGame.Tests
{
	public class ProgramTests
	{
		const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Static;
		/// <summary>
		/// Type.GetType returns null if this assembly-qualified name is not found, and every helper
		/// then fails on its first use.
		/// </summary>
		static readonly Type program = Type.GetType("SpaceCheeseGame.Program, SpaceCheeseGame");

		// A die that always shows the same number.
		class Dice(int roll) : Random
		{
			/// <summary>
			/// Only this overload is overridden, so a fixed roll applies only where the game rolls
			/// through Next(min, max).
			/// </summary>
			public override int Next(int minValue, int maxValue)
			{
				return roll;
			}
		}

		// Types the input at the console, calls the method and returns what it printed.
		static string Play(string input, string method, params object[] args)
		{
			// Once the scripted input runs out, ReadLine on the StringReader returns null.
			Console.SetIn(new StringReader(input));
			var output = new StringWriter();
			Console.SetOut(output);
			Call(method, args);
			return output.ToString();
		}

		static object Call(string method, params object[] args)
		{
			return program.GetMethod(method, Flags).Invoke(null, args);
		}

		static object Get(string field)
		{
			return program.GetField(field, Flags).GetValue(null);
		}

		static void Set(string field, object value)
		{
			program.GetField(field, Flags).SetValue(null, value);
		}

		// Seats one player named P1, P2... on each square given.
		static void Place(params int[] squares)
		{
			Set("numberOfPlayers", squares.Length);
			var players = (Array)Get("player");
			for (int i = 0; i < squares.Length; i++)
			{
				object p = players.GetValue(i);
				p.GetType().GetField("Name").SetValue(p, "P" + (i + 1));
				p.GetType().GetField("Position").SetValue(p, squares[i]);
				// Writing the element back is needed if players are value types, because GetValue
				// then returns a boxed copy.
				players.SetValue(p, i);
			}
		}

		static int Position(int i)
		{
			object p = ((Array)Get("player")).GetValue(i);
			return (int)p.GetType().GetField("Position").GetValue(p);
		}

		[Fact]
		public void Start_AsksAgainUntilTwoToFourPlayersThenUpperCasesTheNames()
		{
			// A game with two players has just ended.
			Place(20, 64);
			// Three answers are rejected before 3 is accepted, yet exactly one "Invalid Value"
			// line is expected among them.
			string output = Play("many\n1\n5\n3\nann\nbob\ncy\n", "ResetGame");

			Assert.Equal(3, Get("numberOfPlayers"));
			Assert.Single(Regex.Matches(output, "Invalid Value"));
			Assert.Contains("The name for player 1 is ANN", output);
			Assert.Contains("The name for player 3 is CY", output);
			Assert.Equal(new[] { 0, 0, 0 }, new[] { Position(0), Position(1), Position(2) });
		}

		[Fact]
		public void Rounds_PlayersRollInTurnUntilOneStandsOnTheLastSquare()
		{
			// With ones, player 2 is hit by player 1's rocket every round and so reaches 64 first.
			Set("diceRandom", new Dice(1));
			// The blank lines answer each ENTER prompt. With ones, each player lands on the
			// other's rocket and bounces one further, so both gain 2 a round and player 2 reaches
			// 64 after 32 rounds.
			string output = Play("2\nann\nbob\n" + new string('\n', 200), "Main");

			Assert.Contains("Player 1 (ANN) is on position 1\n", output);
			Assert.Contains("Player 2 (BOB) is on position 2\n", output);
			Assert.Contains("Player 1 (ANN) is on Square 63\nPlayer 2 (BOB) is on Square 64", output);
			Assert.Equal(32, Regex.Matches(output, "Press the ENTER key to roll again").Count);
			Assert.Contains("GAME OVER \n Player 2 (BOB)  has won.", output);
		}

		[Fact]
		public void Rockets_AMoveOntoTakenSquaresGoesOnToTheFirstFreeOne()
		{
			Place(10, 12, 13);
			Set("diceRandom", new Dice(2));
			// 10+2 is 12, which is taken, then 13 is taken, so the player ends on 14.
			string output = Play("", "PlayerTurn", 0);

			Assert.Equal(14, Position(0));
			Assert.Contains("Rocket In Square 12, bounced to square 13.\nRocket In Square 13, bounced to square 14.", output);
		}

		[Fact]
		public void EndOfTheUniverse_AMovePast64BouncesBackByTheOvershootThenDownPastRockets()
		{
			Place(62, 61);
			Set("diceRandom", new Dice(5));
			// 62+5 is 67, which overshoots 64 by 3 and lands on 61; that square is taken, so the
			// player goes down to 60.
			string output = Play("", "PlayerTurn", 0);

			Assert.Equal(60, Position(0));
			Assert.Contains("bounced back 3 squares.\nRocket In Square 61, bounced to square 60.", output);
		}

		[Fact]
		public void CheeseSquares_SwapRollAgainOrSkip()
		{
			Place(8, 30);
			Assert.True((bool)Call("CheesePowerSquare", 8));
			Assert.False((bool)Call("CheesePowerSquare", 30));

			// Swapping with player 2 moves player 1 from 8 to 30 and player 2 from 30 to 8.
			string output = Play("s\n2\n", "IfCheesePowerHit", 0);
			Assert.Contains("Player 1 (P1) is on Square 8", output);
			Assert.Contains("#SWAPPED WITH PLAYER 2#", output);
			Assert.Equal(new[] { 30, 8 }, new[] { Position(0), Position(1) });

			Set("diceRandom", new Dice(3));
			// Rolling again with 3 moves player 1 from 30 to 33.
			output = Play("r\n", "IfCheesePowerHit", 0);
			Assert.Contains("Player 1 (P1) is on position 33", output);

			output = Play("x\n", "IfCheesePowerHit", 0);
			Assert.Contains("Invalid command, Cheese Power skipped!", output);
			// Neither a word nor a seat that is not in this game can be swapped with.
			output = Play("s\ntwo\n", "IfCheesePowerHit", 0) + Play("s\n3\n", "IfCheesePowerHit", 0);
			Assert.Contains("What player (1-2)", output);
			Assert.Equal(2, Regex.Matches(output, "Invalid command, Cheese Power skipped!").Count);
			Assert.Equal(new[] { 33, 8 }, new[] { Position(0), Position(1) });
		}

		[Fact]
		public void GameOver_NamesTheWinnerThenYStartsANewGameAndAnythingElseEnds()
		{
			Place(10, 64);
			Set("diceRandom", new Dice(1));
			// "y" starts a new game with two players, and the blank lines let it run until someone
			// wins.
			string output = Play("y\n2\ncy\ndee\n" + new string('\n', 200), "GameOverScreen");

			Assert.Contains("Player 2 (P2)  has won.", output);
			Assert.Contains("Enter the number of players : ", output);
			// Player 1 starts the new game from square 0, not 10.
			Assert.Contains("Player 1 (CY) is on position 1\n", output);
			Assert.Contains("Player 2 (DEE)  has won.", output);

			output = Play("n\n", "GameOverScreen");
			Assert.DoesNotContain("Enter the number of players", output);
		}
	}
}
