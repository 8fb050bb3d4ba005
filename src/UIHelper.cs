// Names of the atlas sprites that frame a card of a quality or mark a career, and the colours of a quality and
// of a server status, read from the colour constants (QUALITY_n, SERVER_STATUS_n).
using UnityEngine;

public static class UIHelper
{
    public static string GetQualityBackgroudSpriteName(int quality)
    {
        return "quality_bg_" + quality;
    }

    public static string GetQualityBorderSpriteName(int quality)
    {
        return "quality_border_" + quality;
    }

    public static string GetGetQualityBorderSpriteNameNew(int quality)
    {
        return "quality_border_new_" + quality;
    }

    public static string GetWarriorCareerSpriteName(int career)
    {
        return "career_" + career;
    }

    public static Color GetQualityColor(int quality)
    {
        return ColorConstantTemplateData.GetValue("QUALITY_" + quality);
    }

    public static Color GetServerStatusColor(GameConfig.ServerStatus status)
    {
        return ColorConstantTemplateData.GetValue("SERVER_STATUS_" + (int)status);
    }
}
