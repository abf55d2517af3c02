/*
 * Shows a short toast message built from the given text.
 */
namespace BrasaNix.Services
{
    public interface IDialogService
    {
        void PresentToast(string message);
    }
}
