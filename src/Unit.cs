/*
 * Each living unit moves every frame along its direction, faster while boosting, and dies after
 * DeathCountDown seconds in a row outside the arena radius. It then eats each living unit it
 * outranks whose centre lies within its own radius of 0.5 per level, gaining points and mass from
 * the kill. Mass overflow raises the level, and each level change refills the boost.
 */
using UnityEngine;

// A dot in the arena. Plain units do not steer; PlayerUnit does.
public class Unit : MonoBehaviour
{
    public int Index;
    public int Rank;

    public bool IsAlive { get; protected set; }
    public int Point { get; protected set; }
    public int KillCount { get; protected set; }
    public bool BoostEnabled { get; protected set; }

    private int m_Mass, m_Level;

    protected Vector2 m_MoveDirection;
    protected float m_CountDownForDeath;

    // Mass past the level's span carries over into the next level.
    public virtual int Mass
    {
        get { return m_Mass; }
        protected set
        {
            m_Mass = value;
            // With LevelPoint 100, setting 250 at level 1 leaves 150 at level 2, then stops
            // because 150 < 200.
            while (m_Mass >= Level * Values.Instance.LevelPoint)
            {
                m_Mass -= Level * Values.Instance.LevelPoint;
                Level++;
            }
        }
    }

    // Each level refills the boost.
    public virtual int Level
    {
        get { return m_Level; }
        protected set
        {
            m_Level = value;
            BoostTime = Values.Instance.InitialBoostLenght;
        }
    }

    public virtual float BoostTime { get; protected set; }
    public virtual bool OutsideOfArea { get; protected set; }

    private float Radius
    {
        get { return 0.5f * Level; }
    }

    public void Spawn(Vector2 position, int level, float massPercent, int point, int kill)
    {
        transform.position = position;
        IsAlive = true;
        BoostEnabled = false;
        m_MoveDirection = Vector2.zero;
        m_CountDownForDeath = Values.Instance.DeathCountDown;
        OutsideOfArea = false;
        Level = level;
        // Level is set before Mass because the mass setter reads it; 16.7 % at level 1 gives
        // round(16.7) = 17.
        Mass = Mathf.RoundToInt(massPercent / 100f * level * Values.Instance.LevelPoint);
        Point = point;
        KillCount = kill;
    }

    protected virtual void Update()
    {
        if (!IsAlive)
            return;

        float speed = Values.Instance.Speed * (BoostEnabled ? Values.Instance.BoostSpeed : 1f);
        Vector2 position = (Vector2)transform.position + m_MoveDirection * speed * Time.deltaTime;
        transform.position = position;

        bool outside = position.magnitude > Values.Instance.AreaRadius;
        // Assigns only on a change, so the setter runs only when the unit crosses the edge.
        if (outside != OutsideOfArea)
            OutsideOfArea = outside;

        if (OutsideOfArea)
        {
            m_CountDownForDeath -= Time.deltaTime;
            if (m_CountDownForDeath <= 0)
            {
                Die(null);
                return;
            }
        }
        else
        {
            // Back inside, the countdown resets in full, so time outside does not add up across
            // visits.
            m_CountDownForDeath = Values.Instance.DeathCountDown;
        }

        foreach (Unit unit in GameManager.Instance.Units)
        {
            // Measures to the other unit's centre against this unit's radius; a level-2 unit
            // reaches 1.0.
            if (unit != this && unit.IsAlive && Outranks(unit) && ((Vector2)unit.transform.position - position).magnitude < Radius)
                Kill(unit);
        }
    }

    private bool Outranks(Unit unit)
    {
        // Higher level wins, and at equal level more mass wins; when both are equal, neither eats
        // the other.
        return Level > unit.Level || (Level == unit.Level && Mass > unit.Mass);
    }

    protected virtual void Kill(Unit unit)
    {
        // With PointFactor 0.5, eating a unit worth 75 points gives floor(37.5) = 37, added to
        // both score and mass.
        int points = Mathf.FloorToInt(unit.Point * Values.Instance.PointFactor);
        Point += points;
        Mass += points;
        KillCount++;
        unit.Die(transform);
    }

    // The unit stays listed, ranked after the living ones.
    public virtual void Die(Transform enemy)
    {
        IsAlive = false;
    }
}
