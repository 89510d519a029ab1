using System;

namespace SpaceCheeseGame
{
	class Program
	{

		#region Setting up variables for the game to run.

		// Static variables which will be assigned later, to be transmitted across the entire game. Allocated Memory.
		static int[] cheeseSquares = new int[] {8,15,19,28,33,45,55,59};
		/// <summary>
		/// Stays 0 until ReadNumber runs, so every loop over players does nothing before then.
		/// </summary>
		static int numberOfPlayers = 0;

		// Struct to create a new datatype called "Player", of which it will create a variable for 4 slots, including 2 variables called name and position.
		struct Player
		{
			public string Name;
			public int Position;
		}

		// Creating a new variable of datatype player for 4 players...
		static Player[] player = new Player[4];

		static bool gameOver = GameOver();

		private static Random diceRandom = new Random();


		#endregion

		#region GameLogic

		// Loop to see if the player won yet...
		static bool GameOver()
		{

			for (int i = 0; i < numberOfPlayers; i++)
			{
				// Positions are capped at 64 by PlayerTurn, so an exact match agrees with the >=
				// test in WhichPlayerWon.
				if (player[i].Position == 64)
					return true;
			}
			return false;
		}


		static int WhichPlayerWon()
		{
			for (int i = 0; i < numberOfPlayers; i++)
			{
				if (player[i].Position >= 64)
					return i;
			}
			// 99 means nobody is on 64 or above. It is only called after GameOver() has returned
			// true.
			return 99;

		}

		// Resets the game so it can be played again.
		private static void ResetGame()
		{
			ReadNumber("Enter the number of players : ", 2, 4);
			PlayerNames();
			//Loops through each player and sets them back to 0.
			for (int i = 0; i < numberOfPlayers; i++)
			{
				// Only the first numberOfPlayers slots are reset. Later slots keep old data, but
				// every loop stops at numberOfPlayers.
				player[i].Position = 0;
			}
		}


		// Allows the users to name themselves.
		private static void PlayerNames()
		{

			//loops through the number of players set in ReadNumber
			for (int i = 0; i < numberOfPlayers; i++)
			{
				Console.WriteLine("\n Please Enter Player " + (i + 1) + "'s name: ");

				// Reads the next line being typed, and then saves that line to the memory of the player.
				player[i].Name = Console.ReadLine().ToUpper();
				Console.WriteLine("");
				Console.WriteLine("The name for player " + (i + 1) + " is " + player[i].Name);
			}

		}


		// Initial number checking for data entry to see if the correct amount of players is picked, and range checking.
		private static int ReadNumber(string prompt, int MIN, int MAX)
		{
			Console.Write(prompt);


			do
			{
				// Reads the value of the next input, and checks to see if it's the right datatype, if not, it loops again.
				var str = Console.ReadLine();

				try
				{
					// ReadNumber stores the value in numberOfPlayers itself, which is why
					// ResetGame can ignore its return value.
					numberOfPlayers = Int32.Parse(str);
				}
				catch
				{
					Console.WriteLine("Invalid Value, try again.");
					// Zero is below any MIN used here (2), so a failed parse always prompts again.
					// The prompt itself is printed only once.
					numberOfPlayers = 0;
				}
			}

			// Second check, to see if the value is within the range set by the programmer.
			while (numberOfPlayers < MIN
						 || numberOfPlayers > MAX);

			return numberOfPlayers;

		}


		// Rolling the dice
		private static int DiceThrow()
		{
			// The upper bound is exclusive, giving 1 to 6.
			return diceRandom.Next(1, 7);
		}

		// Checks if any player is hit by a rocket in a square, so they can bounce back. Done this way to check against numberOfPlayers, allowing for changing of number of players in game.
		private static bool RocketInSquare(int squareNo)
		{
			for (int i = 0; i < numberOfPlayers; i++)
			{
				if (player[i].Position == squareNo)
					return true;
			}
			return false;

		}

		// Checks if any player is hit by a cheese, can only be one cheese per square. However, Since it is player check, the same cheese can activate it multiple times if two players are on same cheese.
		private static bool CheesePowerSquare(int squareNo)
		{
			for (int i = 0; i < numberOfPlayers; i++)
			{
				for (int h = 0; h < cheeseSquares.Length; h++)
				{
					// Main passes the mover's own position, so in practice this is true exactly
					// when that square is in cheeseSquares.
					if (player[i].Position == squareNo)
						if (squareNo == cheeseSquares[h])
							return true;
				}
			}
			return false;

		}

		// To Swap places with a cheese.
		private static void CheeseSwap(int playerNo, int swapNo)
		{
			// Swapping a player with themself leaves both positions unchanged.
			int swap = player[playerNo].Position;
			player[playerNo].Position = player[swapNo].Position;
			player[swapNo].Position = swap;
		}


		// Player Interactions...
		private static void PlayerInputCheck()
		{
			Console.WriteLine("\n Press the ENTER key to roll again");
			Console.ReadLine();
		}


