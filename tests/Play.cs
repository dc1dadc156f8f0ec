using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a game through the player's host, as `dotnet run --project player` does, quietly.</summary>
public static class Play
{
    static int turns;

    /// <summary>False after 20000 turns of a test's loops, so that a game that stalls fails instead of hanging.</summary>
    public static bool InTime => ++turns < 20000;

    public static Host Start(string game, int seed = 1)
    {
        turns = 0;
        var host = new Host { Output = line => { } };
        Assert.True(host.Load(game, seed));
        return host;
    }
}
