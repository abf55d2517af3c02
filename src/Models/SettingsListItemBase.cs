/*
 * Shared display fields for settings rows: a title, optional icons and an accessibility role.
 */
namespace BrasaNix.Models {
    public class SettingsListItemBase
    {
        public string Title { get; set; }

        public string RightIcon { get; set; }
        public string LeftIcon { get; set; }

        public string AccessibilityRole { get; set; }
    }
}
