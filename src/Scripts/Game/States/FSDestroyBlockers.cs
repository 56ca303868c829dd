/*
 * Removes the blockers chosen by the player's tap, then scores them and may create a prop effect.
 * Plain taps destroy the listed tiles one by one in a coroutine; special types pop a pooled effect
 * whose completion calls Finish. Finish computes the score from counts held by LevelManager, then
 * either shows it or adds it. It checks the prop-creation rules in the order area, same color,
 * square. Finally it returns the effect to its factory and advances the state machine.
 */
using System.Collections;
using System.Collections.Generic;
using BELVEVEXBase;

public class FSDestroyBlockers : FSBase
{
    EffectBase m_Effect;

    public FSDestroyBlockers() : base(FSStateType.FSDestroyBlockers)
    {

    }

    public override void Reset()
    {
        this.m_Effect = null;
        base.Reset();
    }

    public override void Start()
    {
        base.Start();
        // With no tapped tile, or a destroy type of enNone, Start returns without calling Finish.
        if (LevelManager.Instance.ClickTiled == null) {
			return;
		}

		if (LevelManager.Instance.DestroyType == ENBlockerType.enBase) {
            AppFacade.Instance.StartCoroutine(DestroyBaseBlockers());
			return ;
		}
		
		if (LevelManager.Instance.DestroyType != ENBlockerType.enNone) 
        {
			m_Effect = EffectFactory.Instance.PopEffect (LevelManager.Instance.DestroyType);
			// The effect gets Finish as its completion callback, so scoring and the state advance
			// wait until the effect ends.
			m_Effect.Reset(LevelManager.Instance.ClickTiled, this.Finish);
			m_Effect.OnStart ();
			LevelManager.Instance.Effects.Add (m_Effect);
		}
    }

    IEnumerator DestroyBaseBlockers()
    {
		List<Tiled> tileds = LevelManager.Instance.DestroyBaseTileds;
        for (int i = 0; i < tileds.Count; i++)
        {
            // Null tiles and empty tiles are skipped but still take one 0.06 s interval each, so
            // pacing follows the list length.
            tileds[i]?.Blocker?.Destroy();
			yield return m_Interval;
		}
        Finish();
    }

	/// <summary>
	/// Returns true only when the prop for this type is enabled, the user's MaxLevel has reached
	/// its activation level, and desCount lies within MinCount..MaxCount inclusive. Types outside
	/// the three cases keep active false, so they return false.
	/// </summary>
	bool CheckPropEffect(ENBlockerType type, int desCount)
	{
		int level = 0;
		bool active = false;
		switch (type) {
		case ENBlockerType.enArea:
			active = AndroidManager.HasBombEffect();
			level = AndroidManager.GetBombActivateLevel();
			break;
		case ENBlockerType.enSameColor:
			active = AndroidManager.HasSameColorProp();
			level = AndroidManager.GetSameColorActivateLevel();
			break;
		case ENBlockerType.enSquare:
			active = AndroidManager.HasMissileProp();
			level = AndroidManager.GetMissileActivateLevel();
			break;
		}

		var composeDatas = LevelManager.Instance.ComposeDatas;
		return active && User.Instance.MaxLevel >= level && desCount >= composeDatas[(int)type].MinCount && desCount <= composeDatas[(int)type].MaxCount;
	}

    void TryComposeEffect(ENBlockerType type)
    {
        switch (type)
        {
            case ENBlockerType.enArea:
                LevelManager.Instance.CurComposeEffect = BlockerManager.Instance.Build(101, LevelManager.Instance.ClickTiled);
                break;
            case ENBlockerType.enSameColor:
                LevelManager.Instance.CurComposeEffect = BlockerManager.Instance.Build(102, LevelManager.Instance.ClickTiled);
                break;
            case ENBlockerType.enSquare:
                LevelManager.Instance.CurComposeEffect = BlockerManager.Instance.Build(103, LevelManager.Instance.ClickTiled);
                break;

        }
        FallingManager.Instance.RemoveTiledCache(LevelManager.Instance.ClickTiled);
		// The guide opens at most once per type, because the stored flag is set to 1 first. It is
		// also skipped while another effect guide or prop tip is showing this level.
		if (User.Instance.GetShowEffectGuide (type) == 0 && !LevelManager.Instance.IsShowEffectGuide && !LevelManager.Instance.IsShowPropTips) {
			User.Instance.SetShowEffectGuide (type, 1);
			LevelManager.Instance.IsShowEffectGuide = true;
			User.Instance.OnShowEffectGuide (type);
			User.Instance.GuideType = ENGuideType.enEffect;
			UIManager.Instance.OpenUI<UICtrlEffectGuid>(type);
		}

        // The type index is sent minus one; a null compose effect reports 0 for both index and
        // count.
        AndroidManager.PropCreate((int)type-1, LevelManager.Instance.CurComposeEffect?.CurIndex ?? 0,LevelManager.Instance.CurComposeEffect?.LastBlockerNum??0);
    }


