/*
 * Opening screen whose play button opens the tutorial, setting TutorialScreen.from to 1 first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstScreen : UIScreen {

    public Button playButton;

    public FirstScreen()
    {
    }

    void Start () {
        playButton.onClick.AddListener(Handle_PlayButtonClick);
    }
	
    private void Handle_PlayButtonClick()
    {
        TutorialScreen.from = 1;
        UIScreenController.Instance.OpenTutorial();
    }
}
