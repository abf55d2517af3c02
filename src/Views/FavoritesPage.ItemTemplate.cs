/*
 * Builds, in code, the view for one favourite in the favourites list: a card with the name, town
 * and county, edit, push and star actions, the current risk forecast and a link to the overview,
 * followed by a remove button below the card. Every data binding without a source reads from the
 * favourite item that becomes the template's binding context. Each command binding instead uses
 * the page as its source, walks BindingContext to reach the page's commands, and passes the item
 * itself as the parameter. Styles, colours and converters come from GetResource, which tries the
 * page's resources before the application's.
 */
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using BrasaNix.Controls;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

public partial class FavoritesPage : BaseContentPage
{
	#region -- Public properties --

	/// <summary>
	/// Template used for each favourite; CreateFavoriteItemView has the parameterless,
	/// object-returning shape that a DataTemplate factory takes.
	/// </summary>
	public DataTemplate FavoriteItemTemplate { get; }

	#endregion

	#region -- Private helpers --

	/// <summary>
	/// Builds a new view tree on each call, so no control is shared between items.
	/// </summary>
	private object CreateFavoriteItemView()
	{
		var root = new VerticalStackLayout
		{
			Padding = new Thickness(24, 0, 24, 30),
			Spacing = 20
		};

		var card = new Border
		{
			Padding = new Thickness(25),
			Style = GetResource<Style>("BorderDarkStyle")
		};

		var cardContent = new VerticalStackLayout();

		// Header with name, town and county, plus edit and star actions
		var header = new Grid
		{
			ColumnSpacing = 1
		};
		// Column 0 takes whatever width the three auto columns leave, so the edit, push and star
		// controls keep their size and the title column gives way.
		header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
		header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
		header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
		header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

		var titleStack = new StackLayout
		{
			Spacing = 5
		};
		Grid.SetColumn(titleStack, 0);
		titleStack.SetBinding(SemanticProperties.HintProperty, new Binding("AutomationHelpText"));

		var nameLabel = new Label
		{
			Style = GetResource<Style>("Gray_Poppins_16")
		};
		// The name label and the town trigger below both read the same NullVisibilityConverter
		// result for UserDefinedName, so the two stay in step.
		nameLabel.SetBinding(SemanticProperties.DescriptionProperty, new Binding("UserDefinedName", converter: GetResource<IValueConverter>("AutomationPropertyNameConverter")));
		nameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("UserDefinedName", converter: GetResource<IValueConverter>("NullVisibilityConverter")));
		nameLabel.SetBinding(Label.TextProperty, new Binding("UserDefinedName"));
		titleStack.Children.Add(nameLabel);

		var locationStack = new StackLayout
		{
			Orientation = StackOrientation.Vertical,
			Spacing = 0
		};

		var townLabel = new Label
		{
			Style = GetResource<Style>("Gray_Poppins_13")
		};
		// Marks the town as a second-level heading for screen readers.
		SemanticProperties.SetHeadingLevel(townLabel, SemanticHeadingLevel.Level2);
		townLabel.SetBinding(SemanticProperties.DescriptionProperty, new Binding("TitlePostalTown", converter: GetResource<IValueConverter>("AutomationPropertyNameConverter")));
		townLabel.SetBinding(Label.TextProperty, new Binding("TitlePostalTown"));

		// When the name's visibility result matches "False", meaning the name label is hidden, the
		// town switches to the larger Gray_Poppins_16 style the name uses and stands in as the
		// title; it returns to its own style once a name is set.
		var noNameTrigger = new DataTrigger(typeof(Label))
		{
			Binding = new Binding("UserDefinedName", converter: GetResource<IValueConverter>("NullVisibilityConverter")),
			Value = "False"
		};
		noNameTrigger.Setters.Add(new Setter
		{
			Property = VisualElement.StyleProperty,
			Value = GetResource<Style>("Gray_Poppins_16")
		});
		townLabel.Triggers.Add(noNameTrigger);
		locationStack.Children.Add(townLabel);

