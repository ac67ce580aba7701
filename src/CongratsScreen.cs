/*
 * Shows, one at a time, the skins whose indices are queued in SkinCollection.Instance.IndexList,
 * and lets the player share the shown skin image on Facebook or Twitter. Opening the screen takes
 * the first queued index, and each press of the close button takes the next. Once the queue is
 * empty, the close button goes to the menu, or to the screenshot screen if a screenshot was taken
 * during the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class CongratsScreen : UIScreen
{

    public GameObject panel;

    private Texture2D tex;
    string nameOfSkin;
    public RawImage skinImage;
    public Image skinOutlineImage;

    public Button closeButton;
    public Button fbButton;
    public Button twButton;

    public CongratsScreen()
    {
    }

    public void Awake()
    {
        closeButton.onClick.AddListener(ChangeStatus);
        fbButton.onClick.AddListener(ShareOnFacebook);
        twButton.onClick.AddListener(ShareOnTwitter);

    }

    public override void ShowScreen()
    {
        base.ShowScreen();
        // Removing the index after reading it makes the list a queue: with [4, 7], opening shows
        // skin 4 and leaves [7].
        if (SkinCollection.Instance.IndexList.Count > 0) {
            skinImage.texture = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].skinSprite.texture;
            skinOutlineImage.color = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].outlineColor;
            nameOfSkin = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].name;
            SkinCollection.Instance.IndexList.RemoveAt(0);
        }
       
    }

    /// <summary>
    /// Close-button handler: while indices remain it swaps in the next skin and stays open; e.g.
    /// the queue [7] shows skin 7 on this press and leaves on the next.
    /// </summary>
    public void ChangeStatus()
    {
        if (SkinCollection.Instance.IndexList.Count > 0)
        {
            skinImage.texture = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].skinSprite.texture;
            skinOutlineImage.color = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].outlineColor;
            nameOfSkin = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].name;
            SkinCollection.Instance.IndexList.RemoveAt(0);
        }
        else
        {
            // The flag is set when the screenshot button is pressed in GameScreen and cleared when
            // ShareScreenshotScreen hides.
            if (!GameManager.Instance.screenshotTaken)
            {
                UIScreenController.Instance.OpenMenu();
            }
            else
            {
                UIScreenController.Instance.OpenScreenshot();
            }
        }
    }

    public void ShareOnTwitter()
    {
        // Nothing is shared before a skin image has been assigned.
        if (skinImage.texture != null)
        {
            
            UM_ShareUtility.TwitterShare("Hey! Check out #dotzio. I've got a new skin! " + Utils.StorePageURL, (Texture2D)skinImage.texture);
            AnalyticManager.SendEvent(AnalyticManager.ShareSkinOnTwitter);
        }
    }

    public void ShareOnFacebook()
    {
        if (skinImage.texture != null)
        {
            UM_ShareUtility.FacebookShare("Hey! Check out #dotzio. I've got a new skin! " + Utils.StorePageURL, (Texture2D)skinImage.texture);
            AnalyticManager.SendEvent(AnalyticManager.ShareSkinOnFacebook);
        }
    }
}
