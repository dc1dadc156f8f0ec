using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a game through the player's host, as `dotnet run --project player` does, quietly.</summary>
public static class Play
{
    public static Host Start(string game, int seed = 1)
    {
        var host = new Host { Output = line => { } };
        Assert.True(host.Load(game, seed));
        return host;
    }
}
