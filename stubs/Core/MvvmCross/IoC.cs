// Stand-in for MvvmCross's IoC (Mvx.IoCProvider): singletons, lazy singletons and constructor
// injection, internal classes included.
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; }
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void RegisterSingleton(Type type, object instance);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
    }

    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Lazy<object>> _registrations = new();

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Lazy<object> entry;
            // An unregistered type throws InvalidOperationException in this stub, unlike
            // MvvmCross, which throws its own MvxIoCResolveException.
            lock (_registrations)
                if (!_registrations.TryGetValue(type, out entry))
                    throw new InvalidOperationException($"No registration for {type.FullName}");
            return entry.Value;
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = CanResolve<T>() ? Resolve<T>() : null;
            return resolved != null;
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_registrations)
                return _registrations.ContainsKey(type);
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class => RegisterSingleton(typeof(TInterface), instance);

        public void RegisterSingleton(Type type, object instance)
        {
            lock (_registrations)
                _registrations[type] = new Lazy<object>(instance);
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            lock (_registrations)
                _registrations[typeof(TInterface)] = new Lazy<object>(() => IoCConstruct(typeof(TType)), LazyThreadSafetyMode.ExecutionAndPublication);
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Uses the constructor with the most parameters; each parameter is resolved from the
        /// container, an optional one that cannot be resolved takes its default.
        /// </summary>
        public object IoCConstruct(Type type)
        {
            // This stub also picks non-public constructors, preferring public ones, whereas
            // MvvmCross considers only public constructors and throws MvxIoCResolveException for a
            // type that has none.
            var constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(c => c.IsPublic).ThenByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType) || !p.HasDefaultValue ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }
    }
}
