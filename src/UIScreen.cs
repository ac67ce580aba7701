/*
 * Base for screens: each hook does nothing unless a screen overrides it.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour
{
    public virtual void ShowScreen()
    {
    }

    public virtual void HideScreen()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }
}
