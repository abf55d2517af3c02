/*
 * Favorites page code-behind that hides the shell navigation bar and shows the sort-order picker
 * only between a button click, which also focuses it, and the picker's next change.
 */
namespace BrasaNix.Views;

public partial class FavoritesPage : BaseContentPage
{
    public FavoritesPage()
    {
        // Assigned before InitializeComponent, which hands it to the list.
        FavoriteItemTemplate = new DataTemplate(CreateFavoriteItemView);
        InitializeComponent();

        Shell.SetNavBarIsVisible(this, false);
        sortOrderPicker.IsVisible = false;
    }

    private void OnButtonClicked(object sender, EventArgs e)
    {
        sortOrderPicker.IsVisible = true;
        sortOrderPicker.Focus();
    }

    private void OnPickerChange(object sender, EventArgs e)
    {
        // Any change event hides it again, so the picker stays visible only while a choice is
        // pending.
        sortOrderPicker.IsVisible = false;
    }
}
