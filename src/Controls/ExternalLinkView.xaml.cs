/*
 * Displays an external link whose model, icon name and foreground color are bindable properties;
 * running OpenUriCommand calls OpenUrl, which resolves the external interaction service and opens
 * the bound link model's Href.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;

namespace BrasaNix.Controls
{
    public partial class ExternalLinkView : ContentView
    {
        /// <summary>
        /// All three properties default to null, so LinkModel, IconName and ForegroundColor stay
        /// null until they are bound or set.
        /// </summary>
        public static readonly BindableProperty LinkModelProperty = BindableProperty.Create(nameof(LinkModel), typeof(LinkModel), typeof(ExternalLinkView), defaultValue: default);
        public static readonly BindableProperty IconNameProperty = BindableProperty.Create(nameof(IconName), typeof(string), typeof(ExternalLinkView), defaultValue: default);
        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.Create(nameof(ForegroundColor), typeof(Color), typeof(ExternalLinkView), defaultValue: default);

        /// <summary>
        /// The getter builds a new Command on every read; its async lambda awaits OpenUrl, so
        /// Execute returns before the URI has finished opening.
        /// </summary>
        public ICommand OpenUriCommand => new Command(async () => await OpenUrl());

        public LinkModel LinkModel
        {
            get
            {
                return (LinkModel)(base.GetValue(LinkModelProperty));
            }

            set
            {
                base.SetValue(LinkModelProperty, value);
            }
        }

        public string IconName
        {
            get
            {
                return (string)(base.GetValue(IconNameProperty));
            }

            set
            {
                base.SetValue(IconNameProperty, value);
            }
        }

        public Color ForegroundColor
        {
            get
            {
                return (Color)(base.GetValue(ForegroundColorProperty));
            }

            set
            {
                base.SetValue(ForegroundColorProperty, value);
            }
        }

        public ExternalLinkView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// LinkModel is dereferenced without a null check, so it must be set before OpenUriCommand
        /// executes; the service is resolved on each call rather than kept in a field.
        /// </summary>
        private async Task OpenUrl()
        {
            await ViewModelLocator.Resolve<IExternalInteractionService>().OpenURI(LinkModel.Href);
        }
    }
}
