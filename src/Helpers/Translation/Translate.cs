/*
 * A XAML markup extension that looks up the Text key in the compiled AppResources resource set and
 * returns the localized string. It uses the current UI culture captured at construction on Android
 * and iOS.
 */
using BrasaNix.Resources.Translations;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace BrasaNix.Helpers.Translation;

[ContentProperty(nameof(Text))]
public class Translate : IMarkupExtension
{
    private readonly CultureInfo culture;
    const string ResourceId = "BrasaNix.Resources.Translations.AppResources";

    public Translate()
    {
        // On other platforms culture stays null, and the resource lookup then falls back to the current
        // UI culture.
        if (DeviceInfo.Current.Platform == DevicePlatform.Android || DeviceInfo.Current.Platform == DevicePlatform.iOS)
        {
            culture = CultureInfo.CurrentUICulture;
        }
    }

    public string Text { get; set; }

    /// <summary>
    /// Returns "ERROR" when no key is set. A key missing from the resources makes ResourceManager
    /// return null.
    /// </summary>
    public object ProvideValue(IServiceProvider serviceProvider)
    {
        if (Text == null)
        {
            return "ERROR";
        }

        Assembly assembly = Assembly.GetExecutingAssembly();
        // A new ResourceManager is created on every lookup, reading resources embedded in this
        // assembly.
        var resmgr = new ResourceManager(ResourceId, assembly);

        return resmgr.GetString(Text, culture);
    }
}
