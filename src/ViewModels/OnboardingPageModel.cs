/*
 * Drives an onboarding carousel of five fixed pages built from translated resources and image
 * constants. The constructor's order matters: the default button text is set, then Items is
 * filled, then the skip command is created, and only then is SetAutomationText called, because
 * that method reads Items[Position]. Position is the shared state: its setter raises the change
 * and switches the skip button between "next" and "get started". The skip command either advances
 * Position or, on the last page, pops the modal. The accessibility texts are refreshed only by the
 * constructor and the skip command, not by the Position setter.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels
{
    public class OnboardingPageModel : BaseCollectionViewModel<Onboarding>
    {
        /// <summary>
        /// Zero-based index into Items; SetAutomationText and LastPositionReached assume it stays
        /// within 0 to Items.Count - 1.
        /// </summary>
        private int position;
        private string skipButtonText;

        private string automationHelpText;
        private string indicatorHelpText;

        public Command CloseButtonCommand { get; set; }
        public Command SwipeCommand { get; set; }

        public string AutomationHelpText
        {
            get => automationHelpText;
            set
            {
                automationHelpText = value; 
                OnPropertyChanged(nameof(AutomationHelpText));
            }
        }

        public string IndicatorHelpText
        {
            get => indicatorHelpText;
            set
            {
                indicatorHelpText = value; 
                OnPropertyChanged(nameof(IndicatorHelpText));
            }
        }

        public OnboardingPageModel()
        {
            ConfigureCommands();
            // Set directly because position already starts at 0 without the setter running, so
            // UpdateSkipButtonText has not picked a label yet.
            SetSkipButtonText(AppResources.onboarding_next);
            InitializeOnBoarding();
            InitializeSkipCommand();
            // Must run after InitializeOnBoarding, since it indexes Items with Position.
            SetAutomationText();
        }

        private void ConfigureCommands()
        {
            CloseButtonCommand = new Command(async () => await CloseButtonPressed());
            SwipeCommand = new Command(async () => await SwipeCloseCheck());
        }

        private Task SwipeCloseCheck()
        {
            // The swipe command closes onboarding only when Position is 0 at the moment it runs;
            // on any other page it does nothing.
            if (Position == 0)
            {
                ExitOnBoarding();
            }
            return Task.CompletedTask;
        }

        private Task CloseButtonPressed()
        {
            ExitOnBoarding();
            return Task.CompletedTask;
        }

        private void SetSkipButtonText(string skipButtonText) => SkipButtonText = skipButtonText;

        private void InitializeOnBoarding()
        {
            Items = new ObservableCollection<Onboarding>
            {
                new Onboarding()
                {
                    Title = AppResources.onboarding_first_title,
                    Text = AppResources.onboarding_first_text,
                    Image = Constants.Images.Onboarding.screen1,
                    AltText = AppResources.onboarding_first_alttext
                },

                new Onboarding()
                {
                    Title = AppResources.onboarding_second_title,
                    Text = AppResources.onboarding_second_text,
                    Image = Constants.Images.Onboarding.screen2,
                    AltText = AppResources.onboarding_second_alttext
                },

                new Onboarding()
                {
                    Title = AppResources.onboarding_third_title,
                    Text = AppResources.onboarding_third_text,
                    Image = Constants.Images.Onboarding.screen3,
                    AltText = AppResources.onboarding_third_alttext
                },

                new Onboarding()
                {
                    Title = AppResources.onboarding_fourth_title,
                    Text = AppResources.onboarding_fourth_text,
                    Image = Constants.Images.Onboarding.screen4,
                    AltText = AppResources.onboarding_fourth_alttext
                },

                new Onboarding()
                {
                    Title = AppResources.onboarding_fifth_title,
                    Text = AppResources.onboarding_fifth_text,
                    Image = Constants.Images.Onboarding.screen5,
                    AltText = AppResources.onboarding_fifth_alttext
                },
            };
        }

        private void InitializeSkipCommand()
        {
            // On the last page, index 4 of five, the command closes onboarding. Otherwise it
            // advances one page, for example from 0 to 1.
            SkipCommand = new Command(() =>
            {
                if (LastPositionReached())
                {
                    ExitOnBoarding();
                    return;
                }

                MoveToNextPosition();
            });
        }

        private static void ExitOnBoarding()
        {
            // Closes onboarding by popping the topmost modal page from the current Shell's
            // navigation stack.
            Shell.Current.Navigation.PopModalAsync();
        }

        private void MoveToNextPosition()
        {
            // Going through the setter also runs UpdateSkipButtonText, so stepping from index 3 to
            // 4 turns the button into "get started".
            Position = Position + 1;
            SetAutomationText();
        }

        private void SetAutomationText()
        {
            // The page model supplies the combined title-and-text string that screen readers
            // announce for the visible page.
            var model = Items[Position];
            AutomationHelpText = $"{model.Title}. {model.Text}";
            
            // For example, Position 1 with five items gives "Sida 2 av 5".
            IndicatorHelpText = $"Sida {Position + 1} av {Items.Count}";
        }

        private bool LastPositionReached()
        {
            // True only at the final index; with five items, that is Position 4.
            return Position == Items.Count - 1;
        }

        public string SkipButtonText
        {
            get => skipButtonText;
            set
            {
                skipButtonText = value;
                OnPropertyChanged(nameof(SkipButtonText));
            }
        }

        public int Position
        {
            get => position;
            set
            {
                // Every assignment, including one made by the carousel itself, re-evaluates the
                // skip button label.
                position = value;
                OnPropertyChanged(nameof(Position));
                UpdateSkipButtonText();
            }
        }

        private void UpdateSkipButtonText()
        {
            // Going back from the last page restores the "next" label, because the label is
            // recomputed on every Position change.
            if (LastPositionReached())
            {
                SetSkipButtonText(AppResources.onboarding_get_started);
                return;
            }

            SetSkipButtonText(AppResources.onboarding_next);
        }

        public ICommand SkipCommand { get; private set; }
    }
}
