using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace BrasaNix.Views
{
	public partial class FireProhibitionPage : global::BrasaNix.BaseContentPage
	{
		/// <summary>
		/// The page is passed as the only parent, so its resources are searched before the
		/// application's.
		/// </summary>
		private object LoadStatusExplanationTemplate() => new StatusExplanationTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

		private sealed partial class StatusExplanationTemplate
		{
			internal object[] parentValues;

			/// <summary>
			/// Each item gets a 40-unit bottom margin to separate it from the next one.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var topWrapper = new StackLayout
				{
					Margin = new Thickness(0, 0, 0, 40)
				};

				var grid = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star)),
					ColumnSpacing = 10d
				};

				var titleImage = new Image
				{
					Aspect = Aspect.AspectFit,
					HeightRequest = 60d
				};
				Grid.SetColumn(titleImage, 0);
				titleImage.SetBinding(SemanticProperties.HintProperty, new Binding("AltText"));
				titleImage.SetBinding(Image.SourceProperty, new Binding("StatusCode",
					converter: (IValueConverter)FindResource("FireProhibitionStatusToIconTextConverter")));
				titleImage.VerticalOptions = LayoutOptions.Center;
				titleImage.WidthRequest = 60d;
				grid.Children.Add(titleImage);

				var titleLabel = new Label
				{
					Margin = new Thickness(0, 10, 0, 0)
				};
				Grid.SetColumn(titleLabel, 1);
				titleLabel.SetBinding(SemanticProperties.DescriptionProperty, new Binding("Title",
					converter: (IValueConverter)FindResource("AutomationPropertyNameConverter")));
				SemanticProperties.SetHeadingLevel(titleLabel, SemanticHeadingLevel.Level3);
				titleLabel.Style = (Style)FindResource("Gray_Poppins_16");
				titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
				titleLabel.VerticalOptions = LayoutOptions.Center;
				grid.Children.Add(titleLabel);

				topWrapper.Children.Add(grid);

				var bodyText = new Label
				{
					Margin = new Thickness(0, 5, 0, 0)
				};
				bodyText.Style = (Style)FindResource("Gray_OpenSans_17");
				bodyText.SetBinding(Label.TextProperty, new Binding("Body"));
				topWrapper.Children.Add(bodyText);

				return topWrapper;
			}

			/// <summary>
			/// Checks each parent in order, then application resources. A key missing from both
			/// returns null instead of throwing, so the casts at the call sites would then yield
			/// null.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// Parents that aren't visual elements, or that have no resource
						// dictionary, are skipped rather than failing the lookup.
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}

				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;

				return null;
			}
		}
	}
}
