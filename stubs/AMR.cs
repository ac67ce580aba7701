// Stand-in for the AMR on-screen joystick package: a touch on the stick raises its value event.
using UnityEngine;

namespace AMR
{
    public class AnalogController : MonoBehaviour
    {
        public enum AnalogType { LeftAnalogStick, RightAnalogStick }

        public delegate void AnalogstickValueChange(AnalogType type, AnalogData data);
        public static event AnalogstickValueChange OnAnalogstickValueChange;

        public AnalogType type;

        public void Touch(Vector2 axes)
        {
            OnAnalogstickValueChange?.Invoke(type, new AnalogData { isActive = true, axes = axes });
        }
    }

    public class AnalogData
    {
        public bool isActive;
        public Vector2 axes;
    }
}
