/*
 * Loads the page's XAML layout, then hides the Shell navigation bar for this page only.
 */
using BrasaNix.Controls;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views
{
    public partial class MoreTabPage : BaseContentPage
    {
        public MoreTabPage()
        {
            InitializeComponent();

            Shell.SetNavBarIsVisible(this, false);
        }
    }
}
