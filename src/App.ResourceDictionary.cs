/*
 * Builds the application's resource dictionary in code: colors, value converters, chained
 * converters, fonts and styles.
 */
using BrasaNix.Converters;
using BrasaNix.Messages;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls.Shapes;

namespace BrasaNix;

public partial class App : Application, IRecipient<ChangedLanguageMessage>
{
    private void InitializeComponent()
    {
        ResourceDictionary resources = new();
        Resources = resources;

        resources.Add("primary-purple-20", Color.FromArgb("#E3D2D9"));
        resources.Add("primary-red", Color.FromArgb("#CC0000"));
        resources.Add("greyscale-off-black", Color.FromArgb("#333333"));
        resources.Add("greyscale-white", Color.FromArgb("#FFFFFF"));
        resources.Add("grey-90", Color.FromArgb("#6B6B6B"));
        resources.Add("black", Color.FromArgb("#000000"));
        resources.Add("BlackColor", Color.FromArgb("#1F1F1F"));
        resources.Add("IndicatorColor", Color.FromArgb("#CC0000"));
        resources.Add("OnbButtonColor", Color.FromArgb("#CC0000"));
        resources.Add("ChevronColor", Color.FromArgb("#6F6E67"));
        resources.Add("TextGray", Color.FromArgb("#4A4944"));
        resources.Add("TextWhite", Color.FromArgb("#FFFFFF"));
        resources.Add("RedColor", Color.FromArgb("#CC0000"));
        resources.Add("PrimaryBackgroundColor", Color.FromArgb("#FAFAF9"));
        resources.Add("LightGray", Color.FromArgb("#EBEBEB"));
        resources.Add("PurpleColor", Color.FromArgb("#822757"));
        resources.Add("DividerColor", Colors.LightGray);
        resources.Add("DividerContrastFriendlyColor", Color.FromArgb("#878787"));
        resources.Add("BlackColorString", Color.FromArgb("#1F1F1F"));
        resources.Add("IndicatorColorString", Color.FromArgb("#CC0000"));
        resources.Add("OnbButtonColorString", Color.FromArgb("#CC0000"));
        resources.Add("ChevronColorString", Color.FromArgb("#6F6E67"));
        resources.Add("TextGrayString", Color.FromArgb("#4A4944"));
        resources.Add("TextWhiteString", Color.FromArgb("#FFFFFF"));
        resources.Add("RedColorString", Color.FromArgb("#CC0000"));
        resources.Add("LightGrayColorString", Color.FromArgb("#EBEBEB"));
        resources.Add("PurpleColorString", Color.FromArgb("#822757"));
        resources.Add("DividerContrastFriendlyColorString", Color.FromArgb("#878787"));
        resources.Add("Orange", Color.FromArgb("#EB6928"));

        resources.Add("InverseBoolConverter", new InverseBoolConverter());
        resources.Add("NumberToColorConverter", new NumberToColorConverter());
        resources.Add("BoolToHeaderHeightConverter", new BoolToHeaderHeightConverter());
        resources.Add("NullVisibilityConverter", new NullVisibilityConverter());
        resources.Add("DateConverter", new DateConverter());
        resources.Add("RiskLevelToTextConverter", new RiskLevelToTextConverter());
        resources.Add("FireProhibitionStatusToIconTextConverter", new FireProhibitionStatusToIconTextConverter());
        resources.Add("FireProhibitionStatusToBoolConverter", new FireProhibitionStatusToBoolConverter());
        resources.Add("EmptyArrayToBoolConverter", new EmptyArrayToBoolConverter());
        resources.Add("RiskLevelToColorConverter", new RiskLevelToColorConverter());
        resources.Add("DateStringToTimeConverter", new DateStringToTimeConverter());
        resources.Add("DateToShortDateConverter", new DateToShortDateConverter());
        resources.Add("AutomationPropertyNameConverter", new AutomationPropertyNameConverter());
        resources.Add("BoolConverter", new BoolConverter());
        resources.Add("AllTrueMultiConverter", new AllTrueMultiConverter());
        resources.Add("PeriodDateConverter", new PeriodDateConverter());
        resources.Add("DateToLongDateConverter", new DateToLongDateConverter());
        resources.Add("CountyEndingConverter", new CountyEndingConverter());
        resources.Add("CollectionHasElementsConverter", new CollectionHasElementsConverter());
        resources.Add("CollectionLengthConverter", new CollectionLengthConverter());
        resources.Add("BoolToFontAwesomeConverter", new BoolToFontAwesomeConverter());

        resources.Add("AutomationPropertyNameCollectionLength", Chain(new CollectionLengthConverter(), new AutomationPropertyNameConverter()));
        resources.Add("AutomationPropertyNameDateToShortDate", Chain(new DateToShortDateConverter(), new AutomationPropertyNameConverter()));
        resources.Add("AutomationPropertyNameDateToLongDate", Chain(new DateToLongDateConverter(), new AutomationPropertyNameConverter()));
        resources.Add("AutomationPropertyNamePeriodDate", Chain(new PeriodDateConverter(), new AutomationPropertyNameConverter()));
        resources.Add("AutomationPropertyNameRiskLevelToText", Chain(new RiskLevelToTextConverter(), new AutomationPropertyNameConverter()));
        resources.Add("AutomationPropertyNameDate", Chain(new DateConverter(), new AutomationPropertyNameConverter()));
        resources.Add("AutomationPropertyNameCountyEnding", Chain(new CountyEndingConverter(), new AutomationPropertyNameConverter()));

        resources.Add("Poppins-Bold", "Poppins-Bold");
        resources.Add("OpenSans-Semi", "OpenSans-Semi");
        resources.Add("DefaultMargin", 20d);

        resources.Add("OnboardingLabelStyle", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = resources["BlackColor"] },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center }
            }
        });

        resources.Add("BorderDarkStyle", new Style(typeof(Border))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["TextWhite"] },
                new Setter { Property = Border.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(5) } },
                new Setter
                {
                    Property = VisualElement.ShadowProperty,
                    Value = new Shadow { Brush = Brush.Black, Offset = new Point(1, 1), Opacity = 0.4f }
                }
            }
        });

        resources.Add("TextOpenSans_13_Poppins_Base", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = resources["TextGray"] },
                new Setter { Property = Label.FontFamilyProperty, Value = "Poppins-Bold" }
            }
        });

        resources.Add("Gray_Poppins_10", SizedLabelStyle("TextOpenSans_13_Poppins_Base", NamedSize.Micro));
        resources.Add("Gray_Poppins_12", SizedLabelStyle("TextOpenSans_13_Poppins_Base", NamedSize.Caption));
        resources.Add("Gray_Poppins_13", SizedLabelStyle("TextOpenSans_13_Poppins_Base", NamedSize.Small));
        resources.Add("Gray_Poppins_16", SizedLabelStyle("TextOpenSans_13_Poppins_Base", NamedSize.Medium));

        Style linkStyle = SizedLabelStyle("TextOpenSans_13_Poppins_Base", NamedSize.Medium);
        linkStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = resources["PurpleColor"] });
        linkStyle.Setters.Add(new Setter { Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline });
        resources.Add("Poppins_16_link", linkStyle);

        resources.Add("Gray_Poppins_22", SizedLabelStyle("TextOpenSans_13_Poppins_Base", NamedSize.Large));
        resources.Add("Gray_Poppins_28", SizedLabelStyle("TextOpenSans_13_Poppins_Base", NamedSize.Title));

        resources.Add("Text_White_Poppins_Base", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = Colors.White },
                new Setter { Property = Label.FontFamilyProperty, Value = "Poppins-Bold" }
            }
        });

        resources.Add("White_Poppins_10OpenSans_13", SizedLabelStyle("Text_White_Poppins_Base", NamedSize.Micro));
        resources.Add("White_Poppins_10", SizedLabelStyle("Text_White_Poppins_Base", NamedSize.Micro));
        resources.Add("White_Poppins_12", SizedLabelStyle("Text_White_Poppins_Base", NamedSize.Caption));
        resources.Add("White_Poppins_16", SizedLabelStyle("Text_White_Poppins_Base", NamedSize.Medium));
        resources.Add("White_Poppins_22", SizedLabelStyle("Text_White_Poppins_Base", NamedSize.Large));
        resources.Add("White_Poppins_28", SizedLabelStyle("Text_White_Poppins_Base", NamedSize.Title));

        resources.Add("TextOpenSans_13_OpenSans_Base", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = resources["TextGray"] },
                new Setter { Property = Label.FontFamilyProperty, Value = "OpenSans-SemiBold" }
            }
        });

        resources.Add("Gray_OpenSans_13", SizedLabelStyle("TextOpenSans_13_OpenSans_Base", NamedSize.Small));
        resources.Add("Gray_OpenSans_12", SizedLabelStyle("TextOpenSans_13_OpenSans_Base", NamedSize.Caption));
        resources.Add("Gray_OpenSans_10", SizedLabelStyle("TextOpenSans_13_OpenSans_Base", NamedSize.Micro));
        resources.Add("Gray_OpenSans_17", SizedLabelStyle("TextOpenSans_13_OpenSans_Base", NamedSize.Medium));

        resources.Add("Text_White_OpenSans_Base", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = resources["TextWhite"] },
                new Setter { Property = Label.FontFamilyProperty, Value = "OpenSans-SemiBold" }
            }
        });

        Style whiteOpenSans13 = SizedLabelStyle("Text_White_OpenSans_Base", NamedSize.Small);
        whiteOpenSans13.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = resources["TextGray"] });
        resources.Add("White_OpenSans_13", whiteOpenSans13);

        resources.Add("White_OpenSans_17", SizedLabelStyle("Text_White_OpenSans_Base", NamedSize.Medium));

        resources.Add("ButtonStyle", new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) },
                new Setter { Property = Button.TextColorProperty, Value = Colors.White },
                new Setter { Property = Button.FontFamilyProperty, Value = "Poppins-Bold" },
                new Setter { Property = Button.CornerRadiusProperty, Value = 20 },
                new Setter { Property = Button.LineBreakModeProperty, Value = LineBreakMode.WordWrap }
            }
        });

        ChainedConverter Chain(IValueConverter first, IValueConverter second)
        {
            ChainedConverter chained = new();
            chained.Add(first);
            chained.Add(second);
            return chained;
        }

        Style SizedLabelStyle(string basedOnKey, NamedSize size) => new(typeof(Label))
        {
            BasedOn = (Style)resources[basedOnKey],
            Setters =
            {
                new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) }
            }
        };
    }
}
