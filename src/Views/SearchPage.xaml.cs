using BrasaNix.ViewModels;

namespace BrasaNix.Views;

public partial class SearchPage : BaseContentPage
{
    public SearchPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each change of the search text goes to the view model, which searches from 3 letters and
    /// restores the idle lists when the field is cleared.
    /// </summary>
    private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
    {
        (BindingContext as SearchPageModel)?.OnSearchCommand.Execute(e.NewTextValue ?? "");
    }
}
