/*
 * Sets up the abstract app over BaseApplication. The constructor points Modules at the concrete
 * subclass's assembly and registers FirebaseService and the app itself. StartApp adds two helpers
 * before the base start runs. RegisterSingletons runs the base registrations first, then adds
 * connectivity, environment, token, API and service types, most of them lazily. GetModuleTypes
 * lists four module types, AutoRegisterServices does nothing, and translations come from
 * "Translates.json" with local translations switched off.
 */
using System;
using System.Reflection;
using Freed.Core;
using Freed.Core.Common;
using Freed.Core.Controllers.Contracts;
using Freed.Core.Services;
using MvvmCross;
using MvvmCross.ViewModels;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Helpers;
using TorbeZo.Core.Services.Auth;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Implementations;
using TorbeZo.Core.Services.Contracts;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core
{
	[CoreConfig]
	[OGSentryConfiguration]
	[OGAzureSync]
	public abstract class Application : BaseApplication<SplashViewModel, Translation>
	{
		protected abstract override Assembly GetCoreAssembly();
		public override string TranslationFileName => "Translates.json";
		public override bool ShouldLoadLocalTranslations => false;
		protected Application()
		{
			// GetType() gives the runtime type, so this is the assembly of the concrete subclass,
			// which may differ from the assembly declaring this abstract class.
			Modules.SetCoreAssembly(GetType().Assembly);

			Register<FirebaseService>();
			Register<Application>(this);
		}
		protected override void StartApp()
		{
			Register<CmsHelper>();
			Register<StartupHelper>();
			base.StartApp();
		}
		protected override Type[] GetModuleTypes()
		{
			return new[]
			{
				typeof(Freed.Core.Sentry.FreedSentry),
				typeof(Freed.Core.DL.FileBase),
				typeof(Freed.Core.Freed.Core.SAL.AzureCms),
				typeof(Freed.Core.Firebase.Analytics.FreedFirebaseAnalytics),
				
            };
		}

		public override void AutoRegisterServices()
		{
		}

		protected override void RegisterSingletons()
		{
			base.RegisterSingletons();

			Register<ConnectivityService>();
			Register<EnvironmentService>();

			RegisterLazy<IAuthApi, AuthApi>();
			Register<ITokenHolder, TokenHolder>();

			RegisterLazy<INotificationApi, NotificationApi>();
			// One NotificationService instance is constructed and handed to both registrations, so
			// its own type and INotificationController are registered with the same object.
			var notificationService = Construct<NotificationService>();
			Register(notificationService);
			Register<INotificationController>(notificationService);

			RegisterLazy<IAccountApi, AccountApi>();
			RegisterLazy<IPointsApi, PointsApi>();
			RegisterLazy<IMessageApi, MessageApi>();
			RegisterLazy<ILocationsApi, LocationsApi>();
			RegisterLazy<ICmsApi, CmsApi>();

			RegisterLazy<LoginService>();
			RegisterLazy<PointsService>();
			RegisterLazy<MessagesService>();
			RegisterLazy<FuelingLocationService>();
			RegisterLazy<CmsService>();
			RegisterLazy<PermissionService>();
			RegisterLazy<FilterService>();

			// Same pattern as the notification service: one GeolocationService object backs both
			// its own type and IAppControllerService.
			var geoService = Construct<GeolocationService>();
			Register(geoService);
			Register<IAppControllerService>(geoService);

			Register<PointsHelper>();
		}
	}
}
