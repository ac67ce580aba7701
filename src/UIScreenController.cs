/*
 * Keeps one screen active at a time. Open hides and deactivates the current screen, records its
 * type as the previous one, then activates and shows the screen at the new type's index. On Start
 * it opens the menu if the tutorial was seen and the first screen otherwise. Each helper method
 * opens one fixed type.
 */
using UnityEngine;

public class UIScreenController : MonoBehaviour
{
    public static UIScreenController Instance;

    // Indexed by UIScreenType.
    public UIScreen[] Screens;

    public UIScreenType CurrentScreenType { get; private set; }
    public UIScreenType PreviousScreenType { get; private set; }

    private UIScreen m_CurrentScreen;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Open(TutorialScreen.TutorialShowed ? UIScreenType.Menu : UIScreenType.First);
    }

    public void Open(UIScreenType type)
    {
        // Null only on the first Open, so PreviousScreenType keeps its default until a second
        // screen opens.
        if (m_CurrentScreen != null)
        {
            m_CurrentScreen.HideScreen();
            m_CurrentScreen.gameObject.SetActive(false);
            PreviousScreenType = CurrentScreenType;
        }

        CurrentScreenType = type;
        m_CurrentScreen = Screens[(int)type];
        m_CurrentScreen.gameObject.SetActive(true);
        m_CurrentScreen.ShowScreen();
    }

    public void OpenMenu()
    {
        Open(UIScreenType.Menu);
    }

    public void OpenScreenshot()
    {
        Open(UIScreenType.Screenshot);
    }

    public void OpenTutorial()
    {
        Open(UIScreenType.Tutorial);
    }

    public void OpenSkins()
    {
        Open(UIScreenType.Skins);
    }

    public void OpenStartOfferScreen()
    {
        Open(UIScreenType.StartOffer);
    }
}
