// Stand-in for the Realm package (not served by any registry here): string queries over a store's objects
// ("Prop == $0 AND Prop2 != $1", with OR, NOT, parentheses, ==, =, !=, <, <=, >, >= and literals).
using System.Globalization;
using System.Text.RegularExpressions;

namespace Realms
{
    /// <summary>A value for a $n placeholder of a query string.</summary>
    public readonly struct QueryArgument
    {
        internal object Value { get; }

        QueryArgument(object value)
        {
            Value = value;
        }

        public static implicit operator QueryArgument(string value) => new QueryArgument(value);
        public static implicit operator QueryArgument(bool value) => new QueryArgument(value);
        public static implicit operator QueryArgument(long value) => new QueryArgument(value);
        public static implicit operator QueryArgument(double value) => new QueryArgument(value);
        public static implicit operator QueryArgument(DateTimeOffset value) => new QueryArgument(value);
        public static implicit operator QueryArgument(RealmValue value) => new QueryArgument(value.Value);
    }

    public static class CollectionExtensions
    {
        public static IQueryable<T> Filter<T>(this IQueryable<T> query, string predicate, params QueryArgument[] arguments)
        {
            var test = new FilterParser(predicate, arguments).Parse();
            return query.Where(item => test(item));
        }
    }

    class FilterParser
    {
        static readonly Regex tokenPattern = new Regex(@"\G\s*(\$\d+|'(?:[^'\\]|\\.)*'|""(?:[^""\\]|\\.)*""|==|!=|<=|>=|=|<|>|&&|\|\||\(|\)|-?\d+(?:\.\d+)?|[A-Za-z_][\w]*)");

        readonly List<string> tokens = new List<string>();
        readonly QueryArgument[] arguments;
        int position;

        public FilterParser(string predicate, QueryArgument[] arguments)
        {
            this.arguments = arguments;
            var at = 0;
            while (at < predicate.Length && !string.IsNullOrWhiteSpace(predicate.Substring(at)))
            {
                var match = tokenPattern.Match(predicate, at);
                if (!match.Success)
                    throw new ArgumentException($"Cannot read the query at '{predicate.Substring(at)}'.");
                tokens.Add(match.Groups[1].Value);
                at += match.Length;
            }
        }

        public Func<object, bool> Parse()
        {
            var test = Or();
            if (position < tokens.Count)
                throw new ArgumentException($"Unexpected '{tokens[position]}' in the query.");
            return test;
        }

        Func<object, bool> Or()
        {
            var left = And();
            while (Accept("OR") || Accept("||"))
            {
                var l = left;
                var r = And();
                left = x => l(x) || r(x);
            }
            return left;
        }

        Func<object, bool> And()
        {
            var left = Not();
            while (Accept("AND") || Accept("&&"))
            {
                var l = left;
                var r = Not();
                left = x => l(x) && r(x);
            }
            return left;
        }

        Func<object, bool> Not()
        {
            if (Accept("NOT"))
            {
                var inner = Not();
                return x => !inner(x);
            }
            if (Accept("("))
            {
                var inner = Or();
                if (!Accept(")"))
                    throw new ArgumentException("Missing ')' in the query.");
                return inner;
            }
            var name = Next();
            var op = Next();
            if (op is not ("==" or "=" or "!=" or "<" or "<=" or ">" or ">="))
                throw new ArgumentException($"Unknown operator '{op}' in the query.");
            var value = Value(Next());
            return x =>
            {
                var property = x.GetType().GetProperty(name) ?? throw new ArgumentException($"{x.GetType().Name} has no property {name}.");
                return Compare(property.GetValue(x), op, value);
            };
        }

        bool Accept(string token)
        {
            if (position < tokens.Count && string.Equals(tokens[position], token, StringComparison.OrdinalIgnoreCase))
            {
                position++;
                return true;
            }
            return false;
        }

        string Next()
        {
            if (position >= tokens.Count)
                throw new ArgumentException("The query ends too early.");
            return tokens[position++];
        }

        object Value(string token)
        {
            if (token.StartsWith("$"))
                return arguments[int.Parse(token.Substring(1), CultureInfo.InvariantCulture)].Value;
            if (token.StartsWith("'") || token.StartsWith("\""))
                return Regex.Replace(token.Substring(1, token.Length - 2), @"\\(.)", "$1");
            if (token.Equals("true", StringComparison.OrdinalIgnoreCase))
                return true;
            if (token.Equals("false", StringComparison.OrdinalIgnoreCase))
                return false;
            if (token.Equals("null", StringComparison.OrdinalIgnoreCase) || token.Equals("nil", StringComparison.OrdinalIgnoreCase))
                return null;
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                return number;
            throw new ArgumentException($"Unknown value '{token}' in the query.");
        }

        static bool Compare(object left, string op, object right)
        {
            int order;
            if (IsNumber(left) && IsNumber(right))
                order = Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
            else if (left is string text && right is string other)
                order = string.CompareOrdinal(text, other);
            else if (left is IComparable comparable && right != null && left.GetType() == right.GetType())
                order = comparable.CompareTo(right);
            else if (op is "==" or "=" or "!=")
                return Equals(left, right) == (op != "!=");
            else
                return false;

            return op switch
            {
                "==" or "=" => order == 0,
                "!=" => order != 0,
                "<" => order < 0,
                "<=" => order <= 0,
                ">" => order > 0,
                _ => order >= 0,
            };
        }

        static bool IsNumber(object value) => value is byte or short or int or long or float or double or decimal;
    }
}
