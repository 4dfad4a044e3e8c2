// Stand-in for the maker's framework Freed.Core: the application base with its IoC registration
// helpers and start, translations, the local item store and small shared types.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using global::Freed.Core.Attributes;
using global::Freed.Core.BL.Contracts;
using global::Freed.Core.Services;
using global::Freed.Core.Services.Platform;
using Microsoft.Maui.Storage;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using FreedModules = global::Freed.Core.Modules.Modules;

namespace Freed.Core
{
    public interface IFreedApplication
    {
        Task ModulesTask { get; }
    }

    public interface ITranslatable
    {
    }

    [Flags]
    public enum PermissionType
    {
        None = 0,
        Location = 1,
        Notifications = 2
    }

    public enum KeyboardType
    {
        Text,
        Email,
        Integer,
        Number,
        Decimal,
        Phone,
        Password
    }

    public enum SectionsLoadPosition
    {
        BeforeData,
        Batch,
        None
    }

    /// <summary>
    /// The app: owns the container, registers the services, loads the modules and shows TSplash.
    /// The platform creates it, then calls Initialize and Start.
    /// </summary>
    public abstract class BaseApplication<TSplash, TTranslation> : IFreedApplication, IMvxApplication
        where TSplash : IMvxViewModel
        where TTranslation : class, ITranslation
    {
        protected BaseApplication()
        {
            MvvmCross.Mvx.IoCProvider ??= new MvxIoCContainer();
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IFreedApplication>(this);
            StringHelper.Lookup = (key, language) => TranslationController<TTranslation>.Instance.Find(key, language);
        }

        protected abstract Assembly GetCoreAssembly();

        public virtual string TranslationFileName => null;

        public virtual bool ShouldLoadLocalTranslations => true;

        public Task ModulesTask { get; private set; } = Task.CompletedTask;

        public void Initialize()
        {
            CoreConfigurationAttribute.Current = GetType().GetCustomAttribute<CoreConfigurationAttribute>(true);
            FreedModules.SetCoreAssembly(GetCoreAssembly());
            RegisterSingletons();
            AutoRegisterServices();
            ModulesTask = Task.Run(() => FreedModules.Load(GetModuleTypes().Concat(GetPlatFormModuleTypes())));
        }

        public void Start() => StartApp();

        protected virtual void StartApp() => MvvmCross.Mvx.IoCProvider.Resolve<IFreedNavigationService>().Navigate<TSplash>();

        protected virtual Type[] GetModuleTypes() => [];

        protected virtual Type[] GetPlatFormModuleTypes() => [];

        public virtual void AutoRegisterServices()
        {
        }

        /// <summary>
        /// Registers the framework services the platform has not registered already.
        /// </summary>
        protected virtual void RegisterSingletons()
        {
            RegisterDefault<IPreferences>(() => new PreferencesStore());
            RegisterDefault<IFreedNavigationService>(() => new NavigationService());
            RegisterDefault<IDialogService>(() => new DialogService());
            RegisterDefault<IInteractionsService>(() => new InteractionsService());
            RegisterDefault<IPlatformService>(() => new PlatformService());
        }

        private static void RegisterDefault<T>(Func<T> create) where T : class
        {
            if (!MvvmCross.Mvx.IoCProvider.CanResolve<T>())
                MvvmCross.Mvx.IoCProvider.RegisterSingleton(create());
        }

        protected void Register<T>() where T : class => MvvmCross.Mvx.IoCProvider.RegisterSingleton(Construct<T>());

        protected void Register<T>(T instance) where T : class => MvvmCross.Mvx.IoCProvider.RegisterSingleton(instance);

        protected void Register<TInterface, TImpl>() where TInterface : class where TImpl : class, TInterface =>
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<TInterface>(Construct<TImpl>());

        protected void RegisterLazy<T>() where T : class => MvvmCross.Mvx.IoCProvider.LazyConstructAndRegisterSingleton<T, T>();

        protected void RegisterLazy<TInterface, TImpl>() where TInterface : class where TImpl : class, TInterface =>
            MvvmCross.Mvx.IoCProvider.LazyConstructAndRegisterSingleton<TInterface, TImpl>();

        protected T Construct<T>() where T : class => MvvmCross.Mvx.IoCProvider.IoCConstruct<T>();
    }

    public static class DependencyResolver
    {
        public static T Resolve<T>() where T : class => MvvmCross.Mvx.IoCProvider.Resolve<T>();
    }

    /// <summary>
    /// The local item store, keyed by type and Id; saving replaces items with the same Id.
    /// </summary>
    public static class Database
    {
        private static readonly ConditionalWeakTable<IMvxIoCProvider, ConcurrentDictionary<Type, ConcurrentDictionary<string, object>>> Stores = new();

