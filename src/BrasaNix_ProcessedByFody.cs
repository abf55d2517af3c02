/// <summary>
/// Holds two internal version-string constants and has no behavior.
/// </summary>
class BrasaNix_ProcessedByFody
{
	internal const string FodyVersion = "6.8.0.0";
	internal const string Realm = "12.1.0.0";
};
