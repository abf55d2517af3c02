/*
 * A content view whose content comes entirely from its XAML; the code-behind only runs
 * InitializeComponent.
 */
using BrasaNix.Resources.Translations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BrasaNix.Controls
{
    public partial class FavoritePinView : ContentView
    {
        public FavoritePinView()
        {
            InitializeComponent();
        }
    }
}
