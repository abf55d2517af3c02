/// <summary>
/// Kinds of settings links, with explicit values 0 through 3.
/// </summary>
public enum SettingsLinkType
{
    Store = 0,
    IntegrityPolicy = 1,
    Wcag = 2,
    Contact = 3
}
