/*
 * State that hands itself to FallingManager, which drives the falling phase.
 */
using BELVEVEXBase;

public class FSFalling : FSBase
{
	public FSFalling() : base(FSStateType.FSFalling)
    {
    }

    public override void Start()
    {
        base.Start();
        FallingManager.Instance.OnStart(this);
    }
}
