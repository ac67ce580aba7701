/*
 * Builds the game's objects under one root that stays inactive while they are added and wired, and
 * activates it at the end. Add creates a named child that holds one component. Wire walks a
 * component's fields up to MonoBehaviour and fills each eligible null reference with a fresh
 * child. Child does the object creation for both. The screens array, the units list and the skin
 * store are filled here in the order the game code indexes them.
 */
using System;
using System.Linq;
using System.Reflection;
using AMR;
using UnityEngine;
using UnityEngine.UI;

// Builds in code what the game's scene file holds. Objects that the code shows on demand start
// hidden.
public static class Scene
{
    public static void Build()
    {
        Transform root = new GameObject("Scene").transform;
        // Components on an inactive hierarchy get no Awake or OnEnable until the root is activated
        // at the end of Build, so handlers such as GameManager's unit numbering and
        // FollowingCamera's size read see every wired field and list.
        root.gameObject.SetActive(false);

        GameManager gameManager = Add<GameManager>("GameManager", root);
        Add<Values>("Values", root);
        Add<Utils>("Utils", root);
        Add<AdManager>("AdManager", root);
        Add<SkinCollection>("SkinCollection", root);
        UIScreenController screens = Add<UIScreenController>("UIScreenController", root);
        // Wire fills messageText, and it starts hidden because Notifier shows it only while a
        // message is up.
        Wire(Add<Notifier>("Notifier", root)).messageText.gameObject.SetActive(false);
        Add<CaptureScreenshot>("CaptureScreenshot", root).logo = Blank(128, 64, Color.white);
        Wire(Add<FollowingCamera>("FollowingCamera", root));

        MenuScreen menu = Add<MenuScreen>("MenuScreen", root);
        // Set before the screens are wired, so Wire sees the field as filled and leaves it.
        menu.canvasGroup = menu.gameObject.AddComponent<CanvasGroup>();

        GameScreen game = Wire(Add<GameScreen>("GameScreen", root));
        ((RectTransform)game.takeScreenshot.transform).anchoredPosition = new Vector2(-150, -50);
        // staticController and dynamicController are GameObjects that Wire has just created, so
        // the joystick component is added to them here.
        game.staticController.AddComponent<AnalogController>();
        game.dynamicController.AddComponent<AnalogController>();
        // Kept for the player, whose private m_BoostButton is set to it further down.
        BoostButton boostButton = game.boostButton.AddComponent<BoostButton>();
        game.staticController.SetActive(false);
        game.dynamicController.SetActive(false);
        // With the countdown text moved under its area, hiding the area hides the text too.
        game.countDownText.transform.SetParent(game.CountDownArea.transform);
        game.CountDownArea.SetActive(false);
        Wire(Add<ScoreBoard>("ScoreBoard", game.transform));
        Wire(Add<ExperianceBar>("ExperianceBar", game.transform));

        ReviveScreen revive = Add<ReviveScreen>("ReviveScreen", root);
        // Set before the screens loop wires revive, so these fields are not replaced.
        revive.WatchButton = Add<Button>("WatchButton", revive.transform);
        revive.WatchButtonRenderer = revive.WatchButton.gameObject.AddComponent<CanvasGroup>();

        // In UIScreenType order.
        screens.Screens = new UIScreen[]
        {
            Add<FirstScreen>("FirstScreen", root), menu, Add<TutorialScreen>("TutorialScreen", root),
            Add<SkinsScreen>("SkinsScreen", root), Add<StartOfferScreen>("StartOfferScreen", root), game, revive,
            Add<CongratsScreen>("CongratsScreen", root), Add<ShareScreenshotScreen>("ShareScreenshotScreen", root)
        };

        RatePopup ratePopup = Add<RatePopup>("RatePopup", root);
        ratePopup.panel = new GameObject("panel");
        ratePopup.panel.transform.SetParent(ratePopup.transform);
        ratePopup.rateButtonAtMenu = Add<Button>("rateButtonAtMenu", menu.transform);
        // Wires the popup's fields under panel, so hiding panel hides them; rateButtonAtMenu is
        // already set, so it stays on the menu.
        Wire(ratePopup, ratePopup.panel.transform);
        ratePopup.panel.SetActive(false);
        ratePopup.backgroundImage.gameObject.SetActive(false);

        // Each screen starts inactive, so only the screen that UIScreenController opens is shown.
        foreach (UIScreen screen in screens.Screens)
        {
            Wire(screen);
            screen.gameObject.SetActive(false);
        }

        PlayerUnit player = Wire(Add<PlayerUnit>("Player", root));
        // Wire skips this field because BoostButton is declared outside any namespace, so
        // reflection sets it to the button built above.
        typeof(PlayerUnit).GetField("m_BoostButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, boostButton);
        // Added before the other units, the player is Units[0], which StartGame's loop from index
        // 1 leaves out.
        game.PlayerUnit = gameManager.PlayerUnit = player;
        gameManager.Units.Add(player);
        // Seven units plus the player make Units.Count 8, so StartGame places the seven 2π/7 apart
        // around its circle.
        foreach (string name in new[] { "Anna", "Bob", "Cleo", "Dex", "Eve", "Finn", "Maximilian" })
            gameManager.Units.Add(Add<Unit>(name, root));

        // Only Snow has unlockLevel 1, which SkinCollection counts as unlocked from the start;
        // Ruby and Leaf unlock at levels 2 and 3.
        gameManager.SkinStore = new SkinStore
        {
            Skins = new[] { NewSkin("Snow", Color.white, 1), NewSkin("Ruby", new Color(1, 0, 0), 2), NewSkin("Leaf", new Color(0, 1, 0), 3) }
        };

        root.gameObject.SetActive(true);
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return (T)Child(name, typeof(T), parent);
    }

    // Every null public or [SerializeField] field of a stand-in type gets a child object named
    // after the field (arrays: 5), as the scene file holds them.
    static T Wire<T>(T component, Transform parent = null) where T : Component
    {
        // Without a given parent, the new children go under the component's own object.
        parent = parent ?? component.transform;
        for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // An array field is judged by its element type.
                Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                // Skips fields already set, private fields without [SerializeField], types
                // declared outside any namespace, and types that are neither GameObject nor
                // Component.
                if (field.GetValue(component) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    || element.Namespace == null || !(element == typeof(GameObject) || element.IsSubclassOf(typeof(Component))))
                    continue;
                if (field.FieldType.IsArray)
                {
                    // Each child is named after the field plus its index, from 0 to 4.
                    Array items = Array.CreateInstance(element, 5);
                    for (int i = 0; i < items.Length; i++)
                        items.SetValue(Child(field.Name + i, element, parent), i);
                    field.SetValue(component, items);
                }
                else
                {
                    field.SetValue(component, Child(field.Name, element, parent));
                }
            }
        }
        return component;
    }

    static object Child(string name, Type type, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        if (type == typeof(GameObject))
            return go;
        // A Transform request gets the object's own transform rather than a new component; any
        // other Component type is added.
        return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
    }

    static Texture2D Blank(int width, int height, Color color)
    {
        Texture2D texture = new Texture2D(width, height);
        // SetPixels takes one colour per pixel, width × height of them: 128 by 64 gives 8192.
        texture.SetPixels(0, 0, width, height, Enumerable.Repeat(color, width * height).ToArray());
        return texture;
    }

    static Skin NewSkin(string name, Color color, int unlockLevel)
    {
        return new Skin { name = name, skinSprite = new Sprite { texture = Blank(64, 64, color) }, outlineColor = color, unlockLevel = unlockLevel };
    }
}
