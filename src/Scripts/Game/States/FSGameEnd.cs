/*
 * End-of-level state: it tells LevelManager the game ended, sorts the leftover tiles, and reports
 * counts. It then runs one of two coroutines that mark, animate and destroy every leftover blocker
 * before calling Finish. Finish advances the state machine, raises MaxLevel by one and reports the
 * completed level.
 */
using System.Collections;
using System.Collections.Generic;
using BELVEVEXBase;
using UnityEngine;

public class FSGameEnd : FSBase
{
	WaitForSeconds WaitTime = new WaitForSeconds(1f);
	List<Tiled> m_DestroyTileds = new List<Tiled>();
    public FSGameEnd() : base(FSStateType.FSGameEnd)
    {

    }
	
	public override void Reset ()
	{
		m_DestroyTileds.Clear ();
		base.Reset ();
	}

    public override void Start()
    {
		base.Start ();
		LevelManager.Instance.OnEndGame();
		List<Tiled> tileds = LevelManager.Instance.DestroyBaseTileds;
		int attachmentNum = 0;
		// Effect blockers are only counted; other occupied tiles are kept for the leftover-piece
		// reward, and empty tiles fall in neither group but still count in tileds.Count.
		for(int i = 0; i < tileds.Count; i++) 
		{
			if (tileds[i].Blocker != null) {
				if (tileds[i].Blocker.IsEffectBlocker()) {
					attachmentNum++;
				} else {
					m_DestroyTileds.Add (tileds[i]);
				}
			}
		}
        // With auto_clear_type 1 the reported type is 0, otherwise it is the effect-blocker count.
        int clearType = User.Instance.PropOptimizeInfoData.auto_clear_type == 1 ? 0 : attachmentNum;
        AndroidManager.GameClickDisappearFinished (tileds.Count - attachmentNum, clearType);
		if (AndroidManager.IsLastChessRewardEnable ()) {
			AppFacade.Instance.StartCoroutine(NewDestroyBlockers(AndroidManager.hasSoundEffect()));
		} else {
			AppFacade.Instance.StartCoroutine(DestroyBlockers(AndroidManager.hasSoundEffect()));
		}
    }

    IEnumerator DestroyBlockers(bool hassound)
    {        
		if(hassound)
		{
			AudioManager.Instance.PlayCoreSound(ENSound.enPerfect_clearance);
		}
        EventDispatcher.Notify(GlobalEventsName.Events_ShowSuccessHint);

        yield return WaitTime;
        
        List<Tiled> tileds = LevelManager.Instance.DestroyBaseTileds;
        for (int i = 0; i < tileds.Count; i++) 
        {
            tileds[i].Blocker?.MarkDestroy(ENBlockerType.enBase);
			tileds[i].Blocker?.PlayAnimation (ENBlockerAnima.enTips);
		}
		
        yield return WaitTime;
        
		for (int i = 0; i < tileds.Count; i++) 
        {
            tileds[i].Blocker?.Destroy();
            yield return m_Interval;
        }
        Finish();
    }

	IEnumerator NewDestroyBlockers(bool hassound)
	{
		List<Tiled> tileds = LevelManager.Instance.DestroyBaseTileds;
		for (int i = 0; i < tileds.Count; i++) 
		{
			tileds[i].Blocker?.MarkDestroy(ENBlockerType.enBase);
			tileds[i].Blocker?.PlayAnimation (ENBlockerAnima.enTips);
		}
		
		// The reward depends on the non-effect piece count and is added before any blocker is
		// destroyed.
		int add = AndroidManager.GetLastChessRewardValue (m_DestroyTileds.Count);
		LevelManager.Instance.AddCore(add);
		if(hassound)
		{
			AudioManager.Instance.PlayCoreSound(ENSound.enRemaining_steps);
		}
		UIManager.Instance.OpenUI<UICtrlEndScoreTips> (tileds.Count, add);
		yield return new WaitForSeconds(2f);
		
		for (int i = 0; i < tileds.Count; i++) 
		{
			tileds[i].Blocker?.Destroy();
			yield return m_Interval;
		}

		EventDispatcher.Notify (GlobalEventsName.Events_DestroyBlocker);
		// Per-piece scores fly only for 1 to 5 pieces, and the wait grows with the count; e.g. 5
		// pieces with add 100 show 20 each and wait 0.15 + 0.4 = 0.55 s.
		if (m_DestroyTileds.Count > 0 && m_DestroyTileds.Count < 6) {
			LevelManager.Instance.ShowCore (m_DestroyTileds, null, add / m_DestroyTileds.Count, 0);
			yield return new WaitForSeconds(0.15f + m_DestroyTileds.Count * 0.08f);
		}
		
		if(hassound)
		{
			AudioManager.Instance.PlayCoreSound(ENSound.enPerfect_clearance);
		}
		EventDispatcher.Notify(GlobalEventsName.Events_ShowSuccessHint);
		yield return WaitTime;
		Finish();
	}

    public override void Finish()
    {
		// base.Finish runs before MaxLevel is raised, and curLevel keeps the pre-increment value
		// for the report.
		base.Finish();
        int curLevel = User.Instance.MaxLevel;
		User.Instance.MaxLevel++;
		User.Instance.OnGameEnd();
        AppFacade.Instance.IsInGame = false;
        AndroidManager.UpgradeLevel(curLevel, LevelManager.Instance.CurLevelCore);
    }

}
