// Stand-in for the Realm package (not served by any registry here): an object store that keeps the added
// objects in memory, one list per model type in insertion order, and saves them to one JSON file at the
// configuration's path after each write; the file is read back on the first GetInstance for that path.
using System.Collections;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms.Schema;
using Realms.Weaving;

namespace Realms
{
    public class RealmConfiguration
    {
        static RealmConfiguration defaultConfiguration;

        public static RealmConfiguration DefaultConfiguration
        {
            get => defaultConfiguration ??= new RealmConfiguration();
            set => defaultConfiguration = value;
        }

        public string DatabasePath { get; }

        public ulong SchemaVersion { get; set; }

        /// <summary>A relative path (or none: "default.realm") is taken under the personal folder.</summary>
        public RealmConfiguration(string optionalPath = null)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            DatabasePath = Path.GetFullPath(Path.Combine(folder, optionalPath ?? "default.realm"));
        }
    }

    public class Realm
    {
        static readonly Dictionary<string, Realm> instances = new Dictionary<string, Realm>();

        readonly RealmConfiguration config;
        readonly object sync = new object();
        readonly Dictionary<Type, List<RealmObject>> tables = new Dictionary<Type, List<RealmObject>>();
        // Rows read from the file, by type full name, until that type is first used.
        readonly JObject unread = new JObject();
        int writeDepth;

        /// <summary>One store per file path, shared by every caller.</summary>
        public static Realm GetInstance(RealmConfiguration config = null)
        {
            config ??= RealmConfiguration.DefaultConfiguration;
            // One store per path is shared by every thread, unlike Realm, whose instances are
            // confined to the thread that opened them and throw when used from another.
            lock (instances)
            {
                if (!instances.TryGetValue(config.DatabasePath, out var realm))
                {
                    realm = new Realm(config);
                    instances[config.DatabasePath] = realm;
                }
                return realm;
            }
        }

        Realm(RealmConfiguration config)
        {
            this.config = config;
            if (File.Exists(config.DatabasePath))
            {
                // The schema version is only written to the file and never compared when it is
                // read back, unlike Realm, which migrates or throws when the versions differ.
                using var reader = new JsonTextReader(new StreamReader(config.DatabasePath)) { DateParseHandling = DateParseHandling.None };
                var file = JObject.Load(reader);
                if (file["types"] is JObject types)
                    unread = types;
            }
        }

        public void Write(Action action)
        {
            lock (sync)
            {
                // Nested writes are counted and saved once at the outermost end, unlike Realm,
                // which throws when a write transaction begins inside another.
                writeDepth++;
                try
                {
                    action();
                }
                finally
                {
                    // Changes made before an exception in the action stay in memory and are saved,
                    // unlike Realm, which rolls the transaction back.
                    writeDepth--;
                    if (writeDepth == 0)
                        Save();
                }
            }
        }

        /// <summary>
        /// Adds an unmanaged object; an object already in this store is left as it is. With update, an
        /// object whose woven helper reports the same primary key as a stored one takes its place.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : IRealmObjectBase
        {
            ArgumentNullException.ThrowIfNull(obj);
            var item = (RealmObject)(object)obj;
            var type = item.GetType();
            var schema = RealmSchema.DefaultTypes;
            if (schema.Count > 0 && !schema.Contains(type))
                throw new ArgumentException($"The type {type.Name} is not in the schema.");

            lock (sync)
            {
                CheckInWrite();
                var table = Table(type);
                if (table.Contains(item))
                    return obj;
                if (item.IsManaged)
                    throw new InvalidOperationException("The object was removed or belongs to another store.");

                var helper = Helper(type);
                if (helper != null && helper.TryGetPrimaryKeyValue(item, out var key))
                {
                    var index = table.FindIndex(o => helper.TryGetPrimaryKeyValue(o, out var k) && Equals(k.Value, key.Value));
                    if (index >= 0)
                    {
                        if (!update)
                            throw new InvalidOperationException($"A {type.Name} with primary key {key.Value} already exists.");
                        // The stored object and the new one share the values from now on.
                        Manage(item, helper, update, table[index].Accessor);
                        table[index] = item;
                        return obj;
                    }
                }

                Manage(item, helper, update, new ManagedAccessor());
                table.Add(item);
                return obj;
            }
        }

        public void Remove(IRealmObjectBase obj)
        {
            ArgumentNullException.ThrowIfNull(obj);
            lock (sync)
            {
                CheckInWrite();
                if (!Table(obj.GetType()).Remove((RealmObject)obj))
                    throw new InvalidOperationException("The object is not in this store.");
            }
        }

        public void RemoveAll<T>() where T : IRealmObjectBase
        {
            lock (sync)
            {
                CheckInWrite();
                Table(typeof(T)).Clear();
            }
        }

        /// <summary>The stored objects themselves, in insertion order, as of each enumeration.</summary>
        public IQueryable<T> All<T>() where T : IRealmObjectBase
        {
            // Any LINQ operator works here through LINQ to Objects, unlike Realm, whose query
            // provider throws NotSupportedException for expressions it cannot translate.
            return new Results<T>(this).AsQueryable();
        }

        class Results<T> : IEnumerable<T>
        {
            readonly Realm realm;

            public Results(Realm realm)
            {
                this.realm = realm;
            }

            public IEnumerator<T> GetEnumerator()
            {
                lock (realm.sync)
                    return realm.Table(typeof(T)).Cast<T>().ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        void CheckInWrite()
        {
            if (writeDepth == 0)
                throw new InvalidOperationException("Cannot change the store outside of a write transaction.");
        }

        /// <summary>
        /// Takes the object's current values into the accessor and marks it managed; a woven model's
        /// helper then copies its fields in through the managed setters.
        /// </summary>
        static void Manage(RealmObject item, IRealmObjectHelper helper, bool update, ManagedAccessor accessor)
        {
            foreach (var property in RealmObject.StoredProperties(item.GetType()))
                accessor.Values[property.Name] = property.GetValue(item);
            item.Accessor = accessor;
            helper?.CopyToRealm(item, update, false);
        }

        static IRealmObjectHelper Helper(Type type)
        {
            var woven = type.GetCustomAttribute<WovenAttribute>();
            return woven == null ? null : (IRealmObjectHelper)Activator.CreateInstance(woven.HelperType, true);
        }

        List<RealmObject> Table(Type type)
        {
            if (!tables.TryGetValue(type, out var table))
            {
                table = new List<RealmObject>();
                tables[type] = table;
                if (unread[type.FullName] is JArray rows)
                {
                    unread.Remove(type.FullName);
                    var helper = Helper(type);
                    foreach (var row in rows)
                    {
                        var item = (RealmObject)ReadValue(row, type);
                        Manage(item, helper, false, new ManagedAccessor());
                        table.Add(item);
                    }
                }
            }
            return table;
        }

        void Save()
        {
            var types = (JObject)unread.DeepClone();
            foreach (var pair in tables)
                types[pair.Key.FullName] = new JArray(pair.Value.Select(WriteValue).ToArray());
            var file = new JObject { ["schemaVersion"] = config.SchemaVersion, ["types"] = types };
            Directory.CreateDirectory(Path.GetDirectoryName(config.DatabasePath));
            File.WriteAllText(config.DatabasePath, file.ToString(Formatting.None));
        }

        static JToken WriteValue(object value)
        {
            switch (value)
            {
                case null:
                    return JValue.CreateNull();
                case RealmObject item:
                    var row = new JObject();
                    foreach (var property in RealmObject.StoredProperties(item.GetType()))
                        row[property.Name] = WriteValue(property.GetValue(item));
                    return row;
                case string or byte[]:
                    return JToken.FromObject(value);
                case IEnumerable list:
                    return new JArray(list.Cast<object>().Select(WriteValue).ToArray());
                default:
                    return JToken.FromObject(value);
            }
        }

        static object ReadValue(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;

            if (typeof(RealmObject).IsAssignableFrom(type))
            {
                var helper = Helper(type);
                var item = helper != null ? helper.CreateInstance() : Activator.CreateInstance(type);
                foreach (var property in RealmObject.StoredProperties(type))
                {
                    var value = token[property.Name];
                    if (value == null)
                        continue;
                    if (property.CanWrite)
                        property.SetValue(item, ReadValue(value, property.PropertyType));
                    else
                        Fill((IList)property.GetValue(item), value, property.PropertyType.GetGenericArguments()[0]);
                }
                return item;
            }

            if (token is JArray && type.IsGenericType && type.IsAssignableFrom(typeof(List<>).MakeGenericType(type.GetGenericArguments())))
            {
                var elementType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                Fill(list, token, elementType);
                return list;
            }

            return token.ToObject(type);
        }

        static void Fill(IList list, JToken rows, Type elementType)
        {
            foreach (var row in rows)
                list.Add(ReadValue(row, elementType));
        }
    }
}
