// Stand-in for the analytics service: keeps each event sent and logs it.
using System;
using System.Collections.Generic;

public static class Analytics
{
    public static readonly List<(string name, float value)> Events = new List<(string name, float value)>();

    public static void Send(string name, float value = 0)
    {
        Events.Add((name, value));
        Console.WriteLine("Analytics: {0} {1}", name, value);
    }
}
