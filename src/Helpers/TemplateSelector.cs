/*
 * A template selector whose selection returns null for every item and container.
 */
using Microsoft.Maui.Controls;

namespace BrasaNix.Helpers
{
    public class TemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return null;
        }
    }
}
