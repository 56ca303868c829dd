/*
 * Creates a singleton on first use, and on the first read of Camera2D a new GameObject with a
 * Camera, which is reused afterwards.
 */
using UnityEngine;

/// <summary>
/// 相机管理
/// </summary>
public class CameraManager
{
    private static CameraManager m_Instance;
    public static CameraManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CameraManager();
            }
            return m_Instance;
        }
    }

    private Camera m_Camera2D;

    /// <summary>
    /// 看棋盘的 2D 相机
    /// </summary>
    public Camera Camera2D
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed camera as null, so a new one
            // is created in that case.
            if (m_Camera2D == null)
            {
                m_Camera2D = new GameObject("Camera2D").AddComponent<Camera>();
            }
            return m_Camera2D;
        }
    }
}
