/*
 * Tracks whether the boost button is held: a pointer down sets IsTouching and a pointer up clears
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BoostButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool IsTouching { get; private set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsTouching = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IsTouching = false;
    }
}
