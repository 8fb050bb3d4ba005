/// <summary>
/// Holds a single integer gold amount for a gold event.
/// </summary>
public class GetGoldEventParam
{
	public int gold;

	public GetGoldEventParam()
	{
	}
}
