/*
 * Persists a true-by-default preference flag and binds the view to itself, so its controls read
 * and update that flag.
 */
using System.Runtime.CompilerServices;


using BrasaNix.Resources.Translations;
namespace BrasaNix.Controls;
public partial class GoToMyPositionInMapView : ContentView
{
	private readonly string PreferenceKey = Constants.Preferences.GoToMyPositionOnMap;

	public bool GoToMyPositionOnMap
	{
		get => Preferences.Get(PreferenceKey, true);
		set
		{
			// Skipping unchanged values avoids redundant preference writes and change
			// notifications.
			if (GoToMyPositionOnMap == value) return;
			Preferences.Set(PreferenceKey, value);
			OnPropertyChanged();
		}
	}

	public GoToMyPositionInMapView()
	{
		InitializeComponent();
		BindingContext = this;
	}
}
