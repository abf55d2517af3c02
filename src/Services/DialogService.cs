/*
 * Shows a short toast message through the UserDialogs singleton and keeps no state.
 */
using Controls.UserDialogs.Maui;
using Mopups.Pages;
using Mopups.Services;

namespace BrasaNix.Services
{
    public class DialogService : IDialogService
    {
        public void PresentToast(string message)
        {
            UserDialogs.Instance.ShowToast(message);
        }
    }
}
