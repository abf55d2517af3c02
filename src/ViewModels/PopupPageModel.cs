/*
 * Backs a popup whose confirm button pops the topmost Mopups page with animation.
 */
using BrasaNix.Models;
using Mopups.Services;
using System.Windows.Input;

namespace BrasaNix.ViewModels;

public class PopupPageModel : BaseViewModel
{
    public ICommand ConfirmButtonCommand { get => new Command(() => ClosePopup()); }

    public PopupPageModel()
    {
    }

    void ClosePopup() => 
        MopupService.Instance.PopAsync(true);
}
