/*
 * Code-behind for the onboarding page; its constructor only loads the layout declared in the
 * page's matching XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.ViewModels;
using Page = Microsoft.Maui.Controls.Page;

namespace BrasaNix.Views;

public partial class OnboardingPage
{
    public OnboardingPage()
	{
		// Builds the XAML-declared controls, so any constructor code that uses named elements must
		// come after this call.
		InitializeComponent();
    }
}
