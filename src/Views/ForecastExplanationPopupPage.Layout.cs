/*
 * Builds this modal page's view tree in code: a red header bar, a close button, and scrolling
 * forecast details bound to view-model properties.
 */
using BrasaNix.Behaviors;
using BrasaNix.Controls;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace BrasaNix.Views;

public partial class ForecastExplanationPopupPage
{
	private ForecastExplanationPopupPage ThisPage;

	/// <summary>
	/// Declares to nullable analysis that ThisPage is non-null after this method returns, since the
	/// method assigns ThisPage = this.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("ThisPage")]
	private void InitializeComponent()
	{
		object GetStaticResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current!.Resources[key];
		}

		var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("ThisPage", this);
		if (StyleId is null)
			StyleId = "ThisPage";
		ThisPage = this;

		SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
		SetValue(global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
		SetValue(Shell.PresentationModeProperty, PresentationMode.ModalAnimated);

		var appearingBehavior = new EventToCommandBehavior();
		appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageAppearingCommand"));
		appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Appearing");
		Behaviors.Add(appearingBehavior);

		var disappearingBehavior = new EventToCommandBehavior();
		disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PageDisappearingCommand"));
		disappearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Disappearing");
		Behaviors.Add(disappearingBehavior);

		var rootLayout = new StackLayout();

		var headerBar = new BoxView();
		headerBar.BackgroundColor = (Color)GetStaticResource("RedColor");
		headerBar.HeightRequest = 12d;
		rootLayout.Children.Add(headerBar);

		var closeButton = new ImageButton();
		closeButton.HorizontalOptions = LayoutOptions.End;
		closeButton.Aspect = Aspect.Center;
		closeButton.BackgroundColor = Colors.Transparent;
		closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CloseButtonCommand"));
		closeButton.HeightRequest = 50d;
		closeButton.SetValue(SemanticProperties.DescriptionProperty, AppResources.close);
		closeButton.Source = ImageSource.FromFile("close_modal");
		closeButton.WidthRequest = 50d;
		rootLayout.Children.Add(closeButton);

		var scrollView = new ScrollView();
		scrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
		scrollView.VerticalOptions = LayoutOptions.FillAndExpand;

		var contentLayout = new VerticalStackLayout();
		contentLayout.Padding = new Thickness(24d, 10d);
		contentLayout.Spacing = 20d;

		var riskLayout = new StackLayout();
		riskLayout.SetBinding(SemanticProperties.HintProperty, new Binding("CurrentRisk.AutomationHelpText"));
		riskLayout.SetBinding(SemanticProperties.DescriptionProperty, new Binding("CurrentPlace.AutomationHelpText"));
		riskLayout.Spacing = 0d;

		var placeLayout = new StackLayout();
		placeLayout.HorizontalOptions = LayoutOptions.Center;
		placeLayout.Orientation = StackOrientation.Horizontal;

		var postalTownLabel = new Label();
		postalTownLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding("CurrentPlace.PostalTown", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameConverter")));
		postalTownLabel.Style = (Style)GetStaticResource("Gray_OpenSans_13");
		postalTownLabel.SetBinding(Label.TextProperty, new Binding("CurrentPlace.PostalTown"));
		placeLayout.Children.Add(postalTownLabel);

		var delimiterLabel = new Label();
		delimiterLabel.Style = (Style)GetStaticResource("Gray_OpenSans_13");
		delimiterLabel.Text = "|";
		placeLayout.Children.Add(delimiterLabel);

		var countyLabel = new Label();
		countyLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding("CurrentPlace.County", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameConverter")));
		countyLabel.Style = (Style)GetStaticResource("Gray_OpenSans_13");
		countyLabel.SetBinding(Label.TextProperty,
			new Binding("CurrentPlace.County", converter: (IValueConverter)GetStaticResource("CountyEndingConverter")));
		placeLayout.Children.Add(countyLabel);

		riskLayout.Children.Add(placeLayout);

		var flameView = new MediumNumberedFlameView();
		flameView.Margin = new Thickness(0d, 20d, 0d, 10d);
		flameView.SetBinding(MediumNumberedFlameView.RiskLevelProperty, new Binding("Forecast.RiskIndex"));
		riskLayout.Children.Add(flameView);

		var dateLayout = new StackLayout();
		Grid.SetColumn(dateLayout, 1);
		dateLayout.Margin = new Thickness(0d, 5d, 0d, 0d);
		dateLayout.Spacing = 0d;

		var currentDateLayout = new StackLayout();
		currentDateLayout.HorizontalOptions = LayoutOptions.Center;

		var currentDateLabel = new Label();
		currentDateLabel.Style = (Style)GetStaticResource("Gray_Poppins_13");
		currentDateLabel.TextColor = (Color)GetStaticResource("BlackColor");
		currentDateLabel.SetBinding(Label.TextProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("DateToLongDateConverter")));
		currentDateLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameDateToLongDate")));
		currentDateLabel.SetValue(SemanticProperties.HintProperty, AppResources.date);
		currentDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Forecast.ShowCurrent"));
		currentDateLayout.Children.Add(currentDateLabel);
		dateLayout.Children.Add(currentDateLayout);

		var periodDateLayout = new StackLayout();
		periodDateLayout.HorizontalOptions = LayoutOptions.Center;

		var periodDateLabel = new Label();
		periodDateLabel.Style = (Style)GetStaticResource("Gray_Poppins_13");
		periodDateLabel.TextColor = (Color)GetStaticResource("BlackColor");
		periodDateLabel.SetBinding(Label.TextProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("DateToLongDateConverter")));
		periodDateLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameDateToLongDate")));
		periodDateLabel.SetValue(SemanticProperties.HintProperty, AppResources.date);
		periodDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Forecast.ShowPeriod"));
		periodDateLayout.Children.Add(periodDateLabel);
		dateLayout.Children.Add(periodDateLayout);

		var hourlyDateLayout = new StackLayout();
		hourlyDateLayout.Orientation = StackOrientation.Horizontal;
		hourlyDateLayout.HorizontalOptions = LayoutOptions.Center;

		var hourlyDateLabel = new Label();
		hourlyDateLabel.Style = (Style)GetStaticResource("Gray_Poppins_13");
		hourlyDateLabel.TextColor = (Color)GetStaticResource("BlackColor");
		hourlyDateLabel.SetBinding(Label.TextProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("DateToLongDateConverter")));
		hourlyDateLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameDateToLongDate")));
		hourlyDateLabel.SetValue(SemanticProperties.HintProperty, AppResources.date);
		hourlyDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Forecast.ShowHourly"));
		hourlyDateLayout.Children.Add(hourlyDateLabel);
		dateLayout.Children.Add(hourlyDateLayout);

