/*
 * Builds a page whose markup is loaded at construction and hides the shell navigation bar. It also
 * defines nested factories that each create one legend view per item. A generic base creates the
 * view type given as its type argument and binds a risk property to the item itself. Each subclass
 * chooses that view type and property.
 */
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
using BrasaNix.Controls;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Maui.Alerts;
using Plugin.LocalNotification;

namespace BrasaNix.Views;

public partial class MapPage : BaseContentPage
{
    public MapPage()
	{
		InitializeComponent();
        // The navigation bar is hidden through an attached property set on this page itself.
        Shell.SetNavBarIsVisible(this, false);
	}

    /// <summary>
    /// Legend rows: each item of the legend list is a risk number shown by its layer's legend view.
    /// </summary>
    private class LegendItemTemplate<TView> where TView : View, new()
    {
        public MapPage root;
        protected BindableProperty currentRiskProperty;

        public object LoadDataTemplate()
        {
            var view = new TView();
            // The "." path binds to the whole binding context, so each item the legend list
            // supplies becomes the view's risk value. Every subclass sets currentRiskProperty in
            // its constructor, before this method can run.
            view.SetBinding(currentRiskProperty, ".");
            return view;
        }
    }

    private class RiskLegendItemTemplate : LegendItemTemplate<LegendRiskView>
    {
        public RiskLegendItemTemplate() => currentRiskProperty = LegendRiskView.CurrentRiskProperty;
    }

    private class ForestLegendItemTemplate : LegendItemTemplate<LegendRiskForestView>
    {
        public ForestLegendItemTemplate() => currentRiskProperty = LegendRiskForestView.CurrentRiskProperty;
    }

    private class DailyForestLegendItemTemplate : LegendItemTemplate<LegendRiskView>
    {
        /// <summary>
        /// Daily forest rows reuse the general risk view and its property, not the forest view.
        /// </summary>
        public DailyForestLegendItemTemplate() => currentRiskProperty = LegendRiskView.CurrentRiskProperty;
    }

    private class FuelLegendItemTemplate : LegendItemTemplate<LegendRiskFuelView>
    {
        public FuelLegendItemTemplate() => currentRiskProperty = LegendRiskFuelView.CurrentRiskProperty;
    }

    private class GrassLegendItemTemplate : LegendItemTemplate<LegendRiskGrassView>
    {
        public GrassLegendItemTemplate() => currentRiskProperty = LegendRiskGrassView.CurrentRiskProperty;
    }
}
