/*
 * Shows one message at a time for two seconds: a new message stops the running coroutine, replaces
 * the text at once and restarts the timer.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class Notifier : MonoBehaviour
{
    public static Notifier instance;

    public TextMeshProUGUI messageText;

    private void Awake()
    {
        instance = this;
    }

    public void AddMessage(string message)
    {
        StopAllCoroutines();
        StartCoroutine(ShowMessage(message));
    }

    public void AddKillMessage(string unitName, int points)
    {
        AddMessage(string.Format("You ate {0}! +{1}", unitName, points));
    }

    IEnumerator ShowMessage(string message)
    {
        messageText.text = message;
        messageText.gameObject.SetActive(true);
        // Scaled seconds, so the message stays up longer when time runs slow.
        yield return new WaitForSeconds(2f);
        messageText.gameObject.SetActive(false);
    }
}
