/*
 * Opens UI screens by component type, instantiating each screen's prefab once and reusing the
 * cached instance on later opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：界面预制体在 Resources/UI/ 下，以界面类名命名
/// </summary>
public class UIManager
{
    private static UIManager m_Instance;
    public static UIManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new UIManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<Type, UICtrlBase> m_UIs = new Dictionary<Type, UICtrlBase>();

    /// <summary>
    /// 打开界面，首次打开时加载
    /// </summary>
    public void OpenUI<T>(params object[] args) where T : UICtrlBase
    {
        T ui = GetUI<T>();
        if (ui == null)
        {
            // The prefab must carry a T component; for example, OpenUI<PauseUI> loads
            // "UI/PauseUI".
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name));
            ui = go.GetComponent<T>();
            // The instance is cached per type, so a second OpenUI<T> skips loading and only
            // reactivates the screen and passes the new args to ShowUI.
            m_UIs[typeof(T)] = ui;
        }
        ui.gameObject.SetActive(true);
        ui.ShowUI(args);
    }

    public T GetUI<T>() where T : UICtrlBase
    {
        UICtrlBase ui;
        m_UIs.TryGetValue(typeof(T), out ui);
        // Returns null for a type that has never been opened.
        return ui as T;
    }
}