    public override void Finish()
    {
		if (!LevelManager.Instance.CurLevelTargetSuccess && User.Instance.AllCore >= LevelManager.Instance.CurLevelTargetCore) {
			LevelManager.Instance.CurLevelTargetSuccess = true;
		}

		int effectNum = LevelManager.Instance.DestroyEffectTileds.Count;
		int blockerNum = LevelManager.Instance.DestroyBaseTileds.Count;
		// Plain blockers score by the square of their count, e.g. base score 10, 4 blockers, 1
		// effect tile worth 20 and multiple 1 give (10*16 + 20*1)*1 = 180.
		int destroyNum = blockerNum + effectNum;
		//用玩家消除数计算分数
		int add = (LevelManager.DES_BASE_SCORE * blockerNum * blockerNum + LevelManager.Instance.DesEffectScore * effectNum) * User.Instance.EffectOptimizeInfoData.score_multiple;
		// When the click-number switch is on, the score is only shown as a pooled popup at the
		// tapped tile and AddCore is not called here; otherwise it is added, animated per tile and
		// announced.
		if (User.Instance.EffectOptimizeInfoData.click_number_switch) {
			var ef = ResourcePool.Instance.Pop(GlobalResPath.EffectShowScore);
			ef.transform.position = LevelManager.Instance.ClickTiled.Position;
			ef.SetActive(true);
			ef.gameObject.GetComponent<ShowScore>().InitScore(add);
			ResourcePool.Instance.Push(GlobalResPath.EffectShowScore, ef, 1.33f);
		}
		else
		{
			LevelManager.Instance.AddCore (add);
			//分指数飞
			LevelManager.Instance.ShowCore (LevelManager.Instance.DestroyBaseTileds, LevelManager.Instance.DestroyEffectTileds, LevelManager.DES_BASE_SCORE * blockerNum, LevelManager.Instance.DesEffectScore);
			EventDispatcher.Notify (GlobalEventsName.Events_DestroyBlocker);
		}
		// 破坏完成之后再执行检查道具生效
        var propOptimizeInfoData = User.Instance.PropOptimizeInfoData;
		if (LevelManager.Instance.DestroyType == ENBlockerType.enBase) {
			// Prop creation is only considered for plain taps; with count optimisation enabled it
			// also needs fewer current effects than the configured maximum and more remaining
			// blockers than the configured minimum.
			if (!propOptimizeInfoData.prop_count_optimize_enable
			    || (propOptimizeInfoData.prop_count_optimize_enable && 
                                LevelManager.Instance.CurEffectCount < User.Instance.PropOptimizeInfoData.prop_count_optimize_max_props_count && 
                                LevelManager.Instance.Map.GetLastBlockerNum() > User.Instance.PropOptimizeInfoData.prop_count_optimize_min_piece_count)) {
				if (CheckPropEffect (ENBlockerType.enArea, destroyNum)) {
					TryComposeEffect (ENBlockerType.enArea);
				} else if (CheckPropEffect (ENBlockerType.enSameColor, destroyNum) && (!propOptimizeInfoData.same_color_prop_optimize_enable
				                                                                       || (propOptimizeInfoData.same_color_prop_optimize_enable && LevelManager.Instance.CurSameColorCount == 0))) {
					TryComposeEffect (ENBlockerType.enSameColor);
				} else if (CheckPropEffect (ENBlockerType.enSquare, destroyNum)) {
					TryComposeEffect (ENBlockerType.enSquare);
				}
			}
		}
		
		if (m_Effect != null) {
			LevelManager.Instance.Effects.Remove (m_Effect);
			EffectFactory.Instance.PushEffect (m_Effect, m_Effect.EffectType);
		}
		
        EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, destroyNum, User.Instance.GetSoundConfigData.prompt_sound_status);
        AndroidManager.ClickDisappear(destroyNum, LevelManager.Instance.IsShowPropTips);

        base.Finish();
	}
}
