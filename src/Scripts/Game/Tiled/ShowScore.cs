/*
 * Shows one tap's points as "+score", adds them to the level score, then sends the destroy event.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点击处弹出的本次得分（click_number_switch 开启时代替飘分），并计入关卡分数
/// </summary>
public class ShowScore : MonoBehaviour
{
	public Text Score_txt;

	public void InitScore (int score)
	{
		Score_txt.text = "+" + score;
		LevelManager.Instance.AddCore (score);
		EventDispatcher.Notify (GlobalEventsName.Events_DestroyBlocker);
	}
}
