/*
 * A MAUI view that holds a FireProhibition in a bindable property, so page bindings can set it and
 * the XAML loaded by InitializeComponent can display it.
 */
using Microsoft.Maui.Controls;
using BrasaNix.Models;

namespace BrasaNix.Controls;

public partial class FireProhibitionView : ContentView
{
	public FireProhibitionView()
	{
		InitializeComponent();
	}

    /// <summary>
    /// With no default value given, the property starts as null until a binding or setter assigns
    /// one.
    /// </summary>
    public static readonly BindableProperty FireProhibitionProperty = BindableProperty.Create(
        nameof(FireProhibition), 
        typeof(FireProhibition), 
        typeof(FireProhibitionView)
        );

    public FireProhibition FireProhibition 
    { 
        get => (FireProhibition)GetValue(FireProhibitionProperty);
        set => SetValue(FireProhibitionProperty, value);
    }
}
