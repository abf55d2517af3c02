using System.Globalization;
using System.Resources;
using BrasaNix.Messages;
using BrasaNix.Navigation;
using BrasaNix.Resources.Translations;
using CommunityToolkit.Mvvm.Messaging;

namespace BrasaNix.Controls;

public partial class LanguageSelectorView : ContentView
{
	/// <summary>
	/// Suppresses the checked-changed handler while the constructor applies the stored language,
	/// since setting IsChecked raises that event.
	/// </summary>
	private bool _isApplyingStoredLanguage;

    public LanguageSelectorView ()
	{
		InitializeComponent();

		_isApplyingStoredLanguage = true;

        // A missing value reads as "none", which falls through to English.
        string current = Preferences.Get(Constants.Preferences.AppLanguage, "none");
		SetLanguageAndCultureSettings(current);

		_isApplyingStoredLanguage = false;
    }

	private void SetLanguageAndCultureSettings(string current)
    {
		// Any value starting with "s", in any case, such as "Swedish", selects Swedish; all others
		// select English.
		var isSweLang = current.ToLower().StartsWith("s");
        var urlLanguage = isSweLang ? "sv/" : "en/";
        var lang = isSweLang ? "Swedish" : "English";

        Preferences.Set(Constants.Preferences.AppLanguage, lang);
        Preferences.Set(Constants.Preferences.UrlLanguage, urlLanguage);
        
		sweLang.IsChecked = isSweLang;
        engLang.IsChecked = !isSweLang;
        Selected = isSweLang
            ? AppResources.swedish_language_value
            : AppResources.english_language_value;

        // Setting both cultures makes later AppResources lookups use the chosen language.
        var culture = new CultureInfo(isSweLang ? "sv-SE" : "en-US");
        Thread.CurrentThread.CurrentUICulture = culture;
        AppResources.Culture = culture;
    }

	private void OnLangRadioButtonCheckedChanged(object sender, CheckedChangedEventArgs e)
	{
        var button = sender as RadioButton;
		// Unchecking the previous button raises this event too; only the newly checked one
		// proceeds.
		if (!button.IsChecked || _isApplyingStoredLanguage)
			return;

        SetLanguageAndCultureSettings(button.Value.ToString());
        Navigation.PopAsync();
        // A new AppShell rebuilds the pages so their text is read under the new culture.
        Application.Current.MainPage = new AppShell();
        // The sent name is the normalised "Swedish" or "English".
        WeakReferenceMessenger.Default.Send(new ChangedLanguageMessage(Preferences.Get(Constants.Preferences.AppLanguage, "Swedish")));
    }

    public static readonly BindableProperty SelectedProperty =
		BindableProperty.Create(nameof(Selected), typeof(string), typeof(LanguageSelectorView), null, BindingMode.OneWay);

	public string Selected
	{
		get => (string)GetValue(SelectedProperty);
		set => SetValue(SelectedProperty, value);
	}
}
