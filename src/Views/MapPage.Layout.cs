/*
 * Builds the map page's interface in code. It registers a name scope for the page, adds a round
 * image-button style and adds behaviors that send the Appearing and Disappearing events to
 * view-model commands. It then layers a map host, a date selector, a column of floating buttons
 * and five legends in the single cell of one grid. Controls get their data through string-path
 * bindings against the page's binding context, so those path names must match the view model.
 */
using BrasaNix.Views;
using BrasaNix.Behaviors;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace BrasaNix.Views
{
    public partial class MapPage : BaseContentPage
    {
        private MapPage ThisPage;

        /// <summary>
        /// The RoundImageButton style is added to the page resources before any button is created,
        /// because CreateRoundButton looks it up by key. The root grid has one row and no column
        /// definitions, so every child shares one cell and later children draw above earlier ones.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ThisPage", this);
            if (StyleId == null)
            {
                StyleId = "ThisPage";
            }
            ThisPage = this;

            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
            SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var roundImageButton = new Style(typeof(ImageButton));
            roundImageButton.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.White });
            roundImageButton.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 25 });
            roundImageButton.Setters.Add(new Setter { Property = ImageButton.AspectProperty, Value = Aspect.Center });
            Resources.Add("RoundImageButton", roundImageButton);

            var appearingBehavior = new EventToCommandBehavior();
            appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageAppearingCommand");
            appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Appearing");
            Behaviors.Add(appearingBehavior);

            var disappearingBehavior = new EventToCommandBehavior();
            disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PageDisappearingCommand");
            disappearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Disappearing");
            Behaviors.Add(disappearingBehavior);

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                RowDefinitions = { new RowDefinition(GridLength.Star) },
                VerticalOptions = LayoutOptions.Fill
            };

            var mapView = new ContentView { VerticalOptions = LayoutOptions.Fill };
            mapView.SetBinding(ContentView.ContentProperty, "Map");
            rootGrid.Children.Add(mapView);

            var dateGrid = new Grid
            {
                Margin = new Thickness(30),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(50)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(50))
                },
                ColumnSpacing = 10,
                RowDefinitions = { new RowDefinition(new GridLength(50)) },
                VerticalOptions = LayoutOptions.Start,
                MaximumWidthRequest = 550
            };

            var dateBorder = new Border
            {
                BackgroundColor = Colors.White,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(25) }
            };
            Grid.SetRow(dateBorder, 0);
            Grid.SetColumn(dateBorder, 1);
            dateBorder.SetBinding(SemanticProperties.DescriptionProperty,
                new Binding("CurrentDate", converter: (IValueConverter)FindResource("AutomationPropertyNameDateToShortDate")));
            SemanticProperties.SetHint(dateBorder, AppResources.map_current_date_help_text);

            var dateLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("Gray_Poppins_13"),
                TextColor = (Color)FindResource("BlackColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            dateLabel.SetBinding(Label.TextProperty,
                new Binding("CurrentDate", converter: (IValueConverter)FindResource("DateToShortDateConverter")));
            dateBorder.Content = dateLabel;
            dateGrid.Children.Add(dateBorder);

            var previousDayButton = CreateRoundButton("DecrementDateCommand", AppResources.map_previous_day_button, "arrow_left");
            Grid.SetRow(previousDayButton, 0);
            Grid.SetColumn(previousDayButton, 0);
            previousDayButton.SetBinding(VisualElement.IsVisibleProperty, "DecrementButtonIsVisible");
            dateGrid.Children.Add(previousDayButton);

            var nextDayButton = CreateRoundButton("IncrementDateCommand", AppResources.map_next_day_button, "arrow_right");
            Grid.SetRow(nextDayButton, 0);
            Grid.SetColumn(nextDayButton, 2);
            nextDayButton.SetBinding(VisualElement.IsVisibleProperty, "IncrementButtonIsVisible");
            dateGrid.Children.Add(nextDayButton);

            rootGrid.Children.Add(dateGrid);

            var fabGrid = new Grid
            {
                Margin = new Thickness(0, 0, 20, 20),
                ColumnDefinitions = { new ColumnDefinition(new GridLength(50)) },
                HorizontalOptions = LayoutOptions.End,
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(50)),
                    new RowDefinition(new GridLength(50))
                },
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.End
            };
            AddFabButton(fabGrid, 0, "CloseWindowCommand", AppResources.map_fab_info, "info");
            AddFabButton(fabGrid, 1, "SourceTypeCommand", AppResources.map_fab_layers, "layers");
            AddFabButton(fabGrid, 2, "PositionCommand", AppResources.map_fab_center_map_on_location, "near_me");
            AddFabButton(fabGrid, 3, "ZoomInCommand", AppResources.map_fab_zoom_in_map, "zoom_in");
            AddFabButton(fabGrid, 4, "ZoomOutCommand", AppResources.map_fab_zoom_out_map, "zoom_out");

            rootGrid.Children.Add(new ScrollView
            {
                MaximumHeightRequest = 320,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Content = fabGrid
            });

            rootGrid.Children.Add(CreateLegend("State", AppResources.map_datasource_option_risk, "LegendRiskExplanations",
                new DataTemplate(new RiskLegendItemTemplate { root = this }.LoadDataTemplate), AppResources.map_legend_text));
            rootGrid.Children.Add(CreateLegend("StateForest", AppResources.map_datasource_option_forest_spread, "LegendRiskExplanations",
                new DataTemplate(new ForestLegendItemTemplate { root = this }.LoadDataTemplate), AppResources.map_legend_text));
            rootGrid.Children.Add(CreateLegend("StateDailyForest", AppResources.map_datasource_option_forest_spread_daily, "LegendRiskExplanations",
                new DataTemplate(new DailyForestLegendItemTemplate { root = this }.LoadDataTemplate), AppResources.fwi_map_legend_text));
            rootGrid.Children.Add(CreateLegend("StateFuel", AppResources.map_datasource_option_forest_fuel, "LegendRiskExplanations",
                new DataTemplate(new FuelLegendItemTemplate { root = this }.LoadDataTemplate), AppResources.map_legend_text));
            rootGrid.Children.Add(CreateLegend("StateGrass", AppResources.map_datasource_option_grass, "LegendRiskExplanationsGrass",
                new DataTemplate(new GrassLegendItemTemplate { root = this }.LoadDataTemplate), AppResources.map_legend_text));

            Content = rootGrid;
        }

        /// <summary>
        /// Page resources win over application resources with the same key, so a key defined on the
        /// page shadows the global one.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The command, visibility and other bindings use paths only, so they resolve against
        /// whatever binding context the page holds when the button is attached.
        /// </summary>
        private ImageButton CreateRoundButton(string commandPath, string description, string source)
        {
            var button = new ImageButton
            {
                Source = ImageSource.FromFile(source),
                Style = (Style)FindResource("RoundImageButton")
            };
            button.SetBinding(ImageButton.CommandProperty, commandPath);
            SemanticProperties.SetDescription(button, description);
            SemanticProperties.SetHint(button, AppResources.button);
            return button;
        }

        /// <summary>
        /// Five 50-unit rows with 10-unit spacing take 5×50 + 4×10 = 290 units. With the 20-unit
        /// bottom margin that is 310, which fits under the 320 cap of the surrounding ScrollView.
        /// </summary>
        private void AddFabButton(Grid grid, int row, string commandPath, string description, string source)
        {
            var button = CreateRoundButton(commandPath, description, source);
            button.Aspect = Aspect.Center;
            Grid.SetRow(button, row);
            grid.Children.Add(button);
        }

        /// <summary>
        /// The five legends share one cell and sit bottom-left. The boolean at visibilityPath
        /// decides whether each one is shown.
        /// </summary>
        private Grid CreateLegend(string visibilityPath, string title, string itemsPath, DataTemplate itemTemplate, string legendText)
        {
            var legend = new Grid
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(5, 5, 0, 5),
                BackgroundColor = Colors.White,
                HorizontalOptions = LayoutOptions.Start,
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 150,
                MaximumHeightRequest = 465
            };
            legend.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);

            var content = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star)
                }
            };

            var titleLabel = new Label
            {
                Style = (Style)FindResource("Gray_Poppins_10"),
                Text = title,
                TextColor = (Color)FindResource("BlackColor")
            };
            Grid.SetRow(titleLabel, 0);
            SemanticProperties.SetHeadingLevel(titleLabel, SemanticHeadingLevel.Level1);
            content.Children.Add(titleLabel);

            var items = new VerticalStackLayout { Spacing = 2 };
            Grid.SetRow(items, 1);
            // The item template is built once per legend and applied to each element of the
            // collection at itemsPath.
            items.SetBinding(BindableLayout.ItemsSourceProperty, itemsPath);
            BindableLayout.SetItemTemplate(items, itemTemplate);
            content.Children.Add(items);

            var textLabel = new Label
            {
                Style = (Style)FindResource("Gray_Poppins_10"),
                Text = legendText,
                TextColor = (Color)FindResource("BlackColor")
            };
            Grid.SetRow(textLabel, 2);
            content.Children.Add(textLabel);

            // The scroll view lets legend content taller than the 465-unit height cap scroll
            // instead of being cut off.
            legend.Children.Add(new ScrollView { Content = content });
            return legend;
        }
    }
}
