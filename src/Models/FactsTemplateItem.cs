/*
 * Describes one facts entry by title, subtitle and FactsType, and joins them as "Title. Subtitle".
 */
using BrasaNix.Models.Enums;

namespace BrasaNix.Models
{
    public class FactsTemplateItem
    {
        public string Title { get; set; }

        public FactsType Type { get; set; }

        public string Subtitle { get; set; }

        public string AutomationHelpText =>
            $"{Title}. {Subtitle}";
    }
}
