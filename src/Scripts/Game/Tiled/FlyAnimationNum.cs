/*
 * A score fly-out that shows exactly one of two style objects, new or old, chosen by ChangeState.
 */
using UnityEngine;

/// <summary>
/// 数字飘分，分新旧两种样式
/// </summary>
public class FlyAnimationNum : FlyAnimationBase
{
	public GameObject New_obj;
	public GameObject Old_obj;

	public void ChangeState (bool isNew)
	{
		New_obj.SetActive (isNew);
		Old_obj.SetActive (!isNew);
	}
}