		// The turn for each player...
		static void PlayerTurn(int PlayerNo)
		{
			int diceRando = DiceThrow();


			// Does a dice throw and then adds it to the player's position, to see where theyre planning to go.
			int newPosition = player[PlayerNo].Position + DiceThrow();


			/* Finds if the square they moved to has a rocket in it.
			 * If so, it loops again until the player isnt on a square with a rocket in it.
			 */
			while (RocketInSquare(newPosition))
			{
				Console.WriteLine("Rocket In Square " + newPosition + ", bounced to square " + (newPosition + 1) + ".");
				newPosition++;
			}

			// Ensuring that the players dont travel beyond 64 squares and skip the squaml.
			if (newPosition > 64)
			{
				// Overshoot is reflected off 64. Example: from 61 with a roll of 5 the total is
				// 66, 2 over, so the player lands on 62.
				Console.WriteLine("Hit the end of the Universe, and bounced back " + BounceBackFromEnd(newPosition, 64) + " squares.");
				newPosition = 64 - BounceBackFromEnd(newPosition, 64);

				//Double checking for rockets after bouncing...
				while (RocketInSquare(newPosition))
				{
					Console.WriteLine("Rocket In Square " + newPosition + ", bounced to square " + (newPosition - 1) + ".");
					newPosition--;
				}
			}


			// Assigning the result to the player again.
			player[PlayerNo].Position = newPosition;

		}

		// To bounce back from the 64th square to provide a calculation.
		static int BounceBackFromEnd(int position, int totalSquares)
		{
			return position - totalSquares;
		}


		#endregion

		#region Display/Output

		// To provide a status screen at the end of each round and before, so players are aware of where they are, and where other players are.
		private static void StatusScreen()
		{
			Console.WriteLine("========================\n   SPACE CHEESE BATTLE\n========================\n=====CURRENT STATUS=====");
			for (int i = 0; i < numberOfPlayers; i++)
			{
				Console.WriteLine("Player " + (i + 1) + " (" + player[i].Name + ") is on Square " + player[i].Position);

			}
		}


		// A method for a simple to use call using PlayerTurn
		static void MakeMove(int playerNo)
		{
			PlayerTurn(playerNo);

		}

		// Game Over screen and option to restart the game.
		private static void GameOverScreen()
		{
			Console.WriteLine("GAME OVER \n Player " + (WhichPlayerWon() + 1) + " (" + player[WhichPlayerWon()].Name + ")  has won. \n Would you like to play again? (Press Y to Restart, any other key to end)");
			string restartYN = Console.ReadLine().ToUpper();
			// Restarts by calling Main again. Each replay nests one more call, and ResetGame
			// overwrites the count, names and positions.
			if (restartYN == "Y")
				Main();

		}


		// The interactions if a player is hit by a cheese square.
		private static void IfCheesePowerHit(int i)
		{

			Console.WriteLine("Cheese Square Hit \n");
			StatusScreen();
			Console.WriteLine("\n Would you like to SWAP (Press 'S') or ROLL AGAIN (Press 'R')");
			string SwapOrRoll = Console.ReadLine().ToUpper();

			// If they want to swap...
			if (SwapOrRoll == "S")
			{
				Console.WriteLine("\n What player (1-" + numberOfPlayers + ") would like to swap with?");
				string swapPlayerWith = Console.ReadLine();
				int swapPlayerNo;
				// Only a player in this game can be swapped with.
				if (!Int32.TryParse(swapPlayerWith, out swapPlayerNo) || swapPlayerNo < 1 || swapPlayerNo > numberOfPlayers)
				{
					Console.WriteLine("Invalid command, Cheese Power skipped!");
					return;
				}
				// I had to make the userinput one higher and then subtract one so the user can type 1-4 instead of 0-3 to select which player to swap with.
				CheeseSwap(i, swapPlayerNo - 1);
				Console.WriteLine("#SWAPPED WITH PLAYER " + swapPlayerNo + "#");
			}

			// Roll again
			else if (SwapOrRoll == "R")
			{
				// A re-roll that lands on another cheese square gives no further cheese power,
				// because Main checks only once per turn.
				MakeMove(i);
				Console.WriteLine("\n Player " + (i + 1) + " (" + player[i].Name + ") is on position " + player[i].Position + "\n");
			}

			// Cant do anything?
			else { Console.WriteLine("Invalid command, Cheese Power skipped!"); }

		}
		#endregion

		// The main event of the entire programme, used to tie everything together.
		static void Main()
		{
			Console.Clear();
			Console.WriteLine("SPACE CHEESE BATTLE! \n -Created by Jordan Sample \n -Original Gameplay Design by Dr. Casey Example");
			ResetGame();
			Console.WriteLine("\n Press ENTER to begin the game and roll the dice for the first time! \n Good luck, and have fun!");
			Console.ReadLine();

			// The win check runs only between rounds, so the rest of the round still plays after
			// someone reaches 64.
			while (!GameOver())
			{
				Console.Clear();



				// taking each player in the array and making a move.
				for (int i = 0; i < numberOfPlayers; i++)
				{
					// Take a turn function...
					MakeMove(i);
					Console.WriteLine("Player " + (i + 1) + " (" + player[i].Name + ") is on position " + player[i].Position);

					// If there is a cheese, do the following...
					if (CheesePowerSquare(player[i].Position))
					{
						IfCheesePowerHit(i);
					}


					Console.WriteLine("\n PRESS ENTER");
					Console.ReadLine();
				}

				StatusScreen();

				// Simple user input check...
				PlayerInputCheck();

				Console.Clear();
			}


			GameOverScreen();
		}
	}
}
