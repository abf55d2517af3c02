/*
 * Startup page that shows a spinner, loads the application data through SetupState and then
 * navigates to the home route. When the device is offline, it shows a warning toast and opens an
 * error popup instead. That popup's callbacks either retry the load or run the app update. The
 * page also handles ErrorAccessingDatabaseMessage by opening a warning popup with the message
 * text.
 */
using BrasaNix.Helpers;
using BrasaNix.Messages;
using BrasaNix.Services.PopUp;
using BrasaNix.Services.PopUp.PopUpDialog;
using BrasaNix.Services.Route;
using CommunityToolkit.Mvvm.Messaging;
using ToastType = BrasaNix.Helpers.ToastType;

namespace BrasaNix.Pages;

public partial class LoadingPage : IRecipient<ErrorAccessingDatabaseMessage>
{
    private readonly RouteService _routeService;
    private readonly PopUpService _popUpService;
    private readonly PopUpDialogService _popUpDialogService;

    public LoadingPage(RouteService routeService, PopUpService popUpService, PopUpDialogService popUpDialogService)
    {
        _routeService = routeService;
        _popUpService = popUpService;
        _popUpDialogService = popUpDialogService;
        // The injected services are stored before InitializeComponent builds the XAML page.
        InitializeComponent();
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        LoadingAI.IsRunning = true;

        // Offline, ErrorMessage's popup lets the user retry the load once the device is online.
        if (OfflineNotification() == false)
        {
            // The appearing animation finishes before the data load starts, and navigation waits
            // for LoadData to complete.
            await AppearingAnimation(this);
            await SetupState.LoadData();
            await _routeService.NavigateTo(AppRoutes.ToHome);
        }
        else
        {
            // ErrorMessage is async void and is not awaited, so the spinner below stops as soon as
            // the popup is requested, not when it closes.
            ErrorMessage();
        }

        LoadingAI.IsRunning = false;
    }

    /// <summary>
    /// Returns true when there is no internet, after showing the warning toast. OnAppearing then
    /// skips loading, shows the error popup and stops the spinner.
    /// </summary>
    private static bool OfflineNotification()
    {
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            return false;

        ToastMessage.Show(BrasaNix.Resources.Strings.No_Internet_Connection, ToastType.Warning);
        return true;
    }

    private async void ErrorMessage()
    {
        ToastMessage.Show("Primera vez", ToastType.Success);

        // Both callbacks are handed to the popup: ConfirmAction receives the popup's argument
        // object, which it ignores, and RefreshAction takes none.
        await _popUpService.OpenPopUp<IndicativeMessagePopUp>(this,
            PopUpMessages.ErrorMessage(
            "No se ha podido cargar los datos de la aplicación. \n" +
            "Por favor, comuníquese con Soporte Norvale."),
                ConfirmAction, RefreshAction);

        // The method ends here; the local functions below run only when the popup invokes them.
        return;

        async Task ConfirmAction(object p)
        {
            // Connectivity is checked again; while it is still offline, the method returns and
            // leaves the popup open so the user can try again.
            InternetChecker.IsOnline();

            if (InternetChecker.Connected == false)
                return;

            LoadingAI.IsRunning = true;
            await _popUpService.ClosePopUp();
            await AppearingAnimation(this);
            // A "Back" message with an empty payload is sent through MessagingCenter, with this
            // page as sender, before the reload.
            MessagingCenter.Send(this, "Back", string.Empty);
            await SetupState.LoadData();
            // Here the spinner is stopped before navigating, after the data has loaded.
            LoadingAI.IsRunning = false;
            await _routeService.NavigateTo(AppRoutes.ToHome);
        }

        async Task RefreshAction()
        {
            // This path only runs the app update; it neither reloads data nor navigates.
            await UpdateApp.UpdateAppAsync();
        }
    }

    public void Receive(ErrorAccessingDatabaseMessage message)
    {
        // The popup task is discarded, so Receive returns without waiting for the popup to close.
        _ = _popUpDialogService.OpenPopUp(this,
            LoadingPopUpData.GetPopUpData(PopUpType.Warn, PopUpIconSize.Big, PopUpFooterStyle.Big, false), null,
            null, message.Value);
    }
}
