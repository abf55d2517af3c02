// Stand-in for the Realm package (not served by any registry here): the list of model types of the default store.
namespace Realms.Schema
{
    public class RealmSchema
    {
        static readonly List<Type> defaultTypes = new List<Type>();

        internal static IReadOnlyList<Type> DefaultTypes => defaultTypes;

        public static void AddDefaultTypes(IEnumerable<Type> types)
        {
            lock (defaultTypes)
            {
                foreach (var type in types)
                {
                    if (!defaultTypes.Contains(type))
                        defaultTypes.Add(type);
                }
            }
        }
    }
}
