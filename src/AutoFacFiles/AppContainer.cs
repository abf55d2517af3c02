/*
 * Builds one Autofac container holding the app's page models and services, and resolves objects
 * from it. The constructor registers page models first, then services, then builds. The built
 * container is kept in a static field, so all AppContainer instances share the container built by
 * the most recent constructor call. Resolve needs a constructor to have run first. Page models
 * registered without SingleInstance get a new object on every resolve. Those marked
 * SingleInstance, and every service, are created once and shared for the container's lifetime.
 */
namespace BrasaNix.AutoFacFiles
{
    using Autofac;

    using BrasaNix.Services;
    using BrasaNix.ViewModels;
    using Plugin.LocalNotification;
    using Realms;

    public class AppContainer
    {
        #region Fields

        public AppContainer()
        {
            var builder = new ContainerBuilder();

            // Register dependencies, in order of construction.
            this.RegisterModels(builder);
            this.RegisterServices(builder);

            // Build turns the registrations into an immutable container, so every type has to be
            // registered on the builder before this line.
            container = builder.Build();
        }

        /// <summary>
        /// Static rather than per instance: each new AppContainer overwrites it, and every
        /// instance's Resolve reads the same field.
        /// </summary>
        private static IContainer container;
        #endregion Fields

        #region Methods

        /// <summary>
        /// Autofac throws if T was never registered. Services can be resolved only by their
        /// interface type, because RegisterServices exposes them only through As.
        /// </summary>
        public T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        /// <summary>
        /// Non-generic form for callers that have only a runtime Type, such as a type chosen by
        /// route or reflection.
        /// </summary>
        public object Resolve(Type type)
        {
            return container.Resolve(type);
        }

        /// <summary>
        /// RegisterType with no As registers each page model under its own concrete type. Callers
        /// resolve the class itself. By default Autofac creates a new instance per dependency
        /// unless SingleInstance is added.
        /// </summary>
        private void RegisterModels(ContainerBuilder builder)
        {
            builder.RegisterType<SearchPageModel>();
            builder.RegisterType<OnboardingPageModel>();
            builder.RegisterType<FeedbackPageModel>();
            builder.RegisterType<FireProhibitionPageModel>();
            builder.RegisterType<RiskLevelExplanationPopupPageModel>();
            builder.RegisterType<MapExplanationLevelsPageModel>();
            builder.RegisterType<LocationPermissionExplanationPopupPageModel>().SingleInstance();
            builder.RegisterType<MapPageModel>().SingleInstance();
            builder.RegisterType<FAQPageModel>();
            builder.RegisterType<AboutPageModel>().SingleInstance();
            builder.RegisterType<SettingsPageModel>().SingleInstance();
            builder.RegisterType<ContactPageModel>().SingleInstance();
            builder.RegisterType<FactsPageModel>();
            builder.RegisterType<MoviesPageModel>();
            builder.RegisterType<SearchFactsPageModel>();
            builder.RegisterType<FavoritesPageModel>().SingleInstance();
            builder.RegisterType<HowItsDoneDetailPageModel>();
            builder.RegisterType<AboutTabPageModel>().SingleInstance();
            builder.RegisterType<MoreTabPageModel>().SingleInstance();
            builder.RegisterType<OverviewPageModel>().SingleInstance();
            builder.RegisterType<FavoritesPageModel>().SingleInstance();
            builder.RegisterType<DidYouKnowPageModel>();
            builder.RegisterType<HowItsDonePageModel>();
            builder.RegisterType<LoadingPopupPageModel>().SingleInstance();
            builder.RegisterType<OfflineStartPageModel>().SingleInstance();
            builder.RegisterType<ActivityExplanationPageModel>();
            builder.RegisterType<ActivityExplanationDetailsPageModel>().SingleInstance();
            builder.RegisterType<FAQDetailPageModel>();
            builder.RegisterType<MoviesDetailPageModel>();
            builder.RegisterType<DidYouKnowDetailPageModel>();
            builder.RegisterType<NoticePageModel>();
            builder.RegisterType<OverviewForecastPageModel>();
            builder.RegisterType<MapForecastPageModel>();
            builder.RegisterType<OverviewHourlyForecastPageModel>();
            builder.RegisterType<ForecastExplanationPopupPageModel>();
            builder.RegisterType<FWIDayExplanationPageModel>().SingleInstance();
            builder.RegisterType<WeighedTogetherExplanationPageModel>().SingleInstance();
            builder.RegisterType<PopupPageModel>().SingleInstance();
            // RegisterInstance hands over the existing MopupService.Instance object. Autofac never
            // constructs IPopupNavigation itself, so every resolve returns that same object.
            builder.RegisterInstance<Mopups.Interfaces.IPopupNavigation>(Mopups.Services.MopupService.Instance);
        }

        /// <summary>
        /// Each service is registered under its interface, and SingleInstance gives one shared
        /// object per container. Anything that depends on, for example, INavigationService receives
        /// the same instance every time.
        /// </summary>
        private void RegisterServices(ContainerBuilder builder)
        {
            builder.RegisterType<DialogService>().As<IDialogService>().SingleInstance();
            builder.RegisterType<WebService>().As<IWebService>().SingleInstance();
            builder.RegisterType<LoadingService>().As<ILoadingService>().SingleInstance();
            builder.RegisterType<DatabaseService>().As<IDatabaseService>().SingleInstance();
            builder.RegisterType<LocationService>().As<ILocationService>().SingleInstance();
            builder.RegisterType<Platforms.PlatformService>().As<IPlatformService>().SingleInstance();
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            builder.RegisterType<ExternalInteractionService>().As<IExternalInteractionService>().SingleInstance();
            builder.RegisterType<RecentSearchService>().As<IRecentSearchService>().SingleInstance();
            builder.RegisterType<LocationPermissionExplanationPopupService>().As<ILocationPermissionExplanationPopupService>().SingleInstance();
            builder.RegisterType<NotificationService>().As<INotificationService>().SingleInstance();
            builder.RegisterType<PushNotificationService>().As<IPushNotificationService>().SingleInstance();
        }
        #endregion Methods

    }
}
