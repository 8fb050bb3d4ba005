/// <summary>
/// Holds the source unit, damage amount and hit result.
/// </summary>
public class GetDamageEventParam
{
	public GameUnit source;
	public float dmgAmount;
	public HitResult hitResult;

	public GetDamageEventParam()
	{
	}
}
