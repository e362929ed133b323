// dotnet run --project example -- client ADDRESS | server
// Reads typed lines from standard input (see README) and prints the screen after each.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var game = new Game(args.Length > 0 ? args[0] : "client", args.Length > 1 ? args[1] : "localhost");
        Console.Write(game.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line);
            Console.Write(game.Do(line));
        }
    }
}
