/*
 * Runs a game's start and end and holds the units, the skins and the chosen controller. Unless the
 * run is revived, StartGame places the other units evenly on a circle with random levels; it then
 * opens the game screen and spawns the player at the centre. FinishGame posts the death message,
 * unlocks skins earned by the level reached and opens the revive screen. FinishGameFromRevive
 * later picks the congratulations screen, the screenshot share or the menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum ControllerType { Static, Dynamic }

    public static GameManager Instance;

    public ControllerType SelectedControllerType = ControllerType.Static;
    public SkinStore SkinStore;
    public PlayerUnit PlayerUnit;
    // Every unit in the arena, the player first.
    public List<Unit> Units = new List<Unit>();

    public bool screenshotTaken;
    public float GameLenght;

    private void Awake()
    {
        Instance = this;
        // Numbers each unit by its place in the list, so units must be listed before Awake runs.
        for (int i = 0; i < Units.Count; i++)
            Units[i].Index = i;
    }

    // A revived run keeps its time and the other units as they are.
    public void StartGame(int level, float massPercent, int score, int kill, bool revived)
    {
        GameLenght = revived ? ScoreManager.LastSurviveTime : 0;

        if (!revived)
        {
            for (int i = 1; i < Units.Count; i++)
            {
                // With 8 units, unit i sits at angle 2πi/7 on a circle of half the arena radius,
                // which is 5 when AreaRadius is 10.
                float angle = 2 * Mathf.PI * i / (Units.Count - 1);
                Vector2 position = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * (Values.Instance.AreaRadius / 2);
                // Integer Random.Range excludes the top value, so levels run from 1 to 3; each
                // unit gets a random fill of 0 to 100 % and a score of level × LevelPoint.
                int unitLevel = Random.Range(1, 4);
                Units[i].Spawn(position, unitLevel, Random.Range(0f, 100f), unitLevel * Values.Instance.LevelPoint, 0);
            }
        }

        // The game screen opens first: the player's setters reach its HUD.
        UIScreenController.Instance.Open(UIScreenType.Game);
        PlayerUnit.name = Values.Instance.PlayerName;
        PlayerUnit.Spawn(Vector2.zero, level, massPercent, score, kill);
    }

    public void FinishGame(bool killed, string killerName, int level, int point)
    {
        Notifier.instance.AddMessage(killed ? killerName + " ate you!" : "You left the arena!");
        SkinCollection.Instance.CheckUnlocks(level);
        UIScreenController.Instance.Open(UIScreenType.Dead);
    }

    public void FinishGameFromRevive()
    {
        // Unlocked skins not yet shown come before the screenshot share.
        if (SkinCollection.Instance.IndexList.Count > 0)
            UIScreenController.Instance.Open(UIScreenType.Congrats);
        else if (screenshotTaken)
            UIScreenController.Instance.OpenScreenshot();
        else
            UIScreenController.Instance.OpenMenu();
    }
}
