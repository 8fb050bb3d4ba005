/// <summary>
/// Holds the source unit and damage amount for a shield trigger.
/// </summary>
public class ShieldTriggerEventParam
{
	public GameUnit source;
	public float dmgAmount;

	public ShieldTriggerEventParam()
	{
	}
}
