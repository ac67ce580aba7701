/*
 * Sets the camera's orthographic size relative to the size read at Awake. ZoomOut adds one unit
 * per level above 1, so level 3 gives start + 2, and ResetSize restores the start size.
 */
using UnityEngine;

public class FollowingCamera : MonoBehaviour
{
    public static FollowingCamera instance;

    [SerializeField] private Camera m_Camera;
    private float m_StartSize;

    private void Awake()
    {
        instance = this;
        m_StartSize = m_Camera.orthographicSize;
    }

    public void ResetSize()
    {
        m_Camera.orthographicSize = m_StartSize;
    }

    public void ZoomOut(int level)
    {
        m_Camera.orthographicSize = m_StartSize + (level - 1);
    }
}