		var countyLabel = new Label
		{
			Style = GetResource<Style>("Gray_Poppins_12")
		};
		countyLabel.SetBinding(SemanticProperties.DescriptionProperty, new Binding("County", converter: GetResource<IValueConverter>("AutomationPropertyNameConverter")));
		countyLabel.SetBinding(Label.TextProperty, new Binding("County"));
		locationStack.Children.Add(countyLabel);

		titleStack.Children.Add(locationStack);
		header.Children.Add(titleStack);

		var editLabel = new Label
		{
			Padding = new Thickness(10, 5, 5, 10),
			FontFamily = "FontAwesomeSolid",
			FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
			TextColor = GetResource<Color>("BlackColor"),
			Text = "\uF304",
			VerticalOptions = LayoutOptions.Start,
			VerticalTextAlignment = TextAlignment.Start
		};
		Grid.SetColumn(editLabel, 1);
		SemanticProperties.SetHint(editLabel, AppResources.button);
		SemanticProperties.SetDescription(editLabel, AppResources.favorite_edit_name);

		var editTap = new TapGestureRecognizer();
		// Inside the template the binding context is the favourite, so the command is looked up on
		// the page (source: this) through its BindingContext, and the "." binding hands the
		// favourite itself to the command.
		editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnEditFavoriteNameTappedCommand", source: this));
		editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
		editLabel.GestureRecognizers.Add(editTap);
		header.Children.Add(editLabel);

		// Push on/off for this favourite: the outlined bell while off, the filled one while on.
		var pushStack = new StackLayout();
		Grid.SetColumn(pushStack, 2);

		// Makes one of the two bell buttons; they differ only in font family and in the converter
		// that maps IsPushActive to visibility.
		Button PushButton(string fontFamily, IValueConverter visibility)
		{
			var button = new Button
			{
				Padding = new Thickness(10, 5, 5, 10),
				Background = Brush.Transparent,
				ImageSource = new FontImageSource
				{
					Color = GetResource<Color>("BlackColor"),
					FontFamily = fontFamily,
					Size = Device.GetNamedSize(NamedSize.Medium, typeof(FontImageSource)),
					Glyph = "\uF0F3"
				}
			};
			button.SetBinding(Button.CommandProperty, new Binding("BindingContext.OnPushFavoriteTappedCommand", source: this));
			button.SetBinding(Button.CommandParameterProperty, new Binding("."));
			button.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPushActive", converter: visibility));
			SemanticProperties.SetDescription(button, AppResources.favorite_push);
			return button;
		}

		// The regular-font button shows while IsPushActive is false (inverted) and the solid one
		// while it is true (no converter), so for a boolean flag exactly one is visible. Both call
		// the same command, so what a tap does is decided there.
		pushStack.Children.Add(PushButton("FontAwesomeRegular", new InvertedBoolConverter()));
		pushStack.Children.Add(PushButton("FontAwesomeSolid", null));

		header.Children.Add(pushStack);

		var starStack = new StackLayout();
		Grid.SetColumn(starStack, 3);

		// Same two-button pattern as the bells, keyed on IsStar: this outlined one shows while
		// IsStar is false, and the pair carry different screen-reader descriptions.
		var unstarButton = new Button
		{
			Padding = new Thickness(10, 5, 5, 10),
			Background = Brush.Transparent,
			ImageSource = new FontImageSource
			{
				Color = GetResource<Color>("Orange"),
				FontFamily = "FontAwesomeRegular",
				Size = Device.GetNamedSize(NamedSize.Medium, typeof(FontImageSource)),
				Glyph = "\uF005"
			}
		};
		unstarButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OnStarFavoriteTappedCommand", source: this));
		unstarButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
		unstarButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStar", converter: new InvertedBoolConverter()));
		SemanticProperties.SetDescription(unstarButton, AppResources.favorite_deactivate);
		starStack.Children.Add(unstarButton);

		var starButton = new Button
		{
			Padding = new Thickness(10, 5, 5, 10),
			Background = Brush.Transparent,
			ImageSource = new FontImageSource
			{
				Color = GetResource<Color>("Orange"),
				FontFamily = "FontAwesomeSolid",
				Size = Device.GetNamedSize(NamedSize.Medium, typeof(FontImageSource)),
				Glyph = "\uF005"
			}
		};
		starButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OnStarFavoriteTappedCommand", source: this));
		starButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
		starButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStar"));
		SemanticProperties.SetDescription(starButton, AppResources.favorite_activated);
		starStack.Children.Add(starButton);

