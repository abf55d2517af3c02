using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using BrasaNix.Services;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.Maui.Layouts;
using BrasaNix.Model;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Maui.Alerts;
using Plugin.LocalNotification;

namespace BrasaNix.Views;

public partial class MapPage : BaseContentPage
{
    /// <summary>
    /// Builds the map page; the page shows no Shell navigation bar, so any way back must come from
    /// the page's own layout.
    /// </summary>
    public MapPage()
	{
		InitializeComponent();
        // Runs after InitializeComponent so the page already exists when Shell reads this attached
        // setting.
        Shell.SetNavBarIsVisible(this, false);
	}
}
