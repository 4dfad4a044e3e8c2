// Stand-in for Freed.Core's modules (Sentry, file store, Azure CMS, Firebase analytics), its
// configuration attributes and its controller contracts. The outside services behind the modules
// cannot be reached here: the modules keep what they are given.
using System.Reflection;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Freed.Core.Modules
{
    public interface IAppCenterModule
    {
        void TrackError(Exception exception, IDictionary<string, string> properties = null);
    }

    public static class Modules
    {
        private static readonly List<object> Loaded = new();

        /// <summary>
        /// No AppCenter module is loaded by this app, so this stays null.
        /// </summary>
        public static IAppCenterModule AppCenter => GetModule<IAppCenterModule>();

        /// <summary>
        /// The platform's assembly; nothing here reads it.
        /// </summary>
        public static void SetCoreAssembly(Assembly assembly)
        {
        }

        public static T GetModule<T>() where T : class
        {
            lock (Loaded)
                return Loaded.OfType<T>().FirstOrDefault();
        }

        internal static void Load(IEnumerable<Type> moduleTypes)
        {
            lock (Loaded)
                Loaded.Clear();
            foreach (var type in moduleTypes)
            {
                var module = Activator.CreateInstance(type);
                lock (Loaded)
                    Loaded.Add(module);
            }
        }
    }
}

namespace Freed.Core.Sentry
{
    /// <summary>
    /// The Sentry module; its server cannot be reached, so events go nowhere.
    /// </summary>
    public class FreedSentry
    {
        public void ConfigureScope(Action<global::Sentry.Scope> configure) => global::Sentry.SentrySdk.ConfigureScope(configure);
    }
}

namespace Freed.Core.Sentry.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SentryConfigurationAttribute : Attribute
    {
        public Func<string> DnsFunc { get; set; }

        public Func<string> EnvironmentFunc { get; set; }
    }
}

namespace Freed.Core.DL
{
    /// <summary>
    /// The store module behind Database.
    /// </summary>
    public class FileBase
    {
    }
}

namespace Freed.Core.Freed.Core.SAL
{
    /// <summary>
    /// The Azure CMS module.
    /// </summary>
    public class AzureCms
    {
    }
}

namespace Freed.Core.Firebase.Analytics
{
    /// <summary>
    /// Keeps the analytics events it is given, and the consent.
    /// </summary>
    public class FreedFirebaseAnalytics
    {
        public List<(string Name, IDictionary<string, object> Parameters)> Events { get; } = new();

        public bool Consent { get; private set; }

        public void SetConsent(bool consent) => Consent = consent;

        public void LogEvent(string name, IDictionary<string, object> parameters = null)
        {
            lock (Events)
                Events.Add((name, parameters ?? new Dictionary<string, object>()));
        }
    }
}

namespace Freed.Core.Controllers.Contracts
{
    public interface IAppControllerService
    {
    }

    public interface INotificationController
    {
    }

    public interface IPlatformNotificationController
    {
        /// <summary>
        /// The platform's push token; null while there is none.
        /// </summary>
        Task<string> GetToken();
    }
}

namespace Freed.Core.Attributes
{
    using global::Freed.Core.Services;
    using global::Freed.Core.ViewModels;

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class CoreConfigurationAttribute : Attribute
    {
        public CoreConfigurationAttribute(bool enabled, string defaultLanguageId) => DefaultLanguageId = defaultLanguageId;

        public string DefaultLanguageId { get; }

        public Func<string> LanguageIdRetreiver { get; set; }

        public bool DialogsShouldWaitForDialog { get; set; }

        internal static CoreConfigurationAttribute Current { get; set; }

        internal static string CurrentLanguage => Current?.LanguageIdRetreiver?.Invoke() ?? Current?.DefaultLanguageId;
    }

    /// <summary>
    /// Puts a view model in the tab bar of the tab host whose GroupName matches.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TabViewModelAttribute(int tabIndex, bool isDefault, string groupName) : Attribute
    {
        public int TabIndex { get; } = tabIndex;

        public bool IsDefault { get; } = isDefault;

        public string GroupName { get; } = groupName;

        public string TabIconName { get; set; }

        public string TabSelectedIconName { get; set; }

        /// <summary>
        /// The live view model of this tab.
        /// </summary>
        public ViewModel ViewModel => MvvmCross.Mvx.IoCProvider?.Resolve<IFreedNavigationService>().GetViewModels<ViewModel>()
            .LastOrDefault(vm => vm.GetType().GetCustomAttribute<TabViewModelAttribute>(true) is { } a && a.GroupName == GroupName && a.TabIndex == TabIndex);
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class AzureCmsConfigurationAttribute(string appId, object settings, Type[] dataTypes) : Attribute
    {
        public string AppId { get; } = appId;

        public bool AllowCompleteSync { get; set; }

        public Type DatabaseType { get; set; }

        public Type[] DataTypes { get; set; } = dataTypes;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class TranslateAttribute(string key) : Attribute
    {
        public string Key { get; } = key;
    }

    /// <summary>
    /// Shows the view model as a dialog; a tap on the backdrop closes it when allowed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class DialogAttribute : Attribute
    {
        public bool CanCloseOnBackground { get; set; }
    }
}
