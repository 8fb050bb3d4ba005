// Reads the data tables that the Lua scripts define as globals.
using LuaInterface;

public static class TemplateLuaData
{
    public static LuaTable GetTemplate(string name)
    {
        return LuaSystem.GetTable(name);
    }

    /// <summary>
    /// Yields null when the named global table is absent, so the getters below fall back instead of
    /// throwing.
    /// </summary>
    static object GetValue(string tableName, string key)
    {
        LuaTable table = GetTemplate(tableName);
        return table == null ? null : table[key];
    }

    static LuaTable GetRow(string tableName, int entry)
    {
        LuaTable table = GetTemplate(tableName);
        // Rows are indexed by integer. A value that is not a table yields null.
        return table == null ? null : table[entry] as LuaTable;
    }

    public static string GetMessageFromLua(string key)
    {
        // A missing or non-string message falls back to the key itself, so the caller still gets
        // displayable text.
        return GetValue("MessageTemplate", key) as string ?? key;
    }

    public static string GetSpellLocalizationNameFromLua(string key)
    {
        return GetValue("SpellLocalizationTemplate", key) as string ?? key;
    }

    public static float GetConstFromLua(string key)
    {
        object value = GetValue("ConstantTemplate", key);
        // Lua numbers arrive as double. Anything else, including a missing key, reads as 0, so a
        // stored 2.5 returns 2.5f and an absent key returns 0f.
        return value is double ? (float)(double)value : 0f;
    }

    public static bool GetConstBoolFromLua(string key)
    {
        object value = GetValue("ConstantTemplate", key);
        // A missing or non-boolean value reads as false.
        return value is bool && (bool)value;
    }

    public static LuaTable GetConstTableFromLua(string key)
    {
        return GetValue("ConstantTemplate", key) as LuaTable;
    }

    public static LuaTable GetUITextureTemplateData(string name)
    {
        // Looked up by name string, unlike the row getters below, which index by integer.
        return GetValue("UITextureTemplate", name) as LuaTable;
    }

    public static LuaTable GetStageTemplateData(int entry)
    {
        return GetRow("StageTemplate", entry);
    }

    public static LuaTable GetWarriorCardTemplateData(int entry)
    {
        return GetRow("WarriorCardTemplate", entry);
    }

    public static LuaTable GetItemTemplate(int entry)
    {
        return GetRow("ItemTemplate", entry);
    }

    public static LuaTable GetEquipTemplate(int entry)
    {
        return GetRow("EquipTemplate", entry);
    }

    public static LuaTable GetCampaignTemplateData(int entry)
    {
        return GetRow("CampaignTemplate", entry);
    }

    public static LuaTable GetTitleFromLua(int level)
    {
        // The level is used directly as the row index.
        return GetRow("TitleTemplate", level);
    }

    public static LuaTable GetFaceFromLua(int code)
    {
        // The code is used directly as the row index.
        return GetRow("FaceTemplate", code);
    }
}
