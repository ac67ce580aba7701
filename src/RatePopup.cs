/*
 * Asks the player to rate the game and remembers the answer in PlayerPrefs: the status (None,
 * Showed, Remind or Ignore), the session count at the answer and, for Later, the day. MenuScreen
 * calls CanShowRate after a game and ShowPopup when it returns true; the three popup buttons set
 * the status and hide the popup with an animation. An optional rate button in the menu is shown or
 * hidden from the status on each Utils session-count change and after each popup answer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using TMPro;

public class RatePopup : MonoBehaviour {

    public enum RatePopupStatus { None, Showed, Remind, Ignore }

    public static RatePopup instance = null;

    public GameObject panel;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI messageText;
    public TextMeshProUGUI rateText;
    public TextMeshProUGUI laterText;
    public TextMeshProUGUI noText;
    
    public Button rateButton;
    public Button laterButton;
    public Button noButton;

    public Image backgroundImage;

    public Button rateButtonAtMenu;

    [SerializeField] private Animator m_Anim;

    private string title = "Do you enjoy playing dotz.io?";
    private string message = "Your support with ratings and reviews can help us grow the game.";
    private string rate = "Rate Now";
    private string later = "Later";
    private string no = "No, thanks";

    private void Awake()
    {
        // Only the first instance is kept in the static field; any later one destroys its
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        titleText.text = title;
        messageText.text = message;
        rateText.text = rate;
        laterText.text = later;
        noText.text = no;

        rateButton.onClick.AddListener(() =>
        {
            RateStatus = RatePopupStatus.Showed;
            AnalyticManager.SendEvent("RateMyApp_PopupRate_Yes");
            Utils_OnSessionCountChanged();
            Application.OpenURL(Utils.StorePageURLRate);
            HidePopup();
        });

        laterButton.onClick.AddListener(() =>
        {
            RateStatus = RatePopupStatus.Remind;
            AnalyticManager.SendEvent("RateMyApp_PopupRate_Later");
            // Saving the current session count restarts the session gap that CanShowRate and the
            // menu button measure.
            RateSessionCount = Utils.instance.SessionCount;
            // The date string is compared by exact text in CanShowRate, so this format must
            // match the one used there.
            RemindDate = DateTime.Now.ToString("M/d/yyyy");
            Utils_OnSessionCountChanged();
            HidePopup();
        });

        noButton.onClick.AddListener(() =>
        {
            RateStatus = RatePopupStatus.Ignore;
            RateSessionCount = Utils.instance.SessionCount;
            AnalyticManager.SendEvent("RateMyApp_PopupRate_No");
            Utils_OnSessionCountChanged();
            HidePopup();
        });

        // The menu rate button is optional; each use of it checks for null first.
        if(rateButtonAtMenu != null)
        {
            rateButtonAtMenu.onClick.AddListener(() =>
            {
                RateStatus = RatePopupStatus.Showed;
                Application.OpenURL(Utils.StorePageURLRate);
                AnalyticManager.SendEvent("RateMyApp_FromMainMenu");
                rateButtonAtMenu.gameObject.SetActive(false);
            });
        }
    }

    private void OnEnable()
    {
        Utils.OnSessionCountChanged += Utils_OnSessionCountChanged;
    }

    private void OnDisable()
    {
        Utils.OnSessionCountChanged -= Utils_OnSessionCountChanged;
    }

    /// <summary>
    /// The menu button shows for Remind, or for Ignore once six sessions have passed since the
    /// answer: No at session 4 shows it from session 10. Showed and None hide it.
    /// </summary>
    private void Utils_OnSessionCountChanged()
    {
        if(rateButtonAtMenu != null)
        {
            if (RateStatus == RatePopupStatus.Remind)
            {
                rateButtonAtMenu.gameObject.SetActive(true);
            }
            else if (RateStatus == RatePopupStatus.Ignore && Utils.instance.SessionCount - RateSessionCount >= 6)
            {
                rateButtonAtMenu.gameObject.SetActive(true);
            }
            else
            {
                rateButtonAtMenu.gameObject.SetActive(false);
            }
        }
    }

    public int RateSessionCount
    {
        get { return PlayerPrefs.GetInt("RateSessionCount", 0); }
        set { PlayerPrefs.SetInt("RateSessionCount", value); }
    }

    public RatePopupStatus RateStatus
    {
        // The status is stored as the enum name and read back with Enum.Parse, which throws if the
        // stored text is not one of the four names; with no entry it is None.
        get { return (RatePopupStatus)Enum.Parse(typeof(RatePopupStatus), PlayerPrefs.GetString("RateStatus", RatePopupStatus.None.ToString())); }
        private set { PlayerPrefs.SetString("RateStatus", value.ToString()); }
    }

    public string RemindDate
    {
        // With no entry stored the getter returns today's date.
        get { return PlayerPrefs.GetString("RemindDate", DateTime.Now.ToString("M/d/yyyy")); }
        set { PlayerPrefs.SetString("RemindDate", value); }
    }

    public void ShowPopup()
    {
        backgroundImage.gameObject.SetActive(true);
        panel.SetActive(true);
        m_Anim.Play("Show", 0, 0);
    }

    public void HidePopup()
    {
        m_Anim.Play("Hide", 0, 0);
        StartCoroutine(HidePanel());
    }

    /// <summary>
    /// Only None and Remind can return true. From None the gap is measured from RateSessionCount,
    /// which is 0 until an answer saves it, so it is the total session count. For Remind, e.g.
    /// Later at session 10 with laterRate.AfterSession 3, a long enough game qualifies from session
    /// 13 on, but not on the same calendar day Later was chosen.
    /// </summary>
    public bool CanShowRate(float gameLenght)
    {
        if(RateStatus == RatePopupStatus.None)
        {
            if(gameLenght > Values.Instance.rate.MinGameTime && Utils.instance.SessionCount - RateSessionCount >= Values.Instance.rate.AfterSession)
            {
                return true;
            }
        }
        else if(RateStatus == RatePopupStatus.Remind)
        {
            if (gameLenght > Values.Instance.laterRate.MinGameTime && Utils.instance.SessionCount - RateSessionCount >= Values.Instance.laterRate.AfterSession)
            {
                if (!RemindDate.Equals(DateTime.Now.ToString("M/d/yyyy")))
                {
                    return true;
                }
            }
        }

        return false;
    }

    IEnumerator HidePanel()
    {
        // The first frame lets the animator enter the Hide state before its normalized time is
        // read; the panel turns off once the clip reaches its end.
        yield return new WaitForEndOfFrame();
        while (m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            yield return new WaitForEndOfFrame();

        backgroundImage.gameObject.SetActive(false);
        panel.SetActive(false);
    }
}
