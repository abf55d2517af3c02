/*
 * Code-behind for a page that only loads its XAML-defined layout.
 */
using BrasaNix.Controls;

namespace BrasaNix.Views;

public partial class HowItsDonePage : BaseContentPage
{
    public HowItsDonePage()
    {
        // Builds the UI from markup; named controls stay unset until this runs.
        InitializeComponent();
    }
}
