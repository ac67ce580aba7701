/*
 * Counts sessions in PlayerPrefs: each Start adds one and then raises OnSessionCountChanged. It
 * also builds the store page addresses from the app identifier.
 */
using System;
using UnityEngine;

public class Utils : MonoBehaviour
{
    public static Utils instance;

    public static event Action OnSessionCountChanged;

    public static string StorePageURL
    {
        get { return "https://play.google.com/store/apps/details?id=" + Application.identifier; }
    }

    public static string StorePageURLRate
    {
        get { return "market://details?id=" + Application.identifier; }
    }

    public int SessionCount
    {
        get { return PlayerPrefs.GetInt("SessionCount", 0); }
        private set { PlayerPrefs.SetInt("SessionCount", value); }
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SessionCount++;
        if (OnSessionCountChanged != null)
            OnSessionCountChanged();
    }
}