		header.Children.Add(starStack);
		cardContent.Children.Add(header);

		// Current risk forecast
		var forecastView = new PeriodForecastView
		{
			Padding = new Thickness(0, 20, 0, 10)
		};
		// The forecast view is hidden through NullVisibilityConverter on CurrentRisk and receives
		// the whole risk object through RiskForecastProperty.
		forecastView.SetBinding(SemanticProperties.HintProperty, new Binding("CurrentRisk.AutomationHelpText"));
		SemanticProperties.SetDescription(forecastView, AppResources.overview_title);
		forecastView.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentRisk", converter: GetResource<IValueConverter>("NullVisibilityConverter")));
		forecastView.SetBinding(PeriodForecastView.RiskForecastProperty, new Binding("CurrentRisk"));
		cardContent.Children.Add(forecastView);

		var noRiskLabel = new Label
		{
			Style = GetResource<Style>("Gray_OpenSans_13"),
			Text = AppResources.could_not_fetch_risk
		};
		// Visibility comes from BoolConverter applied to the same CurrentRisk that drives the
		// forecast view's visibility; which of the two shows depends on those two converters.
		noRiskLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentRisk", converter: GetResource<IValueConverter>("BoolConverter")));
		cardContent.Children.Add(noRiskLabel);

		var divider = new BoxView
		{
			HeightRequest = 2,
			Color = GetResource<Color>("DividerColor")
		};
		cardContent.Children.Add(divider);

		var linkContainer = new ContentView();
		SemanticProperties.SetHint(linkContainer, AppResources.button);
		SemanticProperties.SetDescription(linkContainer, "");

		var overviewLink = new LinkView();
		// Title and icon don't depend on the item, so they are set once with SetValue rather than
		// bound.
		overviewLink.SetValue(LinkView.TitleProperty, AppResources.show_in_overview);
		overviewLink.SetBinding(LinkView.CommandProperty, new Binding("BindingContext.OnFavoriteTappedCommand", source: this));
		overviewLink.SetBinding(LinkView.CommandParameterProperty, new Binding("."));
		overviewLink.SetValue(LinkView.IconNameProperty, Constants.Icons.RightArrow);
		linkContainer.Content = overviewLink;
		cardContent.Children.Add(linkContainer);

		card.Content = cardContent;
		root.Children.Add(card);

		// Remove favorite
		var removeButton = new Button
		{
			HorizontalOptions = LayoutOptions.Center,
			CornerRadius = 25,
			HeightRequest = 50,
			WidthRequest = 200,
			FontFamily = GetResource<string>("Poppins-Bold"),
			Text = AppResources.favorites_remove,
			TextColor = GetResource<Color>("TextWhite"),
			BackgroundColor = GetResource<Color>("RedColor"),
			ImageSource = new FontImageSource
			{
				Size = 20,
				FontFamily = "FontAwesomeRegular",
				Glyph = "\uF2ED"
			}
		};
		// Bound like the header actions: the page's command receives the favourite as its
		// parameter.
		removeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OnRemoveButtonTappedCommand", source: this));
		removeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
		root.Children.Add(removeButton);

		return root;
	}

	/// <summary>
	/// Looks in the page's own Resources first, then in the application's. A key that is missing,
	/// or whose value is not a T, falls through to the next dictionary. For example, a colour
	/// defined only at application level fails the page lookup and is returned by the second.
	/// </summary>
	private T GetResource<T>(string key)
	{
		if (Resources.TryGetValue(key, out var value) && value is T pageValue)
			return pageValue;

		if (Application.Current?.Resources.TryGetValue(key, out value) == true && value is T appValue)
			return appValue;

		// Reached when neither dictionary holds a T under the key. For reference types such as
		// Style, Color or string this is null, so the control keeps its default style, colour or
		// font.
		return default;
	}

	#endregion
}
