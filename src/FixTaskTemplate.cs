/*
 * Task config row keyed by entry. It holds display text and an icon, request fields for level,
 * task and type, a task type with param and number, and exp, gold and item bonuses. Init does
 * nothing, so the fields are used exactly as loaded.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class FixTaskTemplate : ITemplate<int>
{
    public int entry;
    public string name;
    public string desc;
    public string typeText;
    public string icon;

    public int quality;
    public int request_lv;
    public int request_task;
    public int request_type;
    public int request;
    public int type;
    public int param;
    public int number;

    public int bonus_exp;
    public int bonus_gold;
    public int bonus_item;
    public int bonus_count;

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }
}


public class FixTaskTemplateData : TemplateDict<int, FixTaskTemplate>
{
}
