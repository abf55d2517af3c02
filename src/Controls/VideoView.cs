namespace BrasaNix.Controls;

/// <summary>
/// A film of the facts pages: a button with the film's YouTube address, opened in the browser or
/// YouTube app on tap (no embedded player).
/// </summary>
public class VideoView : ContentView
{
    public static readonly BindableProperty VideoIdProperty = BindableProperty.Create(nameof(VideoId), typeof(string), typeof(VideoView),
        propertyChanged: (bindable, _, _) => ((VideoView)bindable).ShowUrl());

    private readonly Button button = new();

    public string VideoId
    {
        get => (string)GetValue(VideoIdProperty);
        set => SetValue(VideoIdProperty, value);
    }

    public string VideoUrl => string.IsNullOrEmpty(VideoId) ? null : $"https://www.youtube.com/watch?v={VideoId}";

    void ShowUrl() => button.Text = VideoUrl;

    public VideoView()
    {
        button.SetDynamicResource(StyleProperty, "ButtonStyle");
        button.SetDynamicResource(BackgroundColorProperty, "RedColor");
        button.Clicked += async (_, _) =>
        {
            if (VideoUrl != null)
                await Launcher.Default.OpenAsync(new Uri(VideoUrl));
        };
        Content = button;
    }
}
