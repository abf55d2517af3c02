// Phone stand-in: the app's own part of the start (its settings, store file, MauiProgram and App) and the
// commands that reach the app's packages: map taps, push messages and tokens, UserDialogs action sheets, popups.
using System.Globalization;
using System.Reflection;
using BrasaNix;
using BrasaNix.Droid.Services;
using Controls.UserDialogs.Maui;
using Firebase.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Mopups.Pages;
using Mopups.Services;

namespace Phone;

public sealed partial class PhoneHost
{
    static readonly string[] ApiHosts = ["brandriskapp.selrozo.se", "brandriskapp.test.selrozo.se", "maps.googleapis.com"];

    static partial void BeforeApp(PhoneSettings settings)
    {
        // The app's web API and Google addresses point at the local replacement (PHONE_API).
        if (!string.IsNullOrEmpty(settings.Api))
        {
            var api = settings.Api.TrimEnd('/');
            foreach (var field in typeof(Constants.API).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.IsLiteral || field.FieldType != typeof(string)) continue;
                if (Uri.TryCreate((string)field.GetValue(null), UriKind.Absolute, out var uri) && ApiHosts.Contains(uri.Host))
                    field.SetValue(null, api + uri.PathAndQuery);
            }
        }
        Realms.RealmConfiguration.DefaultConfiguration = new Realms.RealmConfiguration(Path.Combine(settings.DataDir, "default.realm"));
    }

    private static partial MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

    private static partial Application CreateApp() => new App();

    // Mopups shows its popups as modal pages of the window, so they are in the modal stack already.
    private partial IReadOnlyList<Page> Popups() => MopupService.Instance.PopupStack.Where(p => !Window.Page.Navigation.ModalStack.Contains(p)).ToList();

    private static partial bool IsPopup(Page page) => page is PopupPage;

    private static partial Task PopPopup() => MopupService.Instance.PopAsync();

    /// <summary>Picks the option showing the text in the open UserDialogs action sheet.</summary>
    private partial string Answer(string text)
    {
        var sheet = UserDialogs.Instance.OpenActionSheet;
        if (sheet == null) return null;
        var options = sheet.Options.Append(sheet.Cancel).Where(o => o != null).Select(o => o.Text).ToList();
        var chosen = Screen.Find(options, o => [o], text);
        return chosen != null && UserDialogs.Instance.Pick(chosen) ? "" : $"[answer] '{text}' is none of: {string.Join(" | ", options)}";
    }

    private static partial string OpenAppQuestion()
    {
        var sheet = UserDialogs.Instance.OpenActionSheet;
        if (sheet == null) return null;
        return $"[actionsheet] {sheet.Title}: {string.Join(" | ", sheet.Options.Append(sheet.Cancel).Where(o => o != null).Select(o => o.Text))}";
    }

    private partial string AppCommand(string verb, string rest)
    {
        switch (verb)
        {
            case "mapclick":
                var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var map = Screen.Walk(Pages().Last()).Select(s => s.Element).OfType<Maui.GoogleMaps.Map>().FirstOrDefault();
                if (map == null) return "[mapclick] no map on this page";
                // `mapclick LABEL`: a tap on the info window of the pin showing LABEL.
                if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    var pin = Screen.Find(map.Pins, p => [p.Label], rest);
                    if (pin == null) return $"[mapclick] usage: mapclick LAT LNG, or mapclick PIN-LABEL (no pin '{rest}')";
                    map.SendInfoWindowClicked(pin);
                    return "";
                }
                map.SendMapClicked(new Maui.GoogleMaps.Position(
                    double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)));
                return "";
            case "push":
                var bar = rest.IndexOf('|');
                var (title, body) = bar < 0 ? (rest, "") : (rest[..bar].Trim(), rest[(bar + 1)..].Trim());
                new PushNotificationFirebaseMessagingService().OnMessageReceived(new RemoteMessage(title, body));
                return "";
            case "token":
                new PushNotificationFirebaseMessagingService().OnNewToken(rest);
                return "";
        }
        return null;
    }
}
