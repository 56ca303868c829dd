/*
 * Toggle row for one sound setting: OnInitSoundData sets the type, initial state and title; each
 * click flips the state, swaps the Open and Off visuals, applies game-sound volume locally and
 * reports the new state to AndroidManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICtrlSoundSwitch : MonoBehaviour
{
    public Button Switch;

    public Text Title;

    public GameObject Open;
    public GameObject Off;

    private ENSoundType m_SoundType;
    private bool m_Enable;


    private void OnDestroy()
    {
        Switch.onClick.RemoveListener(OnClickSwitch);
    }

    /// <summary>
    /// Adds the click listener each time it is called; OnDestroy removes it.
    /// </summary>
    public void OnInitSoundData(ENSoundType type, bool value)
    {
        Switch.onClick.AddListener(OnClickSwitch);

        m_SoundType = type;
        m_Enable = value;
        SetSwitchStatus();
        switch (type)
        {
            case ENSoundType.enBackGround:
                Title.text = "背景音效";
                break;
            case ENSoundType.enGameSound:
                Title.text = "游戏音效";
                break;
            case ENSoundType.enShock:
                Title.text = "游戏震动";
                break;
            case ENSoundType.enPromptSound:
                Title.text = "语音提示";
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Exactly one of Open and Off is active at a time.
    /// </summary>
    private void SetSwitchStatus()
    {
        Open.SetActive(m_Enable);
        Off.SetActive(!m_Enable);
    }

    /// <summary>
    /// Only game sound changes volume here; every type is reported with its enum value as an int.
    /// </summary>
    private void OnClickSwitch()
    {
        m_Enable = !m_Enable;
        SetSwitchStatus();

        if (m_SoundType == ENSoundType.enGameSound)
        {
            AudioManager.Instance.SetSoundVolume(m_Enable ? 1 : 0);
        }
        AndroidManager.OnSoundConfigClick((int)m_SoundType, m_Enable);
    }
}
