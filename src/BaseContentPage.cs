namespace BrasaNix;

/// <summary>
/// Base of the app's pages; views are wired to their page models by ViewModelLocator.
/// </summary>
public class BaseContentPage : ContentPage
{
}
