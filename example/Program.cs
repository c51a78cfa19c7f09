using System;

/// <summary>Starts the game as Unity would and plays it with the commands typed on standard input.</summary>
static class Program
{
    static void Main()
    {
        Player.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Player.Execute(line)) return;
        }
        Player.Quit();
    }
}
