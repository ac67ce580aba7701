/*
 * Holds the game's tuning numbers in one shared instance that is set at Awake and read through
 * Values.Instance. LevelPoint is the mass span per level, so level n needs n × LevelPoint.
 * PlayerName is stored in PlayerPrefs and reads "Player" until one is set.
 */
using UnityEngine;

public class Values : MonoBehaviour
{
    public static Values Instance;

    public int LevelPoint = 100;
    public int ReviveDuration = 5;
    public float InitialBoostLenght = 3;
    public float PointFactor = 0.5f;
    public RateSettings rate = new RateSettings { MinGameTime = 60, AfterSession = 3 };
    public RateSettings laterRate = new RateSettings { MinGameTime = 60, AfterSession = 2 };
    public float AreaRadius = 10;
    public float DeathCountDown = 5;
    public float Speed = 2;
    public float BoostSpeed = 2;
    public int StartOfferLevel = 3;
    public float InterstitialMinGameTime = 30;

    public string PlayerName
    {
        get { return PlayerPrefs.GetString("PlayerName", "Player"); }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }

    private void Awake()
    {
        Instance = this;
    }
}
