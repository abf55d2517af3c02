/*
 * Builds, in code, a modal page that shows fire prohibition status, location, links and status
 * explanations, all bound to an auto-wired view model.
 */
using BrasaNix.Behaviors;
using BrasaNix.Controls;
using BrasaNix.Helpers;
using Microsoft.Maui.Controls.PlatformConfiguration;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

public partial class FireProhibitionPage : BaseContentPage
{
	public FireProhibitionPage()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		StyleId = "ThisPage";
		SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
		Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
		Shell.SetPresentationMode(this, PresentationMode.ModalAnimated);

		var appearingBehavior = new EventToCommandBehavior();
		appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
		appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Appearing");
		Behaviors.Add(appearingBehavior);

		var disappearingBehavior = new EventToCommandBehavior();
		disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
		disappearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Disappearing");
		Behaviors.Add(disappearingBehavior);

		var grid = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition() },
			RowDefinitions =
			{
				new RowDefinition { Height = new GridLength(60) },
				new RowDefinition { Height = GridLength.Star }
			}
		};

		// Header with the red bar and the close button
		var closeButton = new ImageButton
		{
			Aspect = Aspect.Center,
			BackgroundColor = Colors.Transparent,
			HeightRequest = 50,
			WidthRequest = 50,
			Source = ImageSource.FromFile("close_modal")
		};
		closeButton.SetBinding(ImageButton.CommandProperty, "CloseButtonCommand");
		SemanticProperties.SetDescription(closeButton, AppResources.close);

		var header = new VerticalStackLayout
		{
			Children =
			{
				new BoxView { BackgroundColor = GetResource<Color>("RedColor"), HeightRequest = 12 },
				new HorizontalStackLayout { HorizontalOptions = LayoutOptions.End, Children = { closeButton } }
			}
		};
		grid.Add(header, 0, 0);

		// Error text shown when the status could not be fetched
		var errorLabel = new Label
		{
			Margin = new Thickness(24, 0),
			HorizontalTextAlignment = TextAlignment.Center,
			Style = GetResource<Style>("Gray_OpenSans_13"),
			Text = AppResources.could_not_fetch_risk,
			VerticalOptions = LayoutOptions.Center
		};
		errorLabel.SetBinding(IsVisibleProperty, new Binding("FireProhibition", converter: GetResource<IValueConverter>("BoolConverter")));

		// Location
		var countyLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = GetResource<Style>("Gray_Poppins_13")
		};
		countyLabel.SetBinding(Label.TextProperty, "County");

		var municipalityLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = GetResource<Style>("Gray_Poppins_13")
		};
		municipalityLabel.SetBinding(Label.TextProperty, "Municipality");

		var locationLayout = new StackLayout
		{
			Spacing = -5,
			Children = { countyLabel, municipalityLabel }
		};

		// Status
		var statusImage = new Image
		{
			Margin = new Thickness(40, 20, 40, 0),
			Aspect = Aspect.AspectFit,
			HeightRequest = 100,
			VerticalOptions = LayoutOptions.Center
		};
		statusImage.SetBinding(Image.SourceProperty, new Binding("StatusCode", converter: GetResource<IValueConverter>("FireProhibitionStatusToIconTextConverter")));

		var statusTitleLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = GetResource<Style>("Gray_Poppins_10"),
			Text = AppResources.fire_prohibition_status_title
		};

		var statusLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = GetResource<Style>("Gray_Poppins_16")
		};
		statusLabel.SetBinding(Label.TextProperty, "Status");

		var divider = new BoxView
		{
			Margin = new Thickness(0, -5, 0, 5),
			BackgroundColor = GetResource<Color>("DividerContrastFriendlyColor"),
			HeightRequest = 2,
			HorizontalOptions = LayoutOptions.Fill
		};

		var lastUpdatedTitleLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = GetResource<Style>("Gray_Poppins_10"),
			Text = AppResources.fire_prohibition_last_updated
		};

		var revisionDateLabel = new Label
		{
			Margin = new Thickness(0, 5, 0, 0),
			HorizontalOptions = LayoutOptions.Center,
			Style = GetResource<Style>("Gray_OpenSans_13")
		};
		revisionDateLabel.SetBinding(Label.TextProperty, "RevisionDate");

		var descriptionLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			HorizontalTextAlignment = TextAlignment.Center,
			Style = GetResource<Style>("Gray_Poppins_12"),
			TextColor = GetResource<Color>("RedColor")
		};
		descriptionLabel.SetBinding(IsVisibleProperty, new Binding("Description", converter: GetResource<IValueConverter>("NullVisibilityConverter")));
		descriptionLabel.SetBinding(Label.TextProperty, "Description");

		var updatedLayout = new StackLayout
		{
			Margin = new Thickness(0, 28, 0, 5),
			Children = { divider, lastUpdatedTitleLabel, revisionDateLabel, descriptionLabel }
		};

		var statusLayout = new StackLayout
		{
			Spacing = 0,
			Children = { statusImage, statusTitleLabel, statusLabel, updatedLayout }
		};

		var summaryLayout = new StackLayout
		{
			Children = { locationLayout, statusLayout }
		};
		SemanticProperties.SetDescription(summaryLayout, AppResources.fire_prohibition_view_name);
		summaryLayout.SetBinding(SemanticProperties.HintProperty, "AutomationHelpText");

		// Links
		var mapServiceLink = new LinkView
		{
			ForegroundColor = GetResource<Color>("BlackColorString")
		};
		mapServiceLink.SetValue(LinkView.TitleProperty, AppResources.fire_prohibition_map_service);
		mapServiceLink.SetBinding(LinkView.CommandProperty, new Binding("BindingContext.OpenLinkCommand", source: this));
		mapServiceLink.SetBinding(LinkView.CommandParameterProperty, "CountyAdmin");
		mapServiceLink.SetValue(LinkView.IconNameProperty, Constants.Icons.OpenExternal);

		var municipalityLink = new LinkView
		{
			ForegroundColor = GetResource<Color>("BlackColorString")
		};
		municipalityLink.SetValue(LinkView.TitleProperty, AppResources.fire_progibition_municipality_webpage_label);
		municipalityLink.SetBinding(LinkView.CommandProperty, new Binding("BindingContext.OpenLinkCommand", source: this));
		municipalityLink.SetBinding(LinkView.CommandParameterProperty, "URI");
		municipalityLink.SetValue(LinkView.IconNameProperty, Constants.Icons.OpenExternal);
		municipalityLink.SetBinding(IsVisibleProperty, new Binding("URI", converter: GetResource<IValueConverter>("NullVisibilityConverter")));

		var linksLayout = new StackLayout
		{
			Children = { mapServiceLink, municipalityLink }
		};

		var statusBorder = new Border
		{
			Style = GetResource<Style>("BorderDarkStyle"),
			BackgroundColor = GetResource<Color>("LightGray"),
			Content = new StackLayout
			{
				Margin = new Thickness(15),
				Spacing = 20,
				Children = { summaryLayout, linksLayout }
			}
		};
		statusBorder.SetBinding(BindingContextProperty, "FireProhibition");

		// Explanations
		var explanationsHeaderLabel = new Label
		{
			Margin = new Thickness(0, 40, 0, 0),
			Style = GetResource<Style>("Gray_Poppins_28"),
			Text = AppResources.fire_prohibition_status_explanations_header
		};
		SemanticProperties.SetDescription(explanationsHeaderLabel, "");
		SemanticProperties.SetHeadingLevel(explanationsHeaderLabel, SemanticHeadingLevel.Level2);

		var rubricLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Start,
			Style = GetResource<Style>("Gray_Poppins_16"),
			Text = AppResources.fire_prohibition_rubric
		};
		SemanticProperties.SetDescription(rubricLabel, "");
		SemanticProperties.SetHeadingLevel(rubricLabel, SemanticHeadingLevel.Level2);

		var firstTextLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Fill,
			Margin = new Thickness(0, 5, 0, 0),
			Style = GetResource<Style>("Gray_OpenSans_17"),
			Text = AppResources.fire_prohibition_text_1
		};

		var secondTextLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Fill,
			Style = GetResource<Style>("Gray_OpenSans_17"),
			Text = AppResources.fire_prohibition_text_2
		};

		var rubricLayout = new StackLayout
		{
			Margin = new Thickness(0, 10, 0, 40),
			HorizontalOptions = LayoutOptions.Fill,
			Spacing = 30,
			Children =
			{
				new StackLayout { Children = { rubricLabel, firstTextLabel, secondTextLabel } }
			}
		};

		var explanationsLayout = new StackLayout
		{
			Margin = new Thickness(0, 0, 0, 40)
		};
		explanationsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "FireProhibitionStatusExplanations");
		BindableLayout.SetItemTemplate(explanationsLayout, new DataTemplate(LoadStatusExplanationTemplate));

		var contentLayout = new VerticalStackLayout
		{
			Margin = new Thickness(20),
			Children = { statusBorder, explanationsHeaderLabel, rubricLayout, explanationsLayout }
		};

		var prohibitionLayout = new StackLayout
		{
			HorizontalOptions = LayoutOptions.Fill,
			VerticalOptions = LayoutOptions.Fill,
			Children = { contentLayout }
		};
		prohibitionLayout.SetBinding(IsVisibleProperty, new Binding("FireProhibition", converter: GetResource<IValueConverter>("NullVisibilityConverter")));

		var scrollView = new ScrollView
		{
			Content = new VerticalStackLayout
			{
				Children = { errorLabel, prohibitionLayout }
			}
		};
		grid.Add(scrollView, 0, 1);

		Content = grid;
	}

	/// <summary>
	/// Returns default when there is no current application or the key is missing.
	/// </summary>
	private static T GetResource<T>(string key) =>
		Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) ? (T)value : default;
}
