/*
 * Shows the last screenshot taken during a game, lets the player tweet it, and returns to the menu
 * on close.
 */
#pragma warning disable 1591
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenshotScreen : UIScreen {

    public Button tweetButton;
    public RawImage ssImage;
    public Button closeButton;
    Texture2D texture;

    public ShareScreenshotScreen()
    {

    }

    void Start()
    {
        tweetButton.onClick.AddListener(ShareOnTwitter);
        closeButton.onClick.AddListener(() =>
        {
            UIScreenController.Instance.OpenMenu();
        });
    }

    public override void ShowScreen()
    {
        ssImage.texture = CaptureScreenshot.instance.ScreenshotWithLogoTexture;
        // Width follows the texture's aspect at the current height: a 1920×1080 image in a
        // 400-high rect gets a width of about 711.
        ssImage.rectTransform.sizeDelta = new Vector2(ssImage.rectTransform.sizeDelta.y * ((float)ssImage.texture.width / ssImage.texture.height), ssImage.rectTransform.sizeDelta.y);
    }

    public override void HideScreen()
    {
        base.HideScreen();
        // Clearing the flag sends CongratsScreen's close button to the menu again instead of the
        // screenshot screen.
        GameManager.Instance.screenshotTaken = false;
    }

    public void ShareOnTwitter()
    {
        if (ssImage.texture != null)
        {
            UM_ShareUtility.TwitterShare("Hey! Look at that awesome screenshot from #dotzio ! " + Utils.StorePageURL, CaptureScreenshot.instance.ScreenshotWithLogoTexture);
            Debug.Log("Share image");
        }
        else
        {
            Debug.Log("null");
        }
    }
}
