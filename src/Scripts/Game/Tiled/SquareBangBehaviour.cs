/*
 * Plays a bang animation when the Events_OnSquareBang event carries this object's tile guid, and
 * listens for that event only while enabled.
 */
using UnityEngine;

/// <summary>
/// 导弹目标格子上的爆炸，导弹到达该格子（Events_OnSquareBang）时播放
/// </summary>
public class SquareBangBehaviour : MonoBehaviour
{
	const string BANG_ANIMA = "Anim_SquareBang";

	public Animation Anim;

	int m_TiledGuid;

	public void OnInitData (int tiledGuid)
	{
		m_TiledGuid = tiledGuid;
		// Stopping the animation here resets a reused object before its next bang.
		Anim.Stop ();
	}

	void OnEnable ()
	{
		EventDispatcher.AddListener<int> (GlobalEventsName.Events_OnSquareBang, OnSquareBang);
	}

	void OnDisable ()
	{
		EventDispatcher.RemoveListener<int> (GlobalEventsName.Events_OnSquareBang, OnSquareBang);
	}

	void OnSquareBang (int tiledGuid)
	{
		if (tiledGuid == m_TiledGuid)
			Anim.Play (BANG_ANIMA);
	}
}
