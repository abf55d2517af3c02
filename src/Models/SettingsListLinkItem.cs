/*
 * Settings row that opens a link of a given type and is announced as a link.
 */
using BrasaNix.Resources.Translations;

namespace BrasaNix.Models
{
    public class SettingsListLinkItem : SettingsListItemBase
    {
        public SettingsLinkType LinkType { get; set; }

        public SettingsListLinkItem() : base()
        {
            AccessibilityRole = AppResources.link;
        }
    }
}
