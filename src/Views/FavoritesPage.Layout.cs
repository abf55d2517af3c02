using BrasaNix.Controls;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;
using Mopups.Interfaces;
using Mopups.Services;
using AppEventToCommandBehavior = BrasaNix.Behaviors.EventToCommandBehavior;
using iOSSpecific = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace BrasaNix.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FavoritesPage : BaseContentPage
{
    private FavoritesPage ThisPage;
    private Picker sortOrderPicker;
    private Button sortOrderPickerButton;

    private void InitializeComponent()
    {
        ThisPage = this;

        SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
        SetValue(iOSSpecific.Page.UseSafeAreaProperty, true);
        BackgroundColor = FindResource<Color>("PrimaryBackgroundColor");

        var appearingBehavior = new AppEventToCommandBehavior();
        appearingBehavior.SetBinding(AppEventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
        appearingBehavior.SetValue(AppEventToCommandBehavior.EventNameProperty, "Appearing");
        Behaviors.Add(appearingBehavior);

        var disappearingBehavior = new AppEventToCommandBehavior();
        disappearingBehavior.SetBinding(AppEventToCommandBehavior.CommandProperty, new Binding("PageDisappearingCommand"));
        disappearingBehavior.SetValue(AppEventToCommandBehavior.EventNameProperty, "Disappearing");
        Behaviors.Add(disappearingBehavior);

        var rootGrid = new Grid
        {
            Padding = new Thickness(0, 40, 0, 20)
        };

        var favoritesView = new CollectionView
        {
            EmptyView = AppResources.favorites_no_favorites_added,
            IsGrouped = false,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never
        };
        favoritesView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));

        var headerLayout = new VerticalStackLayout
        {
            Padding = new Thickness(24, 0)
        };

        var titleLabel = new Label();
        SemanticProperties.SetHeadingLevel(titleLabel, SemanticHeadingLevel.Level1);
        SemanticProperties.SetDescription(titleLabel, "");
        titleLabel.Style = FindResource<Style>("Gray_Poppins_28");
        titleLabel.Text = AppResources.favorites_header_title;
        headerLayout.Children.Add(titleLabel);

        var textLabel = new Label();
        SemanticProperties.SetDescription(textLabel, "");
        textLabel.Style = FindResource<Style>("Gray_OpenSans_17");
        textLabel.Text = AppResources.favorites_header_text;
        headerLayout.Children.Add(textLabel);

        var settingsLink = new LinkView();
        settingsLink.SetValue(LinkView.TitleProperty, AppResources.favorites_header_link);
        settingsLink.SetBinding(LinkView.CommandProperty, new Binding("BindingContext.OpenSettingsLinkCommand", source: this));
        settingsLink.ForegroundColor = FindResource<Color>("BlackColorString");
        settingsLink.SetValue(LinkView.IconNameProperty, Constants.Icons.RightArrow);
        headerLayout.Children.Add(settingsLink);

        var sortGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)),
            Margin = new Thickness(1, 20, 1, 0)
        };

        var sortLabel = new Label();
        Grid.SetColumn(sortLabel, 0);
        SemanticProperties.SetDescription(sortLabel, "");
        sortLabel.Style = FindResource<Style>("Gray_OpenSans_12");
        sortLabel.Text = AppResources.sort_title;
        sortLabel.VerticalOptions = LayoutOptions.Center;
        sortLabel.LineBreakMode = LineBreakMode.CharacterWrap;
        sortGrid.Children.Add(sortLabel);

        var picker = new Picker();
        sortOrderPicker = picker;
        picker.SetValue(iOSSpecific.Picker.UpdateModeProperty, iOSSpecific.UpdateMode.WhenFinished);
        Grid.SetColumn(picker, 1);
        picker.BackgroundColor = Colors.Transparent;
        picker.FontFamily = "OpenSans-SemiBold";
        picker.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Picker));
        picker.Opacity = 0;
        picker.MinimumHeightRequest = 50;
        picker.WidthRequest = 1;
        picker.HorizontalTextAlignment = TextAlignment.End;
        picker.ItemDisplayBinding = new Binding("Title");
        picker.SetBinding(Picker.ItemsSourceProperty, new Binding("SortOrders"));
        picker.TextColor = FindResource<Color>("TextGray");
        picker.TitleColor = FindResource<Color>("TextGray");
        picker.SelectedIndexChanged += OnPickerChange;

        var sortOrderChangedBehavior = new AppEventToCommandBehavior();
        sortOrderChangedBehavior.SetBinding(AppEventToCommandBehavior.CommandProperty, new Binding("OnSortOrderChangedCommand"));
        sortOrderChangedBehavior.SetBinding(AppEventToCommandBehavior.CommandParameterProperty, new Binding("SelectedItem", source: picker));
        sortOrderChangedBehavior.SetValue(AppEventToCommandBehavior.EventNameProperty, "SelectedIndexChanged");
        picker.Behaviors.Add(sortOrderChangedBehavior);
        sortGrid.Children.Add(picker);

        var pickerButton = new Button();
        sortOrderPickerButton = pickerButton;
        pickerButton.SetValue(iOSSpecific.Picker.UpdateModeProperty, iOSSpecific.UpdateMode.WhenFinished);
        Grid.SetColumn(pickerButton, 1);
        pickerButton.SetBinding(Button.TextProperty, new Binding("SelectedSortOrder.Title"));
        pickerButton.BackgroundColor = Colors.Transparent;
        pickerButton.TextColor = FindResource<Color>("TextGray");
        pickerButton.FontFamily = "OpenSans-SemiBold";
        pickerButton.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Button));
        pickerButton.SetValue(Button.ContentLayoutProperty, new Button.ButtonContentTypeConverter().ConvertFromInvariantString("right"));
        pickerButton.MinimumHeightRequest = 50;
        pickerButton.Clicked += OnButtonClicked;
        pickerButton.LineBreakMode = LineBreakMode.CharacterWrap;
        pickerButton.HorizontalOptions = LayoutOptions.End;

        var chevronIcon = new FontImageSource
        {
            FontFamily = "FontAwesomeSolid",
            Size = Device.GetNamedSize(NamedSize.Caption, typeof(FontImageSource)),
            Glyph = "\uF078"
        };
        chevronIcon.Color = FindResource<Color>("BlackColor");
        pickerButton.ImageSource = chevronIcon;
        sortGrid.Children.Add(pickerButton);

        headerLayout.Children.Add(sortGrid);
        favoritesView.Header = headerLayout;

        favoritesView.ItemTemplate = FavoriteItemTemplate;
        rootGrid.Children.Add(favoritesView);

        Content = rootGrid;
    }

    /// <summary>
    /// The page's own resources are searched first, then the application's. A missing key throws,
    /// and so does a value of another type when it is cast.
    /// </summary>
    private T FindResource<T>(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return (T)value;
        }

        return (T)Application.Current!.Resources[key];
    }
}
