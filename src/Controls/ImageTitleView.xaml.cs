/*
 * Code-behind of a tappable image card. It declares the three bindable properties that its XAML
 * reads, with no defaults or change callbacks, and loads that XAML in its constructor.
 */
using System.Windows.Input;

namespace BrasaNix.Controls;

/// <summary>
/// A card with a picture and a title under it; a tap runs Command.
/// </summary>
public partial class ImageTitleView : ContentView
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ImageTitleView));
    public static readonly BindableProperty ImageNameProperty = BindableProperty.Create(nameof(ImageName), typeof(string), typeof(ImageTitleView));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageTitleView));

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string ImageName
    {
        get => (string)GetValue(ImageNameProperty);
        set => SetValue(ImageNameProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    /// <summary>
    /// InitializeComponent builds the XAML whose bindings read Title, ImageName and Command.
    /// </summary>
    public ImageTitleView()
    {
        InitializeComponent();
    }
}
