/*
 * Code-behind of the learn-more card. It declares the bindable properties its XAML reads and adds
 * a command that navigates to a route string. The navigation service is resolved from
 * ViewModelLocator only when the command runs, so the view needs nothing passed into its
 * constructor.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;

namespace BrasaNix.Controls;

/// <summary>
/// Either one card (ImageSource, Title, Description; the page's triggers hide DescriptionLabel when
/// Description is empty) or, with Items, a list of links each opening its Route.
/// </summary>
public partial class LearnMoreView : ContentView
{
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(LearnMoreView));
    /// <summary>
    /// Title and Description default to two-way, so a binding that does not set Mode also writes
    /// changes back to its source.
    /// </summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(LearnMoreView), defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(LearnMoreView), defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(ObservableCollection<LearnMoreModel>), typeof(LearnMoreView));

    /// <summary>
    /// Because this is an expression-bodied getter, each read creates a new Command. The route
    /// arrives as the command parameter of the tapped link.
    /// </summary>
    public ICommand OpenRouteCommand => new Command<string>(async route =>
        await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync(route));

    public string ImageSource
    {
        get => (string)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public ObservableCollection<LearnMoreModel> Items
    {
        get => (ObservableCollection<LearnMoreModel>)GetValue(ItemsProperty);
        set => SetValue(ItemsProperty, value);
    }

    public LearnMoreView()
    {
        InitializeComponent();
    }
}
