// Stand-in for the Mathos.Parser library: evaluates the spell formulas (numbers, variables, + - * / % ^, unary minus, parentheses and functions) in decimal.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mathos.Parser
{
    public class MathParser
    {
        public Dictionary<string, decimal> LocalVariables = new Dictionary<string, decimal>();
        private readonly Dictionary<string, Func<decimal[], decimal>> functions = new Dictionary<string, Func<decimal[], decimal>>();
        private readonly Dictionary<char, Func<decimal, decimal, decimal>> operators = new Dictionary<char, Func<decimal, decimal, decimal>>();

        private string text;
        private int pos;

        public MathParser(bool loadPreDefinedFunctions = true, bool loadPreDefinedOperators = true, bool loadPreDefinedVariables = true)
        {
            if (loadPreDefinedOperators)
            {
                operators.Add('^', (a, b) => Power(a, b));
                operators.Add('%', (a, b) => a % b);
                operators.Add('*', (a, b) => a * b);
                operators.Add('/', (a, b) => a / b);
                operators.Add('+', (a, b) => a + b);
                operators.Add('-', (a, b) => a - b);
            }
            // Only these eight functions are loaded here, so a formula that calls a function
            // missing from this set, such as sin, cos or log, throws "Unknown function" in this
            // stub, unlike the Mathos.Parser library, whose predefined functions include
            // trigonometric and logarithmic ones.
            if (loadPreDefinedFunctions)
            {
                functions.Add("abs", x => Math.Abs(x[0]));
                functions.Add("sqrt", x => (decimal)Math.Sqrt((double)x[0]));
                functions.Add("pow", x => Power(x[0], x[1]));
                functions.Add("min", x => Math.Min(x[0], x[1]));
                functions.Add("max", x => Math.Max(x[0], x[1]));
                functions.Add("floor", x => Math.Floor(x[0]));
                functions.Add("ceil", x => Math.Ceiling(x[0]));
                functions.Add("round", x => Math.Round(x[0], MidpointRounding.AwayFromZero));
            }
            if (loadPreDefinedVariables)
            {
                LocalVariables.Add("pi", (decimal)Math.PI);
                LocalVariables.Add("e", (decimal)Math.E);
            }
        }

        public decimal Parse(string mathExpression)
        {
            text = mathExpression ?? string.Empty;
            pos = 0;
            decimal result = ParseSum();
            SkipSpaces();
            if (pos < text.Length)
            {
                throw new FormatException("Unexpected '" + text[pos] + "' at " + pos + " in: " + text);
            }
            return result;
        }

        // sum := product (('+' | '-') product)*
        private decimal ParseSum()
        {
            decimal value = ParseProduct();
            char op;
            while (TakeOperator("+-", out op))
            {
                value = Apply(op, value, ParseProduct());
            }
            return value;
        }

        // product := unary (('*' | '/' | '%') unary)*
        private decimal ParseProduct()
        {
            decimal value = ParseUnary();
            char op;
            while (TakeOperator("*/%", out op))
            {
                value = Apply(op, value, ParseUnary());
            }
            return value;
        }

        // unary := ('-' | '+') unary | power, so -2^2 is -(2^2)
        private decimal ParseUnary()
        {
            SkipSpaces();
            if (pos < text.Length && (text[pos] == '-' || text[pos] == '+'))
            {
                char sign = text[pos++];
                decimal operand = ParseUnary();
                return sign == '-' ? Apply('-', 0m, operand) : operand;
            }
            return ParsePower();
        }

        // power := primary ('^' unary)?, right-associative
        private decimal ParsePower()
        {
            decimal value = ParsePrimary();
            char op;
            if (TakeOperator("^", out op))
            {
                value = Apply(op, value, ParseUnary());
            }
            return value;
        }

        private decimal ParsePrimary()
        {
            SkipSpaces();
            if (pos >= text.Length)
            {
                throw new FormatException("Unexpected end of formula: " + text);
            }
            char c = text[pos];
            if (c == '(')
            {
                pos++;
                decimal inner = ParseSum();
                Expect(')');
                return inner;
            }
            if (char.IsDigit(c) || c == '.')
            {
                int start = pos;
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                {
                    pos++;
                }
                decimal number;
                if (!decimal.TryParse(text.Substring(start, pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                {
                    throw new FormatException("Bad number '" + text.Substring(start, pos - start) + "' in: " + text);
                }
                return number;
            }
            if (char.IsLetter(c) || c == '_')
            {
                int start = pos;
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                {
                    pos++;
                }
                string name = text.Substring(start, pos - start);
                SkipSpaces();
                if (pos < text.Length && text[pos] == '(')
                {
                    return CallFunction(name);
                }
                decimal value;
                if (!LocalVariables.TryGetValue(name, out value))
                {
                    throw new ArgumentException("Unknown variable '" + name + "' in: " + text);
                }
                return value;
            }
            throw new FormatException("Unexpected '" + c + "' at " + pos + " in: " + text);
        }

        private decimal CallFunction(string name)
        {
            Func<decimal[], decimal> function;
            if (!functions.TryGetValue(name, out function))
            {
                throw new ArgumentException("Unknown function '" + name + "' in: " + text);
            }
            pos++;
            List<decimal> args = new List<decimal>();
            SkipSpaces();
            if (pos < text.Length && text[pos] == ')')
            {
                pos++;
            }
            else
            {
                args.Add(ParseSum());
                SkipSpaces();
                while (pos < text.Length && text[pos] == ',')
                {
                    pos++;
                    args.Add(ParseSum());
                    SkipSpaces();
                }
                Expect(')');
            }
            try
            {
                return function(args.ToArray());
            }
            catch (IndexOutOfRangeException)
            {
                throw new ArgumentException("Too few arguments for '" + name + "' in: " + text);
            }
        }

        private bool TakeOperator(string allowed, out char op)
        {
            SkipSpaces();
            op = pos < text.Length ? text[pos] : '\0';
            if (op == '\0' || allowed.IndexOf(op) < 0)
            {
                return false;
            }
            pos++;
            return true;
        }

        private decimal Apply(char op, decimal a, decimal b)
        {
            Func<decimal, decimal, decimal> operation;
            if (!operators.TryGetValue(op, out operation))
            {
                throw new FormatException("Unknown operator '" + op + "' in: " + text);
            }
            return operation(a, b);
        }

        private void Expect(char c)
        {
            SkipSpaces();
            if (pos >= text.Length || text[pos] != c)
            {
                throw new FormatException("Missing '" + c + "' at " + pos + " in: " + text);
            }
            pos++;
        }

        private void SkipSpaces()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
            {
                pos++;
            }
        }

        private static decimal Power(decimal a, decimal b)
        {
            if (b == decimal.Truncate(b) && Math.Abs(b) <= 64)
            {
                decimal result = 1m;
                for (int i = 0; i < Math.Abs((int)b); i++)
                {
                    result *= a;
                }
                return b < 0 ? 1m / result : result;
            }
            return (decimal)Math.Pow((double)a, (double)b);
        }
    }
}
