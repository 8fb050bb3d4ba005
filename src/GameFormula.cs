/// <summary>
/// Scales a1 linearly by b: gold count by 15% per b, stamina price by 150%.
/// </summary>
public static class GameFormula
{
    public static int GetShopGoldItemCount(int a1, int b)
    {
        return (int)((double)a1 * (1.0 + (double)b * 0.15));
    }

    public static int GetShopStaminaPrice(int a1, int b)
    {
        return (int)((double)a1 * (1.0 + (double)b * 1.5));
    }
}
