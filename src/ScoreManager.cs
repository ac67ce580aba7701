/*
 * Setting LastScore, LastKill or LastLevel also stores a new best when the value exceeds the old
 * one, so bests only grow; each best reads as 0 until something is stored.
 */
using UnityEngine;

// The last run's results; the best ones are kept in PlayerPrefs.
public static class ScoreManager
{
    private static int s_LastScore, s_LastKill, s_LastLevel;

    /// <summary>
    /// GameManager.StartGame reads this so a revived run resumes its time.
    /// </summary>
    public static float LastSurviveTime { get; set; }
    public static float LastMass { get; set; }

    public static int LastScore
    {
        get { return s_LastScore; }
        // A value equal to the best writes nothing.
        set { s_LastScore = value; if (value > BestScore) BestScore = value; }
    }

    public static int LastKill
    {
        get { return s_LastKill; }
        set { s_LastKill = value; if (value > BestKill) BestKill = value; }
    }

    public static int LastLevel
    {
        get { return s_LastLevel; }
        set { s_LastLevel = value; if (value > BestLevel) BestLevel = value; }
    }

    public static int BestScore
    {
        get { return PlayerPrefs.GetInt("BestScore", 0); }
        private set { PlayerPrefs.SetInt("BestScore", value); }
    }

    public static int BestKill
    {
        get { return PlayerPrefs.GetInt("BestKill", 0); }
        private set { PlayerPrefs.SetInt("BestKill", value); }
    }

    public static int BestLevel
    {
        get { return PlayerPrefs.GetInt("BestLevel", 0); }
        private set { PlayerPrefs.SetInt("BestLevel", value); }
    }
}
