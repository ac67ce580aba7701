/*
 * Shows progress through the current level: the slider holds mass over the level's span, and the
 * text shows the level number.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExperianceBar : MonoBehaviour
{
    public static ExperianceBar Instance;

    [SerializeField] private Slider m_Slider;
    [SerializeField] private TextMeshProUGUI m_LevelText;

    private void Awake()
    {
        Instance = this;
    }

    public void SetBar(int mass, int level)
    {
        // With LevelPoint 100, mass 150 at level 2 gives 150 / 200 = 0.75.
        m_Slider.value = (float)mass / (level * Values.Instance.LevelPoint);
        m_LevelText.text = level.ToString();
    }
}
