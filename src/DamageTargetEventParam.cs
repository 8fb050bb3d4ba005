/// <summary>
/// Holds the target unit, final damage amount and hit result.
/// </summary>
public class DamageTargetEventParam
{
	public GameUnit target;
	public float finalDmgAmount;
	public HitResult hitResult;


	public DamageTargetEventParam()
	{
	}
}
