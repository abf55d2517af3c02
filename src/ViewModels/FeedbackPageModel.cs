/*
 * Backs the feedback page. SendCommand checks that some text was entered; if so, it shows a
 * success toast, waits one second and pops the page, and otherwise it sets MessageError for the
 * view to show.
 */
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using System.Windows.Input;

namespace BrasaNix.ViewModels
{
    public class FeedbackPageModel : BaseViewModel
    {
        private IDialogService _dialogService;
        private string _text;
        private string _messageError;

        public FeedbackPageModel(IDialogService dialogService)
        {
            _dialogService = dialogService;

            SendCommand = new Command(async () => await SendAsync());
        }

        public ICommand SendCommand { get; private set; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public string MessageError
        {
            get => _messageError;
            set => SetProperty(ref _messageError, value);
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        /// <summary>
        /// MessageError is cleared first so an earlier validation message disappears on a new
        /// attempt. Because the check uses IsNullOrEmpty, whitespace-only text counts as filled in.
        /// </summary>
        private async Task SendAsync()
        {
            MessageError = null;

            if (!string.IsNullOrEmpty(Text))
            {
                _dialogService.PresentToast(AppResources.Feedback_sent_success);
                await Task.Delay(1000);
                // Navigate to previous page.
                await Shell.Current.Navigation.PopAsync();
            }
            else
            {
                MessageError = AppResources.Feedback_empty_form;
            }
        }
    }
}
