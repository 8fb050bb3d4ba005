/// <summary>
/// Holds the target unit and heal amount for a heal event.
/// </summary>
public class GetHealEventParam
{
	public GameUnit target;
	public float healAmount;

	public GetHealEventParam(){
	}
}
