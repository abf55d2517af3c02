// Stand-in for the Android API (Mono.Android, only on a device): a window token.
namespace Android.OS;

public interface IBinder
{
}
