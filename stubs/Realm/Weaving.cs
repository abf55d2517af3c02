// Stand-in for the Realm package (not served by any registry here): the helper contract of woven models.
namespace Realms.Weaving
{
    public interface IRealmObjectHelper
    {
        IRealmObjectBase CreateInstance();

        ManagedAccessor CreateAccessor();

        void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults);

        bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value);
    }
}
