using System;

// The rate popup may show after a game longer than MinGameTime seconds, once AfterSession
// sessions have passed.
[Serializable]
public class RateSettings
{
    public float MinGameTime;
    public int AfterSession;
}
