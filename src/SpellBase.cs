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
    protected Dictionary<string, Func<string[], string>> descFuncTable;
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

    protected virtual string GetSpellFiledFromMap(string strKey)
    {
        return string.Empty;
    }

    private void OnDestroy()
    {
        icon = null;
    }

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

    protected string GetDescriptionInternal(string descriptionText)
    {
        List<string> list = new List<string>();
        string text = string.Empty;
        char c = ' ';
        bool flag = false;
        for (int i = 0; i < descriptionText.Length; i++)
        {
            char c2 = descriptionText[i];
            if (c2 == '{' && !flag)
            {
                if (c == '\\')
                {
                    text = text.Remove(text.Length - 1);
                    text += '{';
                    c = '{';
                }
                else
                {
                    list.Add(text);
                    text = string.Empty;
                    c = ' ';
                    flag = true;
                }
            }
            else if (c2 == '}' && flag)
            {
                if (c == '\\')
                {
                    text = text.Remove(text.Length - 1);
                    text += '}';
                    c = '}';
                }
                else
                {
                    list.Add(EvalExpr(text));
                    text = string.Empty;
                    c = ' ';
                    flag = false;
                }
            }
            else if (c2 == '\\' && c == '\\')
            {
                text = text.Remove(text.Length - 1);
                text += '\\';
                c = ' ';
            }
            else
            {
                text += c2;
                c = c2;
            }
        }

        if (!string.IsNullOrEmpty(text))
        {
            list.Add(text);
        }

        return string.Join(string.Empty, list.ToArray());
    }

    public string GetDescription()
    {
        return GetDescriptionInternal(description);
    }

    public string GetNextDescription()
    {
        decimal @decimal = formulaContext.LocalVariables["lv"];
        formulaContext.LocalVariables["lv"] = @decimal + 1;
        string description;
        try
        {
            description = GetDescription();
        }
        finally
        {
            formulaContext.LocalVariables["lv"] = @decimal;
        }

        return description;
    }

    private string EvalExpr(string expr)
    {
        string result;
        try
        {
            string text = string.Empty;
            int num = 0;
            EvalNext(expr, out text, out num);
            result = text;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Failed to eval expression : " + expr + "\n" + ex);
            result = expr;
        }

        return result;
    }

    private void EvalNext(string expr, out string result, out int skipLen)
    {
        string text = string.Empty;
        List<string> list = new List<string>();
        bool flag = false;
        bool flag2 = false;
        int i = 0;
        for (; i < expr.Length; i++)
        {
            char c = expr[i];
            if (c == '(')
            {
                flag = true;
                flag2 = true;
                string text2 = string.Empty;
                int num = 0;
                EvalNext(expr.Substring(i + 1), out text2, out num);
                list.Add(text2);
                i += num;
            }
            else if (c == ')')
            {
                flag = false;
                if (flag2)
                {
                    i++;
                }

                break;
            }
            else if (c == ',' && flag != false)
            {
                string text3 = string.Empty;
                int num2 = 0;
                EvalNext(expr.Substring(i + 1), out text3, out num2);
                list.Add(text3);
                i += num2;
            }
            else if (c == ',' && !flag)
            {
                break;
            }
            else if (!flag)
            {
                text += c;
            }
        }

        if (flag)
        {
            throw new Exception("Failed to parse expression " + expr);
        }

        skipLen = i;
        if (list.Count == 0)
        {
            result = text;
        }
        else
        {
            result = CallBuiltInFunc(text, list.ToArray());
        }
    }

    // Bind table by Map & Context idiom
    protected virtual void MakeDescFuncTable()
    {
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
        float num = 0f;
        foreach (string text in args)
        {
            float num2;
            if (!float.TryParse(text.Trim(), out num2))
            {
                throw new Exception("Invalid parameter of Sum(). " + text);
            }
            num += num2;
        }

        if (Mathf.Approximately(num, Mathf.Round(num)))
        {
            return Mathf.RoundToInt(num).ToString();
        }

        return num.ToString();
    }

    private string DescFunc_Mul(string[] args)
    {
        float num = 1f;
        foreach (string text in args)
        {
            float num2;
            if (!float.TryParse(text.Trim(), out num2))
            {
                throw new Exception("Invalid parameter of Mul(). " + text);
            }
            num *= num2;
        }

        if (Mathf.Approximately(num, Mathf.Round(num)))
        {
            return Mathf.RoundToInt(num).ToString();
        }

        return num.ToString();
    }

    private string DescFunc_Int(string[] args)
    {
        if (args.Length > 1)
        {
            throw new Exception("Invalid parameter count of DescFunc_Int().");
        }

        int result;
        if (int.TryParse(args[0], out result))
        {
            return result.ToString();
        }

        float num;
        if (float.TryParse(args[0], out num))
        {
            return Mathf.RoundToInt(num).ToString();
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
            return Mathf.Abs(result).ToString();
        }

        float num;
        if (float.TryParse(args[0], out num))
        {
            return Mathf.Abs(num).ToString();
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
            return ((int)(-result)).ToString();
        }

        float num;
        if (float.TryParse(args[0], out num))
        {
            return (-num).ToString();
        }

        throw new Exception("Invalid parameter. DescFunc_Inv().");
    }

    private string DescFunc_GetSpellField(string[] args)
    {
        if (args.Length > 1)
        {
            throw new Exception("Invalid parameter count of GetSpellField().");
        }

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

        PropertyInfo property = ((object)caster).GetType().GetProperty(args[0]);
        if (property != null)
        {
            return property.GetValue(caster, null).ToString();
        }

        FieldInfo field = ((object)caster).GetType().GetField(args[0]);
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

        return GetDescriptionInternal(GameLocalization.GetSpellValue(args[0]));
    }

    private string DescFunc_GetSpellEffectField(string[] args)
    {
        if (args.Length != 3)
        {
            throw new Exception("Invalid parameter count of GetSpellEffectField().");
        }

        PropertyInfo property = base.GetType().GetProperty(args[0]);
        if (property != null)
        {
            if (property.PropertyType.IsArray)
            {
                var array = property.GetValue(this, null) as SpellEffectBase[];
                if (array != null)
                {
                    var spellEffect = array[int.Parse(args[1])];
                    return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(spellEffect, args[2]);
                }
                throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " type wrong.");
            }
            var spellEffect2 = property.GetValue(this, null) as SpellEffectBase;
            if (spellEffect2 != null)
            {
                return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(spellEffect2, args[2]);
            }
            throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " type wrong.");
        }

        FieldInfo field = base.GetType().GetField(args[0]);
        if (field != null)
        {
            if (field.FieldType.IsArray)
            {
                var array2 = field.GetValue(this) as SpellEffectBase[];
                if (array2 != null)
                {
                    var spellEffect3 = array2[int.Parse(args[1])];
                    return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(spellEffect3, args[2]);
                }
                throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + args[0] + " type wrong.");
            }

            var spellEffect4 = field.GetValue(this) as SpellEffectBase;
            if (spellEffect4 != null)
            {
                return DescFunc_GetSpellEffectField_GetSpellEffectFieldOfField(spellEffect4, args[2]);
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

        fieldName = fieldName.Trim();
        FieldInfo field = ((object)effect).GetType().GetField(fieldName);
        if (field != null)
        {
            return field.GetValue(effect).ToString();
        }

        PropertyInfo property = ((object)effect).GetType().GetProperty(fieldName);
        if (property != null)
        {
            return property.GetValue(effect, null).ToString();
        }

        throw new Exception("Invalid parameter of GetSpellEffectField(). Field " + fieldName + " not found on target SpellEffect.");
    }
}
