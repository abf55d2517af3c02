/*
 * Code-behind for a XAML page built on BaseContentPage, with its markup compiled at build time.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.DependencyInjection;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NoticePage : BaseContentPage
{
    public NoticePage()
    { 
        // Builds the controls declared in XAML, so named elements exist only after this call.
        InitializeComponent();
    }
}
