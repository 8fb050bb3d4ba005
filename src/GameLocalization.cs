/*
 * Looks up display texts in localization templates by key, using the zh_CN field and falling back
 * to the key. Builds keys for months, names, errors and money types. Also formats time spans and
 * turns digit strings into long or shortened number forms, using unit characters read from the
 * templates.
 */
using System;

public class GameLocalization
{
    /// <summary>
    /// A null key gives an empty string. A found template gives its zh_CN text with every backslash
    /// turned into a newline. Otherwise the key itself is returned.
    /// </summary>
    public static string GetValue(string key)
    {
        if (key == null)
        {
            return string.Empty;
        }

        if (TemplateDict<string, LocalizationTemplate>.HasTemplate(key))
        {
            return TemplateDict<string, LocalizationTemplate>.GetTemplate(key).zh_CN.Replace(@"\", "\n");
        }
        return key;
    }

    public static string GetValue(string key, params string[] parameters)
    {
        return string.Format(GetValue(key), parameters);
    }

    public static string GetMonth(int num)
    {
        string key = "ui_month_" + num;
        return GetValue(key);
    }

    public static string GetChineseNum(byte num)
    {
        return GetValue("ui_chineseNum" + num);
    }

    /// <summary>
    /// Level sets the smallest unit shown: 1 is days, 2 hours, 3 minutes, 4 seconds. Zero parts are
    /// skipped, and if nothing was added the seconds are written anyway, so a 30-minute span at
    /// level 2 gives 0 plus the seconds text. Example at level 4: 1 day, 0 hours, 3 minutes, 5
    /// seconds gives 1 days 3 minutes 5 seconds.
    /// </summary>
    public static string GetLocalizedTimeSpan(TimeSpan timeSpan, int level = 4)
    {
        string timeString = string.Empty;
        bool hasCharacter = false;
        if (timeSpan.Days > 0 && level >= 1)
        {
            timeString = timeString + timeSpan.Days + GetValue("ui_days");
            hasCharacter = true;
        }

        if (timeSpan.Hours > 0 && level >= 2)
        {
            timeString = timeString + timeSpan.Hours + GetValue("ui_hours");
            hasCharacter = true;
        }

        if (timeSpan.Minutes > 0 && level >= 3)
        {
            timeString = timeString + timeSpan.Minutes + GetValue("ui_minutes");
            hasCharacter = true;
        }

        if ((timeSpan.Seconds > 0 && level >= 4) || !hasCharacter)
        {
            timeString = timeString + timeSpan.Seconds + GetValue("ui_seconds");
        }
        return timeString;
    }

    /// <summary>
    /// ui_numString needs at least 10 characters and ui_numUnit at least 8. Each digit is swapped
    /// for its character. Then, going right to left, a unit goes after each digit that has m digits
    /// following it, at index (m - 1) % 8. After a zero digit the unit is left out unless that
    /// index is 3 or 7. Going right to left keeps earlier positions valid while inserting. Example
    /// "305": unit 1 follows the 3, and none follows the zero.
    /// </summary>
    public static string CovertToChinese(string num)
    {
        string str_numString = GetValue("ui_numString");
        string[] list_strNum = new string[10]
        {str_numString[0].ToString(),
         str_numString[1].ToString(),
         str_numString[2].ToString(),
         str_numString[3].ToString(),
         str_numString[4].ToString(),
         str_numString[5].ToString(),
         str_numString[6].ToString(),
         str_numString[7].ToString(),
         str_numString[8].ToString(),
         str_numString[9].ToString()};

        string str_numUnit = GetValue("ui_numUnit");
        string[] list_numUnit = new string[8]
        {str_numUnit[0].ToString(),
        str_numUnit[1].ToString(),
        str_numUnit[2].ToString(),
        str_numUnit[3].ToString(),
        str_numUnit[4].ToString(),
        str_numUnit[5].ToString(),
        str_numUnit[6].ToString(),
        str_numUnit[7].ToString()};
        for (int i = 0; i < list_strNum.Length; i++)
        {
            num = num.Replace(i.ToString(), list_strNum[i].ToString());
        }

        int numCharNum = num.Length;


        for (int i = numCharNum - 1; i > 0; i--)
        {
            if (num[i - 1].ToString() == list_strNum[0] && (numCharNum - i + 7) % 8 != 3 && (numCharNum - i + 7) % 8 != 7)
                continue;
            num = num.Insert(i, list_numUnit[(numCharNum - i + 7) % 8].ToString());
        }

        return num;
    }

    /// <summary>
    /// A positive int string of 6 or more characters drops its last four digits and gains unit
    /// character 3, so "123456" gives "12" plus that unit. Anything else, including values beyond
    /// int range, comes back unchanged.
    /// </summary>
    public static string ConvertToShortNum(string num)
    {
        string str_numUnit = GetValue("ui_numUnit");
        string cichNum = str_numUnit[3].ToString();

        int iNum = 0;
        int inputNumCharLength;

        if (int.TryParse(num, out iNum))
        {
            if (iNum > 0)
            {
                inputNumCharLength = num.Length;
                if (inputNumCharLength >= 6)
                {
                    num = num.Substring(0, inputNumCharLength - 4);
                    return num + cichNum;
                }
            }
        }

        return num;
    }

    public static string GetErrorString(string errorCode)
    {
        return GetValue("error_" + errorCode);
    }

    public static string GetErrorString(int errorCode)
    {
        return GetValue("error_" + errorCode);
    }

    public static string GetMountName(int rank)
    {
        string key = "ui_mount_name_" + rank;
        return GetValue(key);
    }

    public static string GetWingName(int rank)
    {
        string key = "ui_wing_name_" + rank;
        return GetValue(key);
    }

    /// <summary>
    /// The key is built from the enum value's name.
    /// </summary>
    public static string GetMoneyTypeName(PointTypes type)
    {
        string key = "ui_" + type;
        return GetValue(key);
    }

    public static string GetRichValue(string content)
    {
        return GetValue(content);
    }

    public static string GetSpellValue(string key)
    {
        return TemplateLuaData.GetSpellLocalizationNameFromLua(key);
    }
}
