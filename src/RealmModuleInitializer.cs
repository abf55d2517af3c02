/// <summary>
/// Registers the Realm model types as the default schema.
/// </summary>
internal class RealmModuleInitializer
{
    /// <summary>
    /// Preserve keeps this method from being trimmed away by the linker; it runs when the assembly loads.
    /// </summary>
    [Realms.Preserve]
    [System.Runtime.CompilerServices.ModuleInitializer]
    public static void Initialize()
    {
        // Only the types listed here are in the default Realm schema; a new RealmObject model must
        // be added to this list.
        Realms.Schema.RealmSchema.AddDefaultTypes(new System.Type[] { typeof(BrasaNix.Models.ActivityExplanationItemModel),typeof(BrasaNix.Models.BitmapCacheObject),typeof(BrasaNix.Models.DidYouKnowModel),typeof(BrasaNix.Models.FAQModel),typeof(BrasaNix.Models.Favorite),typeof(BrasaNix.Models.GooglePlaceDetails),typeof(BrasaNix.Models.HowItsDoneModel),typeof(BrasaNix.Models.LinkModel),typeof(BrasaNix.Models.MovieModel),typeof(BrasaNix.Models.RecentSearch),typeof(BrasaNix.Models.RiskLevelExplanationModel) });
    }
}
