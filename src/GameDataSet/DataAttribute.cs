/*
 * Declares marker attributes that carry no data. Only ConfigStructAttr is restricted by
 * AttributeUsage, and it may be applied to classes only.
 */
using System;

namespace GameDataSet
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigStructAttr : Attribute
    { }

}

public class OnlyGCAttribute : Attribute
{
    public OnlyGCAttribute()
    { }
}

public class NoToLuaAttribute : Attribute
{
    public NoToLuaAttribute()
    { }
}

public class UseDefinedAttribute : Attribute
{
    public UseDefinedAttribute()
    { }
}