        /// <summary>
        /// Each app (container) has its own store, as each install has its own files.
        /// </summary>
        private static ConcurrentDictionary<Type, ConcurrentDictionary<string, object>> Tables => Stores.GetOrCreateValue(MvvmCross.Mvx.IoCProvider);

        public static void SaveItems<T>(T[] items) where T : IEntity
        {
            var table = Tables.GetOrAdd(typeof(T), _ => new());
            var id = typeof(T).GetProperty("Id");
            foreach (var item in items)
                table[id?.GetValue(item)?.ToString() ?? Guid.NewGuid().ToString()] = item;
        }

        internal static IEnumerable<T> GetItems<T>() =>
            Tables.TryGetValue(typeof(T), out var table) ? table.Values.OfType<T>().ToArray() : [];
    }

    public static class DataCache
    {
        public static IEnumerable<T> GetItems<T>() => Database.GetItems<T>();
    }

    /// <summary>
    /// The cached translation rows, indexed by key and language until Reset.
    /// </summary>
    public class TranslationController<T> where T : class, ITranslation
    {
        private T[] _translations;
        private Dictionary<(string, string), string> _index;

        private static readonly ConditionalWeakTable<IMvxIoCProvider, TranslationController<T>> Instances = new();

        public static TranslationController<T> Instance => Instances.GetOrCreateValue(MvvmCross.Mvx.IoCProvider);

        public T[] GetTranslations() => _translations ??= Database.GetItems<T>().ToArray();

        public void Reset()
        {
            _translations = null;
            _index = null;
        }

        internal string Find(string key, string language)
        {
            var index = _index ??= GetTranslations()
                .GroupBy(t => (t.Key, t.LanguageCode))
                .ToDictionary(g => g.Key, g => g.Last().Value);
            return index.TryGetValue((key, language), out var value) ? value : null;
        }
    }

    public static class StringHelper
    {
        internal static Func<string, string, string> Lookup { get; set; }

        /// <summary>
        /// The text of a key in a language, the current one by default; the key itself when there
        /// is none, so a missing text shows.
        /// </summary>
        public static string Translate(this string key, string languageCode = null)
        {
            languageCode ??= CoreConfigurationAttribute.CurrentLanguage;
            return Lookup?.Invoke(key, languageCode) ?? key;
        }

        /// <summary>
        /// Fills every T_ string property: [Translate("key")] names the key, otherwise it is the
        /// declaring screen's "Area_Screen_Name" (a view model), "Common_Name" (this framework) or
        /// "ClassName_Name".
        /// </summary>
        public static void SetTranslations(this ITranslatable target)
        {
            foreach (var type in Hierarchy(target.GetType()))
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!property.Name.StartsWith("T_") || property.PropertyType != typeof(string) || property.SetMethod == null)
                    continue;
                var key = property.GetCustomAttribute<TranslateAttribute>()?.Key ?? TranslationKey(type, property.Name.Substring(2));
                property.SetValue(target, key.Translate());
            }
        }

        private static IEnumerable<Type> Hierarchy(Type type)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
                yield return type;
        }

        internal static string TranslationKey(Type type, string name)
        {
            var typeName = type.IsGenericType ? type.FullName.Substring(0, type.FullName.IndexOf('`')) : type.FullName;
            const string viewModels = ".ViewModels.";
            if (typeName.StartsWith("Freed."))
                return "Common_" + name;
            var index = typeName.IndexOf(viewModels, StringComparison.Ordinal);
            if (index < 0)
                return type.Name + "_" + name;
            return typeName.Substring(index + viewModels.Length).Replace("ViewModel", string.Empty).Replace('.', '_') + "_" + name;
        }
    }

    public static class ModulesUtils
    {
        /// <summary>
        /// The text of an embedded resource whose name ends with resourceName; null when missing.
        /// </summary>
        public static string GetEmbeddedResource(string resourceName, string assemblyFullName)
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == assemblyFullName)
                ?? Assembly.Load(new AssemblyName(assemblyFullName));
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(resourceName));
            if (name == null)
                return null;
            using var reader = new StreamReader(assembly.GetManifestResourceStream(name)!);
            return reader.ReadToEnd();
        }
    }

    /// <summary>
    /// The CMS sync. Its server cannot be reached here, so a sync brings nothing new.
    /// </summary>
    public abstract class BaseCmsModule<TConfiguration> where TConfiguration : Attribute
    {
        public static Task SyncCms() => Task.CompletedTask;
    }
}
