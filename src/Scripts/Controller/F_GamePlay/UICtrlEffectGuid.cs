/*
 * Explains a special block the first time it is merged. ShowUI turns on only the panel matching
 * the ENBlockerType in args[0], and the close button clears the user's guide state before closing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特效道具首次合成时的说明，参数（ENBlockerType）
/// </summary>
public class UICtrlEffectGuid : UICtrlBase
{
    public GameObject Area_obj;
    public GameObject SameColor_obj;
    public GameObject Square_obj;
    public Button Close_btn;

    public override void ShowUI(object[] args)
    {
        // Any blocker type other than these three leaves all three panels hidden.
        ENBlockerType type = (ENBlockerType)args[0];
        Area_obj.SetActive(type == ENBlockerType.enArea);
        SameColor_obj.SetActive(type == ENBlockerType.enSameColor);
        Square_obj.SetActive(type == ENBlockerType.enSquare);
    }

    protected override void AddEvents()
    {
        Close_btn.onClick.AddListener(OnClickClose);
    }

    protected override void RemoveEvents()
    {
        Close_btn.onClick.RemoveListener(OnClickClose);
    }

    private void OnClickClose()
    {
        User.Instance.GuideType = ENGuideType.enNone;
        CloseUI();
    }
}
