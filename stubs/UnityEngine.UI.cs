// Stand-in for Unity's UI package and its event system: only the members that are called.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Slider : MonoBehaviour
    {
        float m_Value;
        public float value
        {
            get { return m_Value; }
            // Always clamps to 0..1 here; Unity's Slider clamps to its minValue and maxValue,
            // which default to 0 and 1.
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            Action m_Listeners;

            public void AddListener(Action listener)
            {
                m_Listeners += listener;
            }

            public void Invoke()
            {
                m_Listeners?.Invoke();
            }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A tap: it reaches onClick only on an active, enabled button under no blocking CanvasGroup.
        public void Press()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return;
            }
            if (isActiveAndEnabled)
                onClick.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
