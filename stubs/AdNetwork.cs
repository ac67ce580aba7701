// Stand-in for the ad service. Fill (a requested ad loads) and WatchToEnd (the player watches a
// shown ad to its end) stand for the world; the host's `ad` command and the tests set them.
using System;
using System.Collections.Generic;

public static class AdNetwork
{
    public static bool Fill = true;
    public static bool WatchToEnd = true;

    static readonly HashSet<string> s_Loaded = new HashSet<string>();

    // A new start of the program: no ad is loaded yet.
    public static void Reset()
    {
        s_Loaded.Clear();
    }

    public static void Load(string placement)
    {
        Console.WriteLine("Ad request: {0}, {1}", placement, Fill ? "loaded" : "no fill");
        if (Fill)
            s_Loaded.Add(placement);
        else
            s_Loaded.Remove(placement);
    }

    public static bool IsLoaded(string placement)
    {
        return s_Loaded.Contains(placement);
    }

    // Uses the loaded ad up and calls back whether it was watched to the end.
    public static void Show(string placement, Action<bool> closed)
    {
        bool watched = s_Loaded.Remove(placement) && WatchToEnd;
        Console.WriteLine("Ad shown: {0}, {1}", placement, watched ? "watched" : "skipped");
        closed(watched);
    }
}
