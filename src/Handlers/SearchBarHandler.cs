namespace BrasaNix.Handlers;

public static class SearchBarHandler
{
    /// <summary>
    /// Search bars are drawn without the platform's cancel button. The mapping has a platform part
    /// only on phone builds; this net10.0 build has no native views, so it does nothing.
    /// </summary>
    public static void HideCancelButton()
    {
        Microsoft.Maui.Handlers.SearchBarHandler.Mapper.AppendToMapping(nameof(HideCancelButton), (handler, view) =>
        {
        });
    }
}
