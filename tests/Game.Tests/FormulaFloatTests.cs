/*
 * Checks that FormulaFloat evaluates its expression against a MathParser context each time it is
 * converted to float. A broken formula or a missing context gives 0 and exactly one logged error.
 */
using System.Collections.Generic;
using Mathos.Parser;
using UnityEngine;
using Xunit;

public class FormulaFloatTests
{
    static List<string> Errors(System.Action action)
    {
        var errors = new List<string>();
        // Only Error-level log lines are collected, and the listener is removed even if the action
        // throws.
        System.Action<string, LogType> listen = (text, type) => { if (type == LogType.Error) errors.Add(text); };
        Debug.logged += listen;
        try { action(); } finally { Debug.logged -= listen; }
        return errors;
    }

    [Fact]
    public void FormulaReadsItsContextsVariables()
    {
        var parser = new MathParser(true, true, true);
        parser.LocalVariables["lv"] = 3;
        FormulaFloat damage = new FormulaFloat("(lv*2+1)^2/7");
        damage.SetContext(parser);
        // With lv 3: (3×2+1)^2/7 = 49/7 = 7.
        Assert.Equal(7f, (float)damage, 3);
        parser.LocalVariables["lv"] = 1;
        // Changing lv after SetContext changes the next value: (1×2+1)^2/7 = 9/7.
        Assert.Equal(9f / 7f, (float)damage, 3);
    }

    [Fact]
    public void BrokenFormulaOrMissingContextGivesZeroAndLogs()
    {
        var parser = new MathParser(true, true, true);
        FormulaFloat broken = new FormulaFloat("lv*");
        broken.SetContext(parser);
        float value = 1f;
        List<string> errors = Errors(() => value = broken);
        Assert.Equal(0f, value);
        Assert.StartsWith("Wrong formula:lv*", Assert.Single(errors));

        errors = Errors(() => value = new FormulaFloat("1+1"));
        Assert.Equal(0f, value);
        Assert.Equal("No formula context.", Assert.Single(errors));
    }
}
