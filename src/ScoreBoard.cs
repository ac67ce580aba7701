/*
 * Keeps an in-game leaderboard: every half second it ranks all units, writes each unit's rank back
 * and tracks how long the same unit has led. It also fills the name, level and mass rows, plus the
 * player's own level, score and kills.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreBoard : MonoBehaviour {

    private const float CHECK_EVERY_SEC = .5f;

    public Text[] Names;
    public TextMeshProUGUI[] Levels;
    public TextMeshProUGUI[] Masses;
    public TextMeshProUGUI pLevel;
    public TextMeshProUGUI pScore;
    public TextMeshProUGUI pKill;

    public int FirstPlayerIndex { get { return m_FirstPlayerIndex; } }
    public float FirstPlayerDuration { get { return m_FirstPlayerDuration; } }

    List<Unit> m_Units = new List<Unit>();
    PlayerUnit m_PlayerUnit;

    int m_FirstPlayerIndex;
    float m_FirstPlayerDuration;

    WaitForSeconds wfs = new WaitForSeconds(CHECK_EVERY_SEC);

    private void OnEnable()
    {
        m_PlayerUnit = GameManager.Instance.PlayerUnit;
        StartCoroutine(ScoreUpdater());
    }

    IEnumerator ScoreUpdater()
    {
        yield return new WaitForEndOfFrame();
        UpdateScoreBoard();
        while (true)
        {
            yield return wfs;
            UpdateScoreBoard();
        }
    }

    public void UpdateScoreBoard()
    {
        m_Units.Clear();
        // Alive units come first, then higher level, then higher mass; e.g. a dead level-5 unit
        // ranks below every living one.
        m_Units = GameManager.Instance.Units.OrderByDescending(o => o.IsAlive)
            .ThenByDescending(o => o.Level).ThenByDescending(n => n.Mass).ToList();

        // Rank is written through GameManager.Instance.Units by each unit's Index, so Index must
        // equal the unit's position in that list.
        for (int i = 0; i < m_Units.Count; i++)
            GameManager.Instance.Units[m_Units[i].Index].Rank = i;

        // Leader time grows by CHECK_EVERY_SEC per check while the same unit leads, so four
        // unchanged checks give 2 seconds; a new leader resets it to 0.
        if (m_FirstPlayerIndex != m_Units[0].Index)
        {
            m_FirstPlayerIndex = m_Units[0].Index;
            m_FirstPlayerDuration = 0;
        }
        else
        {
            m_FirstPlayerDuration += CHECK_EVERY_SEC;
        }

        // Each row j shows the j-th ranked unit, so Units needs at least as many entries as Names
        // has rows.
        for (int j = 0; j < Names.Length; j++)
        {
            if (Names[j].IsActive() != m_Units[j].IsAlive)
            {
                Levels[j].gameObject.SetActive(m_Units[j].IsAlive);
                Masses[j].gameObject.SetActive(m_Units[j].IsAlive);
                Names[j].gameObject.SetActive(m_Units[j].IsAlive);
            }

            ////shorten names if there are too long
            if (m_Units[j].name.Length > 8)
            {
                Names[j].text = m_Units[j].name.Substring(0, 8);
            }
            else
            {
                Names[j].text = m_Units[j].name;
            }


            Levels[j].text = m_Units[j].Level.ToString();
            Masses[j].text = m_Units[j].Mass.ToString();
        }

        if (m_PlayerUnit.IsAlive)
        {
            pLevel.text = string.Format("Level : {0}", m_PlayerUnit.Level.ToString());
            pScore.text = m_PlayerUnit.Point.ToString();
            pKill.text = m_PlayerUnit.KillCount.ToString();
        }
    }
}
