/*
 * Holds a number that is either a plain float or a formula string that is evaluated through a
 * MathParser each time it is read. The float and int constructors store the value with the formula
 * off, and the string constructor stores the text with the formula on. Implicit conversions let
 * callers assign numbers or strings directly and read the result as a float. SetContext must
 * supply the parser before a formula instance is read, or the read logs an error and yields 0.
 */
using Mathos.Parser;
using System;
using UnityEngine;

[Serializable]
public class FormulaFloat
{
    public float floatValue;
    public string formulaStr;
    public bool formulaOn;
    private MathParser context;

    public FormulaFloat()
    {
        this.floatValue = 0f;
        this.formulaStr = string.Empty;
        this.formulaOn = false;
    }

    public FormulaFloat(float val)
    {
        this.floatValue = val;
        this.formulaStr = string.Empty;
        this.formulaOn = false;
    }

    public FormulaFloat(int val)
    {
        this.floatValue = (float) val;
        this.formulaStr = string.Empty;
        this.formulaOn = false;
    }

    public FormulaFloat(string val)
    {
        this.floatValue = 0f;
        this.formulaStr = val;
        this.formulaOn = true;
    }

    public void SetContext(MathParser context)
    {
        this.context = context;
    }

    /// <summary>
    /// Reading evaluates the formula again on every conversion, with nothing cached. A missing
    /// parser context surfaces as a NullReferenceException, which is logged as "No formula
    /// context." Any other parse failure is logged together with the formula text. Both failure
    /// cases return 0.
    /// </summary>
    public static implicit operator float(FormulaFloat ff)
    {
        float result;
        if (ff.formulaOn)
        {
            try
            {
                result = (float) ff.context.Parse(ff.formulaStr);
            }
            catch (NullReferenceException)
            {
                Debug.LogError("No formula context.");
                result = 0f;
            }
            catch (Exception exception)
            {
                Debug.LogError("Wrong formula:" + ff.formulaStr + exception.Message);
                result = 0f;
            }
        }
        else
        {
            return ff.floatValue;
        }
        return result;
    }

    public static implicit operator FormulaFloat(float val)
    {
        return new FormulaFloat(val);
    }

    public static implicit operator FormulaFloat(int val)
    {
        return new FormulaFloat(val);
    }

    public static implicit operator FormulaFloat(string val)
    {
        return new FormulaFloat(val);
    }

    /// <summary>
    /// The text goes through the float conversion, so a formula instance prints its evaluated
    /// value, or 0 after logging an error.
    /// </summary>
    public override string ToString()
    {
        return ((float) this).ToString();
    }
}
