// Stand-in for the Realm package (not served by any registry here): the string-query entry point.
// The app passes no query string (only DatabaseService.GetAll(string, ...) reaches Filter, and
// nothing calls that), so queries run through LINQ on All<T>() instead.
namespace Realms
{
    /// <summary>A value for a $n placeholder of a query string.</summary>
    public readonly struct QueryArgument
    {
    }

    public static class CollectionExtensions
    {
        public static IQueryable<T> Filter<T>(this IQueryable<T> query, string predicate, params QueryArgument[] arguments) =>
            throw new NotSupportedException("String queries are not served by this stand-in; the app passes none.");
    }
}
