/*
 * Settings page deriving from BaseContentPage; its constructor only builds the XAML-declared
 * layout.
 */
using BrasaNix.Controls;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

/// <summary>
/// Settings page.
/// </summary>
public partial class SettingsPage : BaseContentPage
{
	public SettingsPage()
	{
		// Must run before any XAML-named control is used.
		InitializeComponent();
	}
}
