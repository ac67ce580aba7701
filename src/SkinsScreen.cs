/*
 * Lists each skin as unlocked or with its unlock level, for example "Ruby: level 2", rebuilt each
 * time the screen opens; close returns to the menu.
 */
using System.Linq;
using TMPro;
using UnityEngine.UI;

public class SkinsScreen : UIScreen
{
    public TextMeshProUGUI skinsText;
    public Button closeButton;

    private void Awake()
    {
        closeButton.onClick.AddListener(() => UIScreenController.Instance.OpenMenu());
    }

    public override void ShowScreen()
    {
        skinsText.text = string.Join("\n", GameManager.Instance.SkinStore.Skins.Select((skin, i) =>
            skin.name + ": " + (SkinCollection.Instance.IsUnlocked(i) ? "unlocked" : "level " + skin.unlockLevel)));
    }
}
