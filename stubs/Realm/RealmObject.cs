// Stand-in for the Realm package (not served by any registry here): the model base class and the value types
// the woven models use.
using System.ComponentModel;
using System.Reflection;

namespace Realms
{
    public interface IRealmObjectBase : INotifyPropertyChanged
    {
        bool IsManaged { get; }
    }

    /// <summary>Holds the stored values of a managed object, by property name.</summary>
    public class ManagedAccessor
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    }

    /// <summary>A stored value; the woven helpers hand out primary keys as one.</summary>
    public readonly struct RealmValue
    {
        internal object Value { get; }

        RealmValue(object value)
        {
            Value = value;
        }

        public static RealmValue Null => default;

        public static implicit operator RealmValue(string value) => new RealmValue(value);
        public static implicit operator RealmValue(long value) => new RealmValue(value);
        public static implicit operator RealmValue(double value) => new RealmValue(value);
        public static implicit operator RealmValue(bool value) => new RealmValue(value);
        public static implicit operator RealmValue(DateTimeOffset value) => new RealmValue(value);
    }

    public class RealmObject : IRealmObjectBase
    {
        internal ManagedAccessor Accessor;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsManaged => Accessor != null;

        public RealmObject()
        {
            // The woven originals get their lists from the weaver; here every getter-only IList<T>
            // auto-property starts as an empty List<T>, so JSON readers and the store can fill it.
            foreach (var property in StoredProperties(GetType()))
            {
                if (property.CanWrite)
                    continue;
                var field = property.DeclaringType.GetField($"<{property.Name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null && field.GetValue(this) == null)
                    field.SetValue(this, Activator.CreateInstance(typeof(List<>).MakeGenericType(property.PropertyType.GetGenericArguments())));
            }
        }

        protected object GetValue(string propertyName)
        {
            return Accessor.Values[propertyName];
        }

        protected void SetValue(string propertyName, object value)
        {
            Accessor.Values[propertyName] = value;
            RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The persisted properties of a model: public ones with a setter, and getter-only IList&lt;T&gt; ones.
        /// </summary>
        internal static IEnumerable<PropertyInfo> StoredProperties(Type type)
        {
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.DeclaringType == typeof(RealmObject) || property.GetIndexParameters().Length > 0 || property.GetMethod == null)
                    continue;
                if (property.SetMethod != null && property.SetMethod.IsPublic)
                    yield return property;
                else if (property.SetMethod == null && property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(IList<>)
                    && property.DeclaringType.GetField($"<{property.Name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                    yield return property;
            }
        }
    }
}
