/*
 * Opens links, maps, the app store and the system share sheet from the app. Most entry points hand
 * a native app link and a web link to OpenAsync. OpenAsync launches the app link first, falls back
 * to the web link, and shows a broken-link alert when neither opens. Store links are picked per
 * platform at call time.
 */
using System;
using System.Threading.Tasks;
using BrasaNix.Resources.Translations;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;

namespace BrasaNix.Services
{
    public class ExternalInteractionService : IExternalInteractionService
    {
        public ExternalInteractionService()
        {
        }

        public async Task OpenURI(string uri)
        {
            // An empty web uri means that if the app link fails, there is no fallback and the
            // broken-link alert is shown.
            await OpenAsync(uri, "");
        }

        public async Task ShareOnSocialMedia(string path)
        {
            // The file at path is offered through the system share sheet with a fixed title.
            var file = new ShareFile(path);
            await Share.RequestAsync(new ShareFileRequest
            {
                File = file,
                Title = "SELROZO | BrasaNix"
            });
        }

        public async Task OpenFacebookLinkAsync()
        {
            var applink = "fb://page?id=000000000000";
            var weblink = "https://www.facebook.com/MSBse/";
            await OpenAsync(applink, weblink);
        }

        public async Task OpenMapsAsync(Microsoft.Maui.Devices.Sensors.Location location)
        {
            // The location is handed to the platform's maps app.
            await Map.OpenAsync(location);
        }

        public async Task OpenInstagramLinkAsync()
        {
            var applink = "instagram://user?username=safetyaccount";
            var weblink = "https://www.instagram.com/safetyaccount/";
            await OpenAsync(applink, weblink);
        }

        public async Task OpenTwitterLinkAsync()
        {
            var applink = "twitter://user?user_id=MSBse";
            var weblink = "https://twitter.com/MSBse";
            await OpenAsync(applink, weblink);
        }

        public async Task OpenYoutubeAsync(string videoId)
        {
            // This link has no scheme, so OpenAsync turns it into an http URI before launching it.
            var applink = "youtu.be/" + videoId;
            var weblink = "https://www.youtube.com/watch?v=" + videoId;
            await OpenAsync(applink, weblink);
        }

        public async Task OpenStoreAsync()
        {
            // iOS gets the iOS store links, and every other platform gets the Android ones.
            var appLink = DeviceInfo.Current.Platform == DevicePlatform.iOS ? Constants.URI.IOSAppStore : Constants.URI.AndroidAppStore;
            var webLink = DeviceInfo.Current.Platform == DevicePlatform.iOS ? Constants.URI.IOSAppStoreWeb : Constants.URI.AndroidAppStoreWeb;

            await OpenAsync(appLink, webLink);
        }

        async Task OpenAsync(string appUri, string webUri)
        {
            // Any string containing "http" is left as it is. Others go through UriBuilder, which
            // keeps an existing scheme such as a custom app scheme and adds http when there is
            // none; e.g. "youtu.be/abc" becomes an http URI with host youtu.be.
            if (!appUri.Contains("http"))
            {
                var uri = new UriBuilder(appUri ?? "").Uri;
                appUri = uri.ToString();
            }

            var canOpenNativeUri = await Launcher.CanOpenAsync(appUri);

            try
            {
                // The native link is tried first, whatever CanOpenAsync returned. An exception or a
                // launcher that reports failure leads to the web link.
                if (!await Launcher.OpenAsync(appUri))
                    throw new InvalidOperationException("Could not open " + appUri);
            }
            catch (Exception)
            {
                // try opening the app store link/web uri
                var canOpenExternalUri = !string.IsNullOrEmpty(webUri) && await Launcher.CanOpenAsync(webUri);
                // The web link is tried only when it is non-empty and the launcher reports it can
                // open it.
                if (canOpenExternalUri)
                {
                    await Launcher.OpenAsync(webUri);
                }

                if (!canOpenExternalUri)
                {
                    // Reached when webUri is empty or cannot be opened. The alert is shown on the
                    // current application's MainPage.
                    await Application.Current.MainPage.DisplayAlert("Bruten länk", "Det gick inte att öppna länken", "OK");
                }
            }
        }
    }
}
