/*
 * Base for UI screens that maps Unity's lifecycle callbacks to overridable hooks: AddEvents runs
 * in Awake, Tick runs each frame while the object is active, and RemoveEvents runs on destruction.
 */
using UnityEngine;

/// <summary>
/// 界面基类：加载时注册事件，显示时每帧 Tick，销毁时注销事件
/// </summary>
public class UICtrlBase : MonoBehaviour
{
    private void Awake()
    {
        AddEvents();
    }

    private void Update()
    {
        Tick();
    }

    private void OnDestroy()
    {
        RemoveEvents();
    }

    public virtual void ShowUI(object[] args)
    {
    }

    public virtual void CloseUI()
    {
        // This only hides the object, so its events stay registered and UIManager.OpenUI can show
        // it again.
        gameObject.SetActive(false);
    }

    protected virtual void Tick()
    {
    }

    protected virtual void AddEvents()
    {
    }

    protected virtual void RemoveEvents()
    {
    }
}
