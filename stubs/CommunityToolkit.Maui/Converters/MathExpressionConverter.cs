// Stand-in for the CommunityToolkit.Maui package (not served by any registry here): evaluates the
// converter parameter as an arithmetic expression of the bound value, named x0 (or x): numbers,
// + - * /, unary minus and parentheses.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public class MathExpressionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is null || parameter is not string expression)
            return null;

        var x0 = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return new Parser(expression, x0).Parse();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    // expression := term (('+' | '-') term)*
    // term       := factor (('*' | '/') factor)*
    // factor     := '-' factor | '(' expression ')' | number | x0 | x
    class Parser
    {
        readonly string text;
        readonly double x0;
        int pos;

        public Parser(string text, double x0)
        {
            this.text = text;
            this.x0 = x0;
        }

        public double Parse()
        {
            var result = Expression();
            SkipSpaces();
            if (pos < text.Length)
                throw new FormatException($"Unexpected '{text[pos]}' in \"{text}\"");
            return result;
        }

        double Expression()
        {
            var result = Term();
            while (Accept('+') || Accept('-'))
            {
                var op = text[pos - 1];
                var right = Term();
                result = op == '+' ? result + right : result - right;
            }
            return result;
        }

        double Term()
        {
            var result = Factor();
            while (Accept('*') || Accept('/'))
            {
                var op = text[pos - 1];
                var right = Factor();
                result = op == '*' ? result * right : result / right;
            }
            return result;
        }

        double Factor()
        {
            if (Accept('-'))
                return -Factor();

            if (Accept('('))
            {
                var inner = Expression();
                if (!Accept(')'))
                    throw new FormatException($"Missing ')' in \"{text}\"");
                return inner;
            }

            SkipSpaces();
            var start = pos;
            if (pos < text.Length && char.IsLetter(text[pos]))
            {
                while (pos < text.Length && char.IsLetterOrDigit(text[pos]))
                    pos++;
                var name = text[start..pos];
                if (name is "x" or "x0")
                    return x0;
                throw new FormatException($"Unknown name '{name}' in \"{text}\"");
            }

            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                pos++;
            if (start == pos)
                throw new FormatException($"Number expected at {pos} in \"{text}\"");
            return double.Parse(text[start..pos], CultureInfo.InvariantCulture);
        }

        bool Accept(char c)
        {
            SkipSpaces();
            if (pos < text.Length && text[pos] == c)
            {
                pos++;
                return true;
            }
            return false;
        }

        void SkipSpaces()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
        }
    }
}
