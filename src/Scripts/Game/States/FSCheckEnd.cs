/*
 * End-check state that adds no behaviour to FSBase.
 */
using BELVEVEXBase;

public class FSCheckEnd : FSBase
{
    public FSCheckEnd() : base(FSStateType.FSCheckEnd) { }
}
