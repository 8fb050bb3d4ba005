// A command queued on a unit's GameUnitCmds.
public abstract class BaseCmds
{
    public UNITCMD eCMD = UNITCMD.NONE;
    protected GameUnit owner;

    public void InitOwner(GameUnit unit)
    {
        owner = unit;
    }

    public abstract bool Execute();

    public abstract bool CheckOver();
}
