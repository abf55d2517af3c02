/*
 * Chooses the view template for one piece of HTML content. It checks the item's text for an
 * unordered list, then an ordered list, then a definition list, and the first match wins. A
 * definition list named data-risk-index gets its own template. An unset specific template falls
 * back to DefaultDataTemplate.
 */
using Microsoft.Maui.Controls;

namespace BrasaNix.Helpers
{
    public class HtmlDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate UlDataTemplate { get; set; }
        public DataTemplate OlDataTemplate { get; set; }
        public DataTemplate DlRiskIndexDataTemplate { get; set; }
        public DataTemplate DlDataTemplate { get; set; }
        public DataTemplate DefaultDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(
            object item, BindableObject container)
        {
            // A null item passes null to the helpers instead of calling ToString on it.
            if (HtmlHelper.IsUl(item?.ToString())) {
                return UlDataTemplate ?? DefaultDataTemplate;
            }

            if (HtmlHelper.IsOl(item?.ToString())) {
                return OlDataTemplate ?? DefaultDataTemplate;
            }

            // IsDl also returns a name, which picks between the two definition-list templates.
            var (isDl, name) = HtmlHelper.IsDl(item?.ToString());

            if (isDl)
            {
                if (name == "data-risk-index") {
                    return DlRiskIndexDataTemplate ?? DefaultDataTemplate;
                }
                return DlDataTemplate ?? DefaultDataTemplate;
            }

            return DefaultDataTemplate;
        }
    }
}
