/*
 * Exposes ConfirmButtonCommand straight from its backing field, and OpenPopupPage completes with
 * true without awaiting anything.
 */
using BrasaNix.Resources.Translations;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BrasaNix.ViewModels
{
    public class LocationPermissionExplanationPopupPageModel
    {
        ICommand confirmButtonCommand;

        public LocationPermissionExplanationPopupPageModel()
        {

        }
        public ICommand ConfirmButtonCommand => confirmButtonCommand;

        public async Task<bool> OpenPopupPage()
        {
            return true;
        }

    }
}
