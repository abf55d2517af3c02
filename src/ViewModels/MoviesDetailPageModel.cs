/*
 * Exposes the movie stored in ModelLocator; Model reads it afresh on each access, so the page
 * shows the latest stored selection.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels;

public class MoviesDetailPageModel : BaseViewModel
{
    public MovieModel Model => ModelLocator.MovieModel;

    public MoviesDetailPageModel()
    {
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }

}
