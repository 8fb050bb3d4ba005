/*
 * Holds what every spell shares: the caster reference, a MathParser context for formula-driven
 * values, and a description renderer. Init binds the caster and seeds the parser, then
 * InitFormulaFloat and InitSpellEffectFormulaFloat give that same parser to a spell's FormulaFloat
 * values and effects. GetDescription scans the text for {...} blocks. Each block goes to EvalExpr,
 * which parses nested calls such as sum(a,b) through EvalNext and dispatches them by name through
 * descFuncTable. Those built-ins read numbers, reflected fields of the spell, caster or effects,
 * and localized text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Mathos.Parser;
using UnityEngine;

// this class defines the characters' spell.
// one character may have many spells.
// the base class SpellBase  defines the common part,
// each individual spell may define their own behavior in their own class and derive from SpellBase.
public abstract class SpellBase : MonoBehaviour
{
    /// <summary>
    /// Maps lower-case built-in names to handlers that take the parsed argument strings and return
    /// text; it is filled lazily by MakeDescFuncTable.
    /// </summary>
    protected Dictionary<string, Func<string[], string>> descFuncTable;
    /// <summary>
    /// One parser per spell, shared with every FormulaFloat and spell effect given it via
    /// SetContext, so variables such as lv and playerlv set here are visible to all of them.
    /// </summary>
    public MathParser formulaContext = new MathParser(true, true, true);
    // 技能的显示名称
    public string spellName;

	// 技能的说明
	public string comment;

    // 技能的介绍
    public string description;

	// 技能的图标
	[Header("技能图标")]
    public TextureEx icon;

	// 技能类型的图标
	[Header("类型图标")]
    public TextureEx tagIcon;

	/// <summary>
	/// The caster is stored as the getter returned by MakeSafeRef instead of the unit itself, and
	/// reads go through that getter. With no caster set, reads return null.
	/// </summary>
	private Func<GameUnit> casterRefGetter;

    protected GameUnit caster
    {
        get
        {
            return (casterRefGetter == null) ? (null) : casterRefGetter();
        }
        set
        {
            casterRefGetter = ((value != null) ? value.MakeSafeRef() : null);
        }
    }

    protected SpellBase()
    {
    }

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Subclasses can map a name to formula text. GetSpellField uses it as a last resort after
    /// public fields and properties, and an empty result means no mapping.
    /// </summary>
    protected virtual string GetSpellFiledFromMap(string strKey)
    {
        return string.Empty;
    }

    private void OnDestroy()
    {
        icon = null;
    }

    /// <summary>
    /// Must run before descriptions or formulas are used; it binds the caster and resets playerlv
    /// to 0.
    /// </summary>
    public virtual void Init(GameUnit caster)
    {
        this.caster = caster;
        formulaContext.LocalVariables["playerlv"] = ((decimal)0);
    }

    protected void InitFormulaFloat(FormulaFloat ff)
    {
        ff.SetContext(formulaContext);
    }

    protected void InitSpellEffectFormulaFloat(SpellEffectBase[] spellEffects)
    {
        for (int i = 0; i < spellEffects.Length; i++)
        {
            if (spellEffects[i] != null)
            {
                spellEffects[i].SetContext(formulaContext);
            }
        }
    }

    protected void InitSpellEffectFormulaFloat(SpellEffectBase spellEffect)
    {
        if (spellEffect != null)
        {
            spellEffect.SetContext(formulaContext);
        }
    }

    /// <summary>
    /// Literal text is copied as is, and each {...} block is replaced by its evaluated result. For
    /// example, "Deals {sum(10,5)} damage" becomes the parts "Deals ", "15" and " damage", which
    /// are joined with no separator.
    /// </summary>
    protected string GetDescriptionInternal(string descriptionText)
    {
        List<string> parts = new List<string>();
        string text = string.Empty;
        char prevChar = ' ';
        bool inBraces = false;
        for (int i = 0; i < descriptionText.Length; i++)
        {
            char ch = descriptionText[i];
            if (ch == '{' && !inBraces)
            {
                // A backslash before an opening brace outside a block is removed and the brace is
                // kept as literal text. prevChar is set to the brace so the brace cannot start
                // another escape.
                if (prevChar == '\\')
                {
                    text = text.Remove(text.Length - 1);
                    text += '{';
                    prevChar = '{';
                }
                else
                {
                    parts.Add(text);
                    text = string.Empty;
                    prevChar = ' ';
                    inBraces = true;
                }
            }
            else if (ch == '}' && inBraces)
            {
                // Inside a block, a backslash before a closing brace keeps the brace as part of
                // the expression text instead of closing the block.
                if (prevChar == '\\')
                {
                    text = text.Remove(text.Length - 1);
                    text += '}';
                    prevChar = '}';
                }
                else
                {
                    parts.Add(EvalExpr(text));
                    text = string.Empty;
                    prevChar = ' ';
                    inBraces = false;
                }
            }
            else if (ch == '\\' && prevChar == '\\')
            {
                text = text.Remove(text.Length - 1);
                text += '\\';
                prevChar = ' ';
            }
            else
            {
                text += ch;
                prevChar = ch;
            }
        }

        // Adds any trailing literal text. If a brace was never closed, the text collected after it
        // is added raw and unevaluated, and the opening brace itself is dropped.
        if (!string.IsNullOrEmpty(text))
        {
            parts.Add(text);
        }

        return string.Join(string.Empty, parts.ToArray());
    }

    public string GetDescription()
    {
        return GetDescriptionInternal(description);
    }

    public string GetNextDescription()
    {
        // Reads the current lv, which must already be present, and renders the text at lv + 1 for
        // a next-level preview. The finally block restores lv even if evaluation throws, so the
        // spell's real level is never left raised.
        decimal level = formulaContext.LocalVariables["lv"];
        formulaContext.LocalVariables["lv"] = level + 1;
        string description;
        try
        {
            description = GetDescription();
        }
        finally
        {
            formulaContext.LocalVariables["lv"] = level;
        }

        return description;
    }

    /// <summary>
    /// Parse or call errors are logged, and the raw expression text is returned so one bad block
    /// does not break the whole description.
    /// </summary>
    private string EvalExpr(string expr)
    {
        string result;
        try
        {
            string text = string.Empty;
            int skipLen = 0;
            EvalNext(expr, out text, out skipLen);
            result = text;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Failed to eval expression : " + expr + "\n" + ex);
            result = expr;
        }

        return result;
    }

    /// <summary>
    /// A recursive-descent parser that reads one item from expr: a plain token, or a name followed
    /// by a parenthesized argument list. skipLen reports how many characters were consumed so the
    /// caller can move past them. Tracing sum(10,5): the outer call reads "sum", recurses on
    /// "10,5)" to get "10" (stopping at the comma), recurses on "5)" to get "5" (stopping at the
    /// parenthesis), then consumes its own ')' and calls sum with ["10","5"].
    /// </summary>
    private void EvalNext(string expr, out string result, out int skipLen)
    {
        string text = string.Empty;
        List<string> args = new List<string>();
        bool inParens = false;
        bool hadParens = false;
        int i = 0;
        for (; i < expr.Length; i++)
        {
            char c = expr[i];
            // Each argument is evaluated recursively, so nested calls such as mul(sum(1,2),3)
            // resolve inner calls first.
            if (c == '(')
            {
                inParens = true;
                hadParens = true;
                string argument = string.Empty;
                int argLen = 0;
                EvalNext(expr.Substring(i + 1), out argument, out argLen);
                args.Add(argument);
                i += argLen;
            }
            else if (c == ')')
            {
                inParens = false;
                if (hadParens)
                {
                    i++;
                }

                break;
            }
            else if (c == ',' && inParens != false)
            {
                string argument = string.Empty;
                int argLen = 0;
                EvalNext(expr.Substring(i + 1), out argument, out argLen);
                args.Add(argument);
                i += argLen;
            }
            else if (c == ',' && !inParens)
            {
                break;
            }
            else if (!inParens)
            {
                text += c;
            }
        }

        // A call whose ')' never arrived leaves inParens set and is rejected. EvalExpr turns this
        // into the raw-text fallback.
        if (inParens)
        {
            throw new Exception("Failed to parse expression " + expr);
        }

        skipLen = i;
        // A token with no argument list is returned as it is, for example a number passed as an
        // argument.
        if (args.Count == 0)
        {
            result = text;
        }
        else
        {
            result = CallBuiltInFunc(text, args.ToArray());
        }
    }

    // Bind table by Map & Context idiom
    protected virtual void MakeDescFuncTable()
    {
        // Built once, on the first built-in call. Keys are lower case because CallBuiltInFunc
        // trims and lower-cases names before lookup, so Sum and SUM both match; an override can
        // add entries.
        if (descFuncTable != null) return;
        descFuncTable = new Dictionary<string, Func<string[], string>>();
        descFuncTable["sum"] = DescFunc_Sum;
        descFuncTable["mul"] = DescFunc_Mul;
        descFuncTable["int"] = DescFunc_Int;
        descFuncTable["abs"] = DescFunc_Abs;
        descFuncTable["inv"] = DescFunc_Inv;
        descFuncTable["getspellfield"] = DescFunc_GetSpellField;
        descFuncTable["getcasterfield"] = DescFunc_GetCasterField;
        descFuncTable["gettext"] = DescFunc_GetText;
        descFuncTable["getspelleffectfield"] = DescFunc_GetSpellEffectField;
    }

    private string CallBuiltInFunc(string methodName, string[] args)
    {
        MakeDescFuncTable();
        // An unknown or empty name throws. The message shows EMPTY for a blank name, and EvalExpr
        // catches the exception.
        methodName = methodName.Trim().ToLower();
        var func = default(Func<string[], string>);
        descFuncTable.TryGetValue(methodName, out func);
        if (func == null)
        {
            throw new Exception("Description Function named : " + ((!string.IsNullOrEmpty(methodName)) ? methodName : "EMPTY") + " not found.");
        }

        return func(args);
    }

    private string DescFunc_Sum(string[] args)
    {
        float sum = 0f;
        foreach (string text in args)
        {
            float value;
            if (!float.TryParse(text.Trim(), out value))
            {
                throw new Exception("Invalid parameter of Sum(). " + text);
            }
            sum += value;
        }

        // Whole results print without decimals: 2.5 + 2.5 gives "5", while 0.5 + 0.25 gives
        // "0.75". Any argument that does not parse aborts the call.
        if (Mathf.Approximately(sum, Mathf.Round(sum)))
        {
            return Mathf.RoundToInt(sum).ToString();
        }

        return sum.ToString();
    }

    private string DescFunc_Mul(string[] args)
    {
        float product = 1f;
        foreach (string text in args)
        {
            float value;
            if (!float.TryParse(text.Trim(), out value))
            {
                throw new Exception("Invalid parameter of Mul(). " + text);
            }
            product *= value;
        }

        if (Mathf.Approximately(product, Mathf.Round(product)))
        {
            return Mathf.RoundToInt(product).ToString();
        }

        return product.ToString();
    }

    private string DescFunc_Int(string[] args)
    {
        if (args.Length > 1)
        {
            throw new Exception("Invalid parameter count of DescFunc_Int().");
        }

        int result;
        // An integer is returned unchanged. Otherwise a float is rounded, so "2.6" becomes "3";
        // more than one argument throws.
        if (int.TryParse(args[0], out result))
        {
            return result.ToString();
        }

        float value;
        if (float.TryParse(args[0], out value))
        {
            return Mathf.RoundToInt(value).ToString();
        }

        throw new Exception("Invalid parameter. DescFunc_Int().");
    }

    private string DescFunc_Abs(string[] args)
    {
        if (args.Length > 1)
        {
            throw new Exception("Invalid parameter count of DescFunc_Abs().");
        }

        int result;
        if (int.TryParse(args[0], out result))
        {
            // An integer argument keeps integer formatting; other numeric text takes the float
            // path and keeps its fraction.
            return Mathf.Abs(result).ToString();
        }

        float value;
        if (float.TryParse(args[0], out value))
        {
            return Mathf.Abs(value).ToString();
        }

        throw new Exception("Invalid parameter. DescFunc_Abs().");
    }

    private string DescFunc_Inv(string[] args)
    {
        if (args.Length > 1)
        {
            throw new Exception("Invalid parameter count of DescFunc_Inv().");
        }

        int result;
        if (int.TryParse(args[0], out result))
        {
            // Negates the value, trying integer parsing first so "3" gives "-3" without a decimal
            // part.
            return (-result).ToString();
        }

        float value;
        if (float.TryParse(args[0], out value))
        {
            return (-value).ToString();
        }

        throw new Exception("Invalid parameter. DescFunc_Inv().");
    }

    private string DescFunc_GetSpellField(string[] args)
    {
        if (args.Length > 1)
        {
            throw new Exception("Invalid parameter count of GetSpellField().");
        }

        // Looks in order: a public field, a public property, then a formula mapped by
        // GetSpellFiledFromMap. The mapped formula is evaluated against this spell's parser, so it
        // sees the current lv.
        FieldInfo field = base.GetType().GetField(args[0]);
        if (field != null)
        {
            return field.GetValue(this).ToString();
        }

        PropertyInfo property = base.GetType().GetProperty(args[0]);
        if (property != null)
        {
            return property.GetValue(this, null).ToString();
        }

        string strKey = GetSpellFiledFromMap(args[0]);
        if (!string.IsNullOrEmpty(strKey))
        {
            FormulaFloat ff = new FormulaFloat(strKey);
            ff.SetContext(formulaContext);
            return ff.ToString();
        }

        throw new Exception("Invalid parameter of GetSpellField(). Field " + args[0] + " not found on this spell.");
    }

    private string DescFunc_GetCasterField(string[] args)
    {
        if (args.Length > 1)
        {
            throw new Exception("Invalid parameter count of GetCasterField().");
        }

        // Unlike GetSpellField, a property on the caster is checked before a field; both are read
        // from the live caster.
        PropertyInfo property = caster.GetType().GetProperty(args[0]);
        if (property != null)
        {
            return property.GetValue(caster, null).ToString();
        }

        FieldInfo field = caster.GetType().GetField(args[0]);
        if (field != null)
        {
            return field.GetValue(caster).ToString();
        }

        throw new Exception("Invalid parameter of GetCasterField(). Field " + args[0] + " not found on caster.");
    }

    private string DescFunc_GetText(string[] args)
    {
        if (args.Length != 1)
        {
            throw new Exception("Invalid parameter count of GetText().");
        }

        // Expands localized spell text with the same brace rules, so localized strings can contain
        // their own {...} calls.
        return GetDescriptionInternal(GameLocalization.GetSpellValue(args[0]));
    }

    private string DescFunc_GetSpellEffectField(string[] args)
    {
        // Expects three arguments: the name of a spell member, an index, and a field name on the
        // effect. The index is used only when the member is an array, but it must still be passed.
        if (args.Length != 3)
        {
            throw new Exception("Invalid parameter count of GetSpellEffectField().");
        }

        // A property is checked before a field. Either must hold a SpellEffectBase, or a
        // SpellEffectBase[] when its type is an array; any other type throws.
        PropertyInfo property = base.GetType().GetProperty(args[0]);
        if (property != null)
        {
            if (property.PropertyType.IsArray)
            {
                var effects = property.GetValue(this, null) as SpellEffectBase[];
                if (effects != null)
                {
                    // int.Parse accepts surrounding whitespace such as " 0"; an index outside the
                    // array throws, and EvalExpr catches it.
                    var indexedEffect = effects[int.Parse(args[1])];
                    return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(indexedEffect, args[2]);
                }
                throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " type wrong.");
            }
            var effect = property.GetValue(this, null) as SpellEffectBase;
            if (effect != null)
            {
                return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(effect, args[2]);
            }
            throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " type wrong.");
        }

        FieldInfo field = base.GetType().GetField(args[0]);
        if (field != null)
        {
            if (field.FieldType.IsArray)
            {
                var effects = field.GetValue(this) as SpellEffectBase[];
                if (effects != null)
                {
                    var indexedEffect = effects[int.Parse(args[1])];
                    return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(indexedEffect, args[2]);
                }
                throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " type wrong.");
            }

            var effect = field.GetValue(this) as SpellEffectBase;
            if (effect != null)
            {
                return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(effect, args[2]);
            }
            throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " type wrong.");
        }

        throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " not found on this spell.");
    }

    private string DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(SpellEffectBase effect, string fieldName)
    {
        if (effect == null)
        {
            throw new Exception("Invalid parameter of GetSpellEffectField(). Invalid SpellEffect.");
        }

        // The name is trimmed because arguments keep the spaces written after commas. The effect's
        // field is checked before its property.
        fieldName = fieldName.Trim();
        FieldInfo field = effect.GetType().GetField(fieldName);
        if (field != null)
        {
            return field.GetValue(effect).ToString();
        }

        PropertyInfo property = effect.GetType().GetProperty(fieldName);
        if (property != null)
        {
            return property.GetValue(effect, null).ToString();
        }

        throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + fieldName + " not found on target SpellEffect.");
    }
}
