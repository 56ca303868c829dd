/*
 * Base for board effects, which are reused between runs: Reset gives an instance a new origin tile
 * and end callback, and empties its blocker list and self-record flag. Subclasses add OnStart,
 * Tick and IsFinish, collect the blockers they hit, use SetAttachmentType to pass on attachments
 * of broken blocks, and use SetDestroyInfo to count the origin tile.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 特效基类：点击特效方块后由 FSDestroyBlockers 启动，结束时回调
/// </summary>
public abstract class EffectBase
{
	protected Tiled m_Origin;
	protected List<Blocker> m_Blockers = new List<Blocker> ();
	protected ENBlockerType m_EffectType;
	/// <summary>
	/// 特效方块自身是否计入消除
	/// </summary>
	protected bool m_IsRecordSelf;
	protected Action m_CallBack;

	public ENBlockerType EffectType { get { return m_EffectType; } }

	public virtual void Reset (Tiled origin, Action callback)
	{
		m_Origin = origin;
		m_CallBack = callback;
		// Without this clear, a reused instance would keep the blockers of its previous run.
		m_Blockers.Clear ();
		m_IsRecordSelf = false;
	}

	public virtual void OnStart ()
	{
	}

	public abstract bool IsFinish ();

	public virtual void Tick ()
	{
	}

	/// <summary>
	/// 特效破坏的方块上有附件时，由特效收集
	/// </summary>
	protected void SetAttachmentType (Tiled tiled)
	{
		ENCollectType type = tiled.Blocker.AttachmentType;
		// Blocks without an attachment are left alone and LevelManager is not touched.
		if (type == ENCollectType.enNone)
			return;
		LevelManager.Instance.AttachmentType = type;
		tiled.Blocker.DestroyAttachment (type, true);
	}

	/// <summary>
	/// 特效方块自身计入特效消除分
	/// </summary>
	protected void SetDestroyInfo ()
	{
		// Reset sets the flag to false, so the origin tile is only added if a subclass sets it
		// afterwards.
		if (m_IsRecordSelf)
			LevelManager.Instance.DestroyEffectTileds.Add (m_Origin);
	}
}
