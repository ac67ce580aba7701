/*
 * Marks the tutorial as seen when it is shown. Its continue button starts a level-1 game when from
 * is 1 and otherwise returns to the menu. TutorialShowed lives in PlayerPrefs and decides which
 * screen opens first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : UIScreen
{
    // 1 when opened from the play path, 0 from the menu's tutorial button.
    public static int from;

    public static bool TutorialShowed
    {
        get { return PlayerPrefs.GetInt("TutorialShowed", 0) == 1; }
        set { PlayerPrefs.SetInt("TutorialShowed", value ? 1 : 0); }
    }

    public Button continueButton;

    private void Awake()
    {
        continueButton.onClick.AddListener(() =>
        {
            if (from == 1)
                GameManager.Instance.StartGame(1, 16.7f, 0, 0, false);
            else
                UIScreenController.Instance.OpenMenu();
        });
    }

    public override void ShowScreen()
    {
        TutorialShowed = true;
    }
}
