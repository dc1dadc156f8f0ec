using System;
using System.Linq;

/// <summary>
/// Starts one mini-game: `Player GAME [SEED]`, then one command a line on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new Host();
        int seed = 0;
        if (args.Length == 0 || args.Length > 1 && !int.TryParse(args[1], out seed) || !host.Load(args[0], seed))
        {
            Console.WriteLine("usage: Player GAME [SEED]; games: " + string.Join(", ", Host.Games));
            return 1;
        }
        string line;
        while (host.Status == null && (line = Console.ReadLine()) != null)
            host.Run(line);
        return 0;
    }
}
