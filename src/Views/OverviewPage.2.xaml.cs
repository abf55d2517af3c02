using BrasaNix.Messages;
using Microsoft.Maui.Handlers;
using Microsoft.Extensions.Logging;
using BrasaNix.Helpers;
using CommunityToolkit.Mvvm.Messaging;
using BrasaNix.Models.Navigation;
using BrasaNix.Services.Translations;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace BrasaNix.Views;
#pragma warning disable XC0023

public partial class OverviewPage
 : BaseContentPage, IRecipient<ChangedCurrentRiskMessage>
{
    /// <summary>
    /// Runs whenever a ChangedCurrentRiskMessage is sent, because the constructor registers this
    /// page with the default strong-reference messenger; the background task is not awaited.
    /// </summary>
    public void Receive(ChangedCurrentRiskMessage message)
    {
        _ = SetBackground();
    }

    public OverviewPage()
    {
        InitializeComponent();
        ViewModel.AttachPage(this);
        On<iOS>().SetUseSafeArea(true);
        // Sent before registering, so this page never receives its own resume message.
        _ = StrongReferenceMessenger.Default.Send(new ResumeCurrentRiskTimerMessage());
        // Strong reference: the page stays registered until it is explicitly unregistered.
        StrongReferenceMessenger.Default.Register(this);
    }
}
