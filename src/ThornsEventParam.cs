/// <summary>
/// Holds the source unit and damage amount for a thorns event.
/// </summary>
public class ThornsEventParam
{
	public GameUnit source;
	public float dmgAmount;

	public ThornsEventParam()
	{
	}
}
