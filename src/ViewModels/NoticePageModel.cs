/*
 * View model for the notice page; it exposes the shared notice model from ModelLocator, and its
 * appearing and disappearing overrides only call the base view model.
 */
namespace BrasaNix.ViewModels
{
    public class NoticePageModel : BaseViewModel
    {        
        public Models.NoticeModel Notice => Helpers.ModelLocator.NoticeModel;

        public NoticePageModel()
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
}
