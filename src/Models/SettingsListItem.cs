/*
 * Settings row that navigates to a route and is announced as a button.
 */
using BrasaNix.Resources.Translations;

namespace BrasaNix.Models
{
    public class SettingsListItem : SettingsListItemBase
    {
        public Route Route { get; set; }

        public SettingsListItem() : base()
        {
            AccessibilityRole = AppResources.button;
        }
    }
}
