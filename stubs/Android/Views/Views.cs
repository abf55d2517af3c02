// Stand-in for the Android API (Mono.Android, only on a device): views, windows and the soft keyboard.
// The console phone has no keyboard, so hiding it only reports whether there was a window to hide it from.
using Android.OS;

namespace Android.Views
{
    public class View
    {
        public IBinder WindowToken { get; set; }

        public bool HasFocus { get; private set; }

        public void ClearFocus() => HasFocus = false;
    }

    public class Window
    {
        public View DecorView { get; } = new();
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public class InputMethodManager
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken is not null;
    }
}
