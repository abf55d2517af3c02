/*
 * Implements the platform services on Android through the application context. It can hide the
 * soft keyboard, open this app's system details screen, report whether the GPS provider is on, and
 * write a stream to a screenshot file. Each method fetches the context itself, and no state is
 * kept between calls.
 */
using Android.Content;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Provider;
using BrasaNix.Droid;
using BrasaNix.Services;

namespace BrasaNix.Platforms;

public class PlatformService : IPlatformService
{
    public void OnApplicationStart()
    {
    }

    public void HideKeyboard()
    {
        // The keyboard is hidden only when this context is an Activity and the input method
        // service is available; otherwise the call does nothing.
        Context context = global::Android.App.Application.Context;
        // This method will hide the keyboard  
        if (context.GetSystemService(Context.InputMethodService) is global::Android.Views.InputMethods.InputMethodManager inputMethodManager && context is global::Android.App.Activity)
        {
            var activity = context as global::Android.App.Activity;
            // With no focused view the token is null.
            IBinder token = activity.CurrentFocus?.WindowToken;
            inputMethodManager.HideSoftInputFromWindow(token, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            activity.Window.DecorView.ClearFocus();
        }
    }

    public void OpenSettings()
    {
        var context = global::Android.App.Application.Context;

        var package = context.PackageName;
        // A "package" URI built from this app's package name opens its application details screen.
        var intent = new Intent(global::Android.Provider.Settings.ActionApplicationDetailsSettings, global::Android.Net.Uri.FromParts("package", package, null));
        // Starting an activity from a non-Activity context requires the NewTask flag.
        intent.AddFlags(ActivityFlags.NewTask);
        context.StartActivity(intent);
    }

    public bool IsLocationServicesEnabled()
    {
        var locationManager = (LocationManager)global::Android.App.Application.Context.GetSystemService(Context.LocationService);
        // Only the GPS provider is checked, so network-based location alone reports false.
        return locationManager.IsProviderEnabled(LocationManager.GpsProvider);
    }

    public string SavePicture(Stream data)
    {
        var localFolder = Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments)
            , "screenshots"
            , "temp");

        Directory.CreateDirectory(localFolder);
        // The file name is fixed, and FileMode.Create truncates any existing file, so each call
        // overwrites the previous screenshot.
        var filePath = Path.Combine(localFolder, "bu_screenshot.jpg");
        // Requires a seekable stream with a known Length; the buffer is sized from it and filled
        // however many reads the stream takes.
        byte[] bytes = new byte[data.Length];
        using (var fs = new FileStream(filePath, FileMode.Create))
        {
            // The caller's stream is disposed here once it has been read.
            using (data)
            {
                data.ReadExactly(bytes, 0, (int)data.Length);
            }
            fs.Write(bytes, 0, bytes.Length);
        }

        return filePath;
    }
}