		var timeLayout = new StackLayout();
		timeLayout.Orientation = StackOrientation.Horizontal;
		timeLayout.HorizontalOptions = LayoutOptions.Center;

		var hourLabel = new Label();
		hourLabel.Style = (Style)GetStaticResource("Gray_Poppins_13");
		hourLabel.SetBinding(Label.TextProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("DateConverter")));
		hourLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding(".Forecast.Date", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameDate")));
		hourLabel.SetValue(SemanticProperties.HintProperty, AppResources.date);
		hourLabel.TextColor = (Color)GetStaticResource("BlackColor");
		hourLabel.VerticalOptions = LayoutOptions.Center;
		hourLabel.VerticalTextAlignment = TextAlignment.Center;
		hourLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Forecast.ShowHourly"));
		timeLayout.Children.Add(hourLabel);

		var dailyHeaderLabel = new Label();
		dailyHeaderLabel.Style = (Style)GetStaticResource("Gray_Poppins_13");
		dailyHeaderLabel.Text = AppResources.risk_daily_group_header_right_title;
		dailyHeaderLabel.SetValue(SemanticProperties.DescriptionProperty, "");
		dailyHeaderLabel.TextColor = (Color)GetStaticResource("BlackColor");
		dailyHeaderLabel.VerticalOptions = LayoutOptions.Center;
		dailyHeaderLabel.VerticalTextAlignment = TextAlignment.Center;
		dailyHeaderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Forecast.ShowPeriod"));
		dailyHeaderLabel.SetValue(SemanticProperties.HeadingLevelProperty, SemanticHeadingLevel.Level1);
		timeLayout.Children.Add(dailyHeaderLabel);

		var periodLabel = new Label();
		periodLabel.HorizontalTextAlignment = TextAlignment.Center;
		periodLabel.Style = (Style)GetStaticResource("Gray_Poppins_13");
		periodLabel.SetBinding(Label.TextProperty,
			new Binding("CurrentRisk", converter: (IValueConverter)GetStaticResource("PeriodDateConverter")));
		periodLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding("CurrentRisk", converter: (IValueConverter)GetStaticResource("AutomationPropertyNamePeriodDate")));
		periodLabel.SetValue(SemanticProperties.HintProperty, AppResources.date);
		periodLabel.TextColor = (Color)GetStaticResource("BlackColor");
		periodLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Forecast.ShowCurrent"));
		timeLayout.Children.Add(periodLabel);
		dateLayout.Children.Add(timeLayout);

		var maxValueLayout = new StackLayout();
		maxValueLayout.Orientation = StackOrientation.Horizontal;
		maxValueLayout.HorizontalOptions = LayoutOptions.Center;

		var maxValueLabel = new Label();
		maxValueLabel.HorizontalTextAlignment = TextAlignment.Center;
		maxValueLabel.Style = (Style)GetStaticResource("Gray_Poppins_13");
		maxValueLabel.Text = AppResources.max_value_for_period;
		maxValueLabel.SetValue(SemanticProperties.DescriptionProperty, "");
		maxValueLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Forecast.ShowCurrent"));
		maxValueLabel.TextColor = (Color)GetStaticResource("BlackColor");
		maxValueLayout.Children.Add(maxValueLabel);
		dateLayout.Children.Add(maxValueLayout);

		var riskLevelLayout = new StackLayout();
		riskLevelLayout.Orientation = StackOrientation.Horizontal;
		riskLevelLayout.HorizontalOptions = LayoutOptions.Center;

		var riskLevelLabel = new Label();
		riskLevelLabel.HorizontalTextAlignment = TextAlignment.Center;
		riskLevelLabel.Style = (Style)GetStaticResource("Gray_Poppins_16");
		riskLevelLabel.SetBinding(Label.TextProperty,
			new Binding("Forecast.RiskIndex", converter: (IValueConverter)GetStaticResource("RiskLevelToTextConverter")));
		riskLevelLayout.Children.Add(riskLevelLabel);

		var riskHelpLayout = new StackLayout();
		riskHelpLayout.Orientation = StackOrientation.Vertical;
		riskHelpLayout.SetValue(SemanticProperties.DescriptionProperty, "");
		riskHelpLayout.SetValue(SemanticProperties.HintProperty, AppResources.risklevel_button_type_helptext);
		var tapGesture = new TapGestureRecognizer();
		tapGesture.Tapped += OnButtonTapped;
		tapGesture.NumberOfTapsRequired = 1;
		riskHelpLayout.GestureRecognizers.Add(tapGesture);

		var riskHelpIcon = new Label();
		riskHelpIcon.HorizontalOptions = LayoutOptions.End;
		riskHelpIcon.FontFamily = "FontAwesomeSolid";
		riskHelpIcon.Text = "\uF059";
		riskHelpIcon.Margin = new Thickness(5d, -5d, 0d, 5d);
		riskHelpIcon.FontSize = 35d;
		riskHelpIcon.TextColor = (Color)GetStaticResource("RedColor");
		riskHelpIcon.SetValue(SemanticProperties.DescriptionProperty, AppResources.facts_header_explanation_header_title);
		riskHelpLayout.Children.Add(riskHelpIcon);
		riskLevelLayout.Children.Add(riskHelpLayout);
		dateLayout.Children.Add(riskLevelLayout);

		riskLayout.Children.Add(dateLayout);
		contentLayout.Children.Add(riskLayout);

		var messagesLayout = new VerticalStackLayout();
		AutomationProperties.SetIsInAccessibleTree(messagesLayout, false);

		var woodLayout = new StackLayout();
		woodLayout.HorizontalOptions = LayoutOptions.Center;

		var woodMessageLabel = new Label();
		woodMessageLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding("Forecast.WoodMessage", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameConverter")));
		woodMessageLabel.Style = (Style)GetStaticResource("Gray_OpenSans_17");
		woodMessageLabel.SetBinding(Label.TextProperty, new Binding("Forecast.WoodMessage"));
		woodLayout.Children.Add(woodMessageLabel);
		messagesLayout.Children.Add(woodLayout);

		var grassHeaderLayout = new StackLayout();
		grassHeaderLayout.HorizontalOptions = LayoutOptions.Start;
		grassHeaderLayout.Orientation = StackOrientation.Horizontal;
		grassHeaderLayout.Margin = new Thickness(0d, 10d, 0d, 0d);

		var grassHeaderLabel = new Label();
		grassHeaderLabel.HorizontalOptions = LayoutOptions.Center;
		grassHeaderLabel.Style = (Style)GetStaticResource("Gray_Poppins_16");
		grassHeaderLabel.Text = AppResources.overview_grass_text;
		grassHeaderLabel.SetValue(SemanticProperties.DescriptionProperty, "");
		grassHeaderLabel.SetValue(SemanticProperties.HeadingLevelProperty, SemanticHeadingLevel.Level1);
		grassHeaderLayout.Children.Add(grassHeaderLabel);
		messagesLayout.Children.Add(grassHeaderLayout);

		var grassLayout = new StackLayout();
		grassLayout.Margin = new Thickness(0d, 5d, 0d, 0d);

		var grassMessageLabel = new Label();
		grassMessageLabel.SetBinding(SemanticProperties.DescriptionProperty,
			new Binding("Forecast.GrassMessage", converter: (IValueConverter)GetStaticResource("AutomationPropertyNameConverter")));
		grassMessageLabel.HorizontalOptions = LayoutOptions.Start;
		grassMessageLabel.Style = (Style)GetStaticResource("Gray_OpenSans_17");
		grassMessageLabel.SetBinding(Label.TextProperty, new Binding("Forecast.GrassMessage"));
		grassLayout.Children.Add(grassMessageLabel);
		messagesLayout.Children.Add(grassLayout);

		var prohibitionHeaderLayout = new StackLayout();
		prohibitionHeaderLayout.HorizontalOptions = LayoutOptions.Start;
		prohibitionHeaderLayout.Orientation = StackOrientation.Horizontal;
		prohibitionHeaderLayout.Margin = new Thickness(0d, 10d, 0d, 0d);

		var prohibitionHeaderLabel = new Label();
		prohibitionHeaderLabel.HorizontalOptions = LayoutOptions.Center;
		prohibitionHeaderLabel.Style = (Style)GetStaticResource("Gray_Poppins_16");
		prohibitionHeaderLabel.Text = AppResources.forecast_fire_prohibition_header;
		prohibitionHeaderLabel.SetValue(SemanticProperties.DescriptionProperty, "");
		prohibitionHeaderLabel.SetValue(SemanticProperties.HeadingLevelProperty, SemanticHeadingLevel.Level1);
		prohibitionHeaderLayout.Children.Add(prohibitionHeaderLabel);
		messagesLayout.Children.Add(prohibitionHeaderLayout);

		var prohibitionLayout = new StackLayout();
		prohibitionLayout.HorizontalOptions = LayoutOptions.Start;
		prohibitionLayout.Margin = new Thickness(0d, 5d, 0d, 0d);

		var prohibitionLabel = new Label();
		prohibitionLabel.HorizontalOptions = LayoutOptions.Center;
		prohibitionLabel.Style = (Style)GetStaticResource("Gray_OpenSans_17");
		prohibitionLabel.Text = AppResources.forecast_fire_prohibition_text;
		prohibitionLabel.SetValue(SemanticProperties.DescriptionProperty, "");
		prohibitionLayout.Children.Add(prohibitionLabel);
		messagesLayout.Children.Add(prohibitionLayout);

		var learnMoreLayout = new StackLayout();
		learnMoreLayout.HorizontalOptions = LayoutOptions.Start;
		learnMoreLayout.Margin = new Thickness(0d, 10d, 0d, 0d);

		var learnMoreLabel = new Label();
		learnMoreLabel.HorizontalOptions = LayoutOptions.Center;
		learnMoreLabel.Style = (Style)GetStaticResource("Gray_OpenSans_17");
		learnMoreLabel.Text = AppResources.facts_learn_more_tab;
		learnMoreLabel.SetValue(SemanticProperties.DescriptionProperty, "");
		learnMoreLayout.Children.Add(learnMoreLabel);
		messagesLayout.Children.Add(learnMoreLayout);

		contentLayout.Children.Add(messagesLayout);

		scrollView.Content = contentLayout;
		rootLayout.Children.Add(scrollView);

		SetValue(ContentPage.ContentProperty, rootLayout);
	}
}
