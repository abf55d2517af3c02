/*
 * Handles the contact page's two actions: composing an email to the address held in AppResources,
 * and navigating to the feedback page. Both commands are built anew each time their property is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels;

public class ContactPageModel : BaseViewModel
{
    INavigationService _navigationService;

    public ContactPageModel(INavigationService navigationService)
    {
        _navigationService = navigationService;
    }

    public ICommand OpenEmailLinkCommand =>
        new Command(async () => await OpenEmailLinkAsync());

    public ICommand OpenFeedbackCommand =>
        new Command(async () => await OpenFeedbackAsync());

    public override void PageAppearing()
    {
        base.PageAppearing();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }

    async Task OpenEmailLinkAsync()
    {
        // send email
        List<string> emailaddress = new()
        {
            AppResources.brasanix_email
        };
        // The recipient list holds the single localized contact address.
        await SendEmail(emailaddress);
    }

    async Task OpenFeedbackAsync()
    {
        await _navigationService.NavigateToAsync(Route.Feedback);
    }

    /// <summary>
    /// Opens the device mail composer with only the recipients filled in. A device without email
    /// support, or any other failure, is caught and ignored, so the caller sees no error and no
    /// composer opens.
    /// </summary>
    public async Task SendEmail(List<string> recipients)
    {
        try
        {
            var message = new EmailMessage
            {
                To = recipients
            };

            await Email.ComposeAsync(message);
        }
        catch (FeatureNotSupportedException fbsEx)
        {
            // Not supported on device; handle as necessary.
        }
        catch (Exception ex)
        {
            // Some other error has occurred.
        }
    }
}
