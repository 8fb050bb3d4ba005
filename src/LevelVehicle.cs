/// <summary>
/// A creature that is invincible from Awake, always reports itself as not mirrored, ignores
/// assignments to the mirrored flag, and ignores hit-back and throw-back.
/// </summary>
public class LevelVehicle : Creature
{
    public override bool isMirrored
    {
        get
        {
            return false;
        }
        set
        {

        }
    }

    protected override void Awake()
    {
        base.Awake();

        invincible = true;
    }

    public override void HitBack(GameUnit source, float v)
    {
        // do nothing
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
        // do nothing
    }
}
