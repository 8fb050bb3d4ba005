/*
 * A command queued on a unit's GameUnitCmds: Execute starts it and says whether it is already
 * done; otherwise CheckOver is asked each frame until it is.
 */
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
