namespace BrasaNix.Handlers;

public static class FormHandler
{
    /// <summary>
    /// Entries are drawn without the platform's underline/border. The mapping has a
    /// platform part only on phone builds; this net10.0 build has no native views, so it does nothing.
    /// </summary>
    public static void RemoveBorders()
    {
        Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping(nameof(RemoveBorders), (handler, view) =>
        {
        });
    }
}
