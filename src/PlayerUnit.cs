/*
 * Player-controlled unit that mirrors its stats into the UI: setting mass, level, boost time or
 * the out-of-area flag pushes the new value to singleton screens and the camera. Left analog stick
 * input sets the move direction, and each frame the held boost button drains boost time. Death and
 * kills are reported to the game manager and notifier before the base unit handles them.
 */
using AMR;
using UnityEngine;

public class PlayerUnit : Unit
{

    #region PROPERTIES
    public override int Mass
    {
        get { return base.Mass; }
        protected set
        {
            base.Mass = value;
            //Update bar when mass affected.
            ExperianceBar.Instance.SetBar(this.Mass, this.Level);
        }
    }

    public override int Level
    {
        get { return base.Level; }
        protected set
        {
            base.Level = value;
            // The level-up animation plays only above level 1, so the starting level shows none,
            // while the camera zoom runs on every level set.
            if (value > 1)
                m_LevelUpAnimator.Play("Show", -1, 0f);
            FollowingCamera.instance.ZoomOut(value);
        }
    }

    public override float BoostTime
    {
        get { return base.BoostTime; }
        protected set
        {
            // A full boost time shows the full bar; otherwise the fill is a fraction, e.g. 1.5 of
            // 3 gives 0.5.
            base.BoostTime = value;
            //Calling UI element for showing boost bar fill amount.
            if (this.BoostTime == Values.Instance.InitialBoostLenght)
                GameScreen.Instance.SetFullBoost();
            else
                GameScreen.Instance.SetBoostBarFill(value / Values.Instance.InitialBoostLenght);
        }
    }

    public override bool OutsideOfArea
    {
        get { return base.OutsideOfArea; }
        protected set
        {
            base.OutsideOfArea = value;
            //Communicates with game screen for CountDown bar fill amount.
            GameScreen.Instance.SetCountDownStatus(value);

        }
    }

    #region Serialized Fields
    [SerializeField] private BoostButton m_BoostButton;
    [SerializeField] private Animator m_LevelUpAnimator;
    #endregion
    #endregion


    private void OnEnable()
    {
        AnalogController.OnAnalogstickValueChange += AnalogController_OnAnalogstickValueChange;
    }

    private void OnDisable()
    {
        AnalogController.OnAnalogstickValueChange -= AnalogController_OnAnalogstickValueChange;
    }

    /// <summary>
    /// Zero axes are skipped, so releasing the stick keeps the last heading.
    /// </summary>
    private void AnalogController_OnAnalogstickValueChange(AnalogController.AnalogType type, AnalogData data)
    {
        if (data.isActive && type == AnalogController.AnalogType.LeftAnalogStick)
            if (data.axes != Vector2.zero)
                m_MoveDirection = data.axes.normalized;
    }

    public override void Die(Transform enemy)
    {
        // A null enemy ends the game with no killer name.
        if (enemy == null)
            GameManager.Instance.FinishGame(false, string.Empty, Level, Point);
        else
            GameManager.Instance.FinishGame(true, enemy.name, Level, Point);

        base.Die(enemy);
    }

    protected override void Kill(Unit unit)
    {
        // Shown points are floored, e.g. 7 × 1.5 = 10.5 gives 10.
        Notifier.instance.AddKillMessage(unit.name, Mathf.FloorToInt(unit.Point * Values.Instance.PointFactor));
        base.Kill(unit);
    }

    protected override void Update()
    {
        if (IsAlive)
        {
            #region CountDown
            if (OutsideOfArea)
                GameScreen.Instance.UpdateCountDown(m_CountDownForDeath);
            #endregion

            #region Boost Handling
            if (m_BoostButton.IsTouching)
            {
                // Positive time drains and boosts, negative time is clamped to 0, and exactly zero
                // turns the boost off.
                if (BoostTime > 0f)
                {
                    BoostEnabled = true;
                    this.BoostTime -= Time.deltaTime;

                }
                else if (BoostTime < 0)
                {
                    BoostTime = 0;
                }
                else
                    BoostEnabled = false;
            }
            else
                BoostEnabled = false;
            #endregion
        }

        // Base update runs even when the unit is dead.
        base.Update();
    }
}
