// Starts the game and reads one command a line from standard input.
using System;

Player.Boot();
Console.WriteLine(Player.Help);
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(Player.Run(line));
}
