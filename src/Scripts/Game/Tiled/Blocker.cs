/*
 * A pooled board piece. BlockerManager.Build takes one from the pool, and Init links it to its
 * Tiled in both directions and works out its type from the ID. Destroy undoes the link, reverses
 * the effect counters that Build raised on LevelManager, queues the freed tile for FallingManager
 * and returns the object to the pool. Each blocker carries at most one attachment at a time.
 * DestroyAttachment clears LevelManager's reference to that blocker and, when the player collected
 * it, tells the Android app.
 */
using UnityEngine;

/// <summary>
/// 棋盘上的方块：ID 1..9 为基础方块（颜色），101/102/103 为炸弹、同色消除、导弹特效
/// </summary>
public class Blocker : MonoBehaviour
{
	const string TIPS_ANIMA = "Anim_Blocker_Tips";
	const string SHAKE_ANIMA = "Anim_Blocker_Shake";

	public SpriteRenderer Renderer;
	public Animation Anim;
	public GameObject RedPacket_obj;
	public GameObject Coin_obj;
	public GameObject DailyChest_obj;

	int m_ID;
	ENBlockerType m_BlockerType;
	bool m_IsMarkDestroy;
	ENCollectType m_AttachmentType;
	int m_CurIndex;
	int m_LastBlockerNum;

	public int ID { get { return m_ID; } }
	public ENBlockerType BlockerType { get { return m_BlockerType; } }
	public ENCollectType AttachmentType { get { return m_AttachmentType; } }
	public bool IsMarkDestroy { get { return m_IsMarkDestroy; } }
	/// <summary>
	/// 特效方块：本关第几个该类特效
	/// </summary>
	public int CurIndex { get { return m_CurIndex; } }
	/// <summary>
	/// 特效方块：合成时棋盘上剩余的方块数
	/// </summary>
	public int LastBlockerNum { get { return m_LastBlockerNum; } }
	public Tiled SelfTiled { get; set; }

	public Vector3 LocalPosition
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public Vector3 Position { get { return transform.position; } }

	public void Init (int id, Tiled tiled, int curIndex, int lastBlockerNum)
	{
		m_ID = id;
		// 101,102,103 -> enArea(3), enSameColor(4), enSquare(5)
		m_BlockerType = id > 100 ? (ENBlockerType)(id - 98) : ENBlockerType.enBase;
		m_CurIndex = curIndex;
		m_LastBlockerNum = lastBlockerNum;
		// Pooled instances keep their fields from the last use, so the destroy mark and the
		// attachment must be reset here.
		m_IsMarkDestroy = false;
		m_AttachmentType = ENCollectType.enNone;
		SelfTiled = tiled;
		tiled.Blocker = this;
		LocalPosition = tiled.LocalPosition;
		// Restores the layer in case SetSortingLayer changed it during this instance's previous
		// use.
		Renderer.sortingLayerName = "Default";
	}

	public bool IsBaseBlocker ()
	{
		return m_BlockerType == ENBlockerType.enBase;
	}

	public bool IsEffectBlocker ()
	{
		return m_BlockerType != ENBlockerType.enBase;
	}

	/// <summary>
	/// The type argument is unused, so the only effect is to set the flag. The flag stays set until
	/// the next Init.
	/// </summary>
	public void MarkDestroy (ENBlockerType type)
	{
		m_IsMarkDestroy = true;
	}

	/// <summary>
	/// 移除方块：空出格子，放回对象池
	/// </summary>
	public void Destroy ()
	{
		// Passes collected as false, so an attachment destroyed together with its blocker sends no
		// collect notice to the app.
		if (m_AttachmentType != ENCollectType.enNone)
			DestroyAttachment (m_AttachmentType, false);
		if (IsEffectBlocker ()) {
			// These decrements mirror the increments in BlockerManager.Build. Every effect blocker
			// must leave the board through this method, or LevelManager's counts drift upwards.
			LevelManager.Instance.CurEffectCount--;
			if (m_BlockerType == ENBlockerType.enSameColor)
				LevelManager.Instance.CurSameColorCount--;
		}
		SelfTiled.Blocker = null;
		// AddTiledCache needs SelfTiled, so it must run before the reference is cleared.
		FallingManager.Instance.AddTiledCache (SelfTiled);
		// A null SelfTiled marks a blocker that is already destroyed. EffectArea.Tick checks this
		// to avoid destroying a blocker twice.
		SelfTiled = null;
		Anim.Stop ();
		ResourcePool.Instance.Push (GlobalResPath.Blocker, gameObject, 0f);
	}

	public void PlayAnimation (ENBlockerAnima anima)
	{
		switch (anima) {
		case ENBlockerAnima.enTips:
			Anim.Play (TIPS_ANIMA);
			break;
		}
	}

	public void PlaySameColorCrushShakeAnim ()
	{
		Anim.Play (SHAKE_ANIMA);
	}

	public void SetSortingLayer (string layer)
	{
		Renderer.sortingLayerName = layer;
	}

	public void CreateAttachment (ENCollectType type)
	{
		m_AttachmentType = type;
		GetAttachment (type).SetActive (true);
	}

	/// <summary>
	/// 移除附件，collected 为玩家收集到（告知安卓端）
	/// </summary>
	public void DestroyAttachment (ENCollectType type, bool collected)
	{
		m_AttachmentType = ENCollectType.enNone;
		GetAttachment (type).SetActive (false);
		switch (type) {
		case ENCollectType.enRedPacket:
			if (LevelManager.Instance.RedPacketBlocker == this)
				LevelManager.Instance.RedPacketBlocker = null;
			if (collected)
				AndroidManager.CollectRedPacketProp ();
			break;
		case ENCollectType.enCoin:
			if (LevelManager.Instance.CoinBlocker == this)
				LevelManager.Instance.CoinBlocker = null;
			if (collected)
				AndroidManager.CollectCoinProp ();
			break;
		case ENCollectType.enDailyChest:
			if (LevelManager.Instance.DailyChestBlocker == this)
				LevelManager.Instance.DailyChestBlocker = null;
			if (collected)
				AndroidManager.CollectDailyChestProp ();
			break;
		}
	}

	/// <summary>
	/// Any type that is neither a red packet nor a coin gets DailyChest_obj, including enNone and
	/// enPiggyStorage.
	/// </summary>
	GameObject GetAttachment (ENCollectType type)
	{
		switch (type) {
		case ENCollectType.enRedPacket:
			return RedPacket_obj;
		case ENCollectType.enCoin:
			return Coin_obj;
		default:
			return DailyChest_obj;
		}
	}
}
