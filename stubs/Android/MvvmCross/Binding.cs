// Stand-in for MvvmCross data binding: binding contexts, fluent binding sets, value converters.
// A binding copies a source path of the DataContext onto a view property, follows
// PropertyChanged on every step of the path, and writes back from views that raise
// PropertyChanged themselves unless it is OneWay.
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxAndroidBindingContext
    {
        private object _dataContext;
        private readonly List<Binding> _bindings = new();

        internal event Action DataContextChanged;

        internal void Add(Binding binding) => _bindings.Add(binding);

        /// <summary>
        /// Stops every binding made on this context so far.
        /// </summary>
        public void ClearAllBindings()
        {
            foreach (var binding in _bindings)
                binding.Dispose();
            _bindings.Clear();
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                DataContextChanged?.Invoke();
            }
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static void CreateBindingContext(this IMvxBindingContextOwner owner) => owner.BindingContext = new MvxBindingContext();

        public static void ClearAllBindings(this IMvxBindingContextOwner owner) => owner.BindingContext?.ClearAllBindings();

        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget owner)
            where TTarget : class, IMvxBindingContextOwner => new(owner);
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> : IDisposable where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget _owner;
        private readonly List<IBindingDescription> _descriptions = new();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner) => _owner = owner;

        public MvxFluentBindingDescription<TChild, TSource> Bind<TChild>(TChild target)
        {
            var description = new MvxFluentBindingDescription<TChild, TSource>(target);
            _descriptions.Add(description);
            return description;
        }

        public void Apply()
        {
            var context = _owner.BindingContext as MvxBindingContext ?? throw new InvalidOperationException($"{_owner.GetType().Name} has no binding context");
            foreach (var description in _descriptions)
                if (description.Target != null && description.TargetProperty != null)
                    context.Add(new Binding(context, description));
            _descriptions.Clear();
        }

        /// <summary>
        /// Applies what is not applied yet; the bindings live on with their context.
        /// </summary>
        public void Dispose() => Apply();
    }

    internal interface IBindingDescription
    {
        object Target { get; }
        string TargetProperty { get; }
        string[] SourcePath { get; }
        IMvxValueConverter Converter { get; }
        object ConverterParameter { get; }
        bool? TwoWayMode { get; }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : IBindingDescription
    {
        internal MvxFluentBindingDescription(TTarget target) => Target = target;

        public object Target { get; }
        public string TargetProperty { get; private set; }
        public string[] SourcePath { get; private set; } = [];
        public IMvxValueConverter Converter { get; private set; }
        public object ConverterParameter { get; private set; }
        public bool? TwoWayMode { get; private set; }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            TargetProperty = targetPropertyName;
            return this;
        }

        /// <summary>
        /// Takes the member name the selector reads, so set-only view properties can be named too.
        /// </summary>
        public MvxFluentBindingDescription<TTarget, TSource> For(Func<dynamic, object> targetProperty)
        {
            var recorder = new MemberRecorder();
            targetProperty(recorder);
            return For(recorder.Name);
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePath)
        {
            var path = new List<string>();
            for (var body = sourcePath.Body; body is not ParameterExpression;)
            {
                switch (body)
                {
                    case UnaryExpression unary:
                        body = unary.Operand;
                        break;
                    case MemberExpression member:
                        path.Insert(0, member.Member.Name);
                        body = member.Expression;
                        break;
                    default:
                        throw new NotSupportedException("Binding path " + sourcePath);
                }
            }
            SourcePath = path.ToArray();
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object parameter = null)
        {
            Converter = converter;
            ConverterParameter = parameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion<TConverter>() where TConverter : IMvxValueConverter, new() =>
            WithConversion(new TConverter());

        public MvxFluentBindingDescription<TTarget, TSource> OneWay()
        {
            TwoWayMode = false;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay()
        {
            TwoWayMode = true;
            return this;
        }

        private sealed class MemberRecorder : DynamicObject
        {
            public string Name { get; private set; }

            public override bool TryGetMember(GetMemberBinder binder, out object result)
            {
                Name = binder.Name;
                result = null;
                return true;
            }
        }
    }

    /// <summary>
    /// One live binding, kept up to date on the phone's UI thread.
    /// </summary>
    internal sealed class Binding
    {
        private readonly MvxBindingContext _context;
        private readonly IBindingDescription _description;
        private readonly PropertyInfo _targetProperty;
        private readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> _listening = new();
        private bool _updatingSource;
        private bool _disposed;

        public Binding(MvxBindingContext context, IBindingDescription description)
        {
            _context = context;
            _description = description;
            // A target with no such property throws here. MvvmCross logs a warning and leaves that
            // binding inert.
            _targetProperty = FindProperty(description.Target.GetType(), description.TargetProperty)
                ?? throw new InvalidOperationException($"{description.Target.GetType().Name} has no property {description.TargetProperty}");
            _context.DataContextChanged += OnDataContextChanged;
            if (description.Target is INotifyPropertyChanged target && description.TwoWayMode != false && _targetProperty.CanRead)
                target.PropertyChanged += OnTargetChanged;
            Refresh();
        }

        internal static PropertyInfo FindProperty(Type type, string name) =>
            type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.Name == name)
                .OrderByDescending(p => Depth(p.DeclaringType))
                .FirstOrDefault();

        private static int Depth(Type type)
        {
            var depth = 0;
            for (; type != null; type = type.BaseType)
                depth++;
            return depth;
        }

        private void OnDataContextChanged() => OnUiThread(Refresh);

        public void Dispose()
        {
            _disposed = true;
            _context.DataContextChanged -= OnDataContextChanged;
            if (_description.Target is INotifyPropertyChanged target)
                target.PropertyChanged -= OnTargetChanged;
            OnUiThread(Unlisten);
        }

        /// <summary>
        /// Runs on the UI thread only, so the view and the listeners change on one thread.
        /// </summary>
        private void Refresh()
        {
            Unlisten();
            if (_disposed)
                return;
            var value = _context.DataContext;
            for (var i = 0; i < _description.SourcePath.Length && value != null; i++)
            {
                if (value is INotifyPropertyChanged step)
                {
                    var name = _description.SourcePath[i];
                    PropertyChangedEventHandler handler = (_, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            OnUiThread(Refresh);
                    };
                    step.PropertyChanged += handler;
                    _listening.Add((step, handler));
                }
                value = FindProperty(value.GetType(), _description.SourcePath[i])?.GetValue(value);
            }
            if (_context.DataContext == null)
                return;
            var converted = _description.Converter == null
                ? value
                : _description.Converter.Convert(value, _targetProperty.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            SetTarget(converted);
        }

        private void SetTarget(object value)
        {
            var type = _targetProperty.PropertyType;
            var plain = Nullable.GetUnderlyingType(type) ?? type;
            if (value != null && !type.IsInstanceOfType(value))
                value = value is IConvertible && (plain.IsPrimitive || plain == typeof(string)) ? Convert.ChangeType(value, plain, CultureInfo.InvariantCulture) : null;
            if (value == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                value = Activator.CreateInstance(type);
            _updatingSource = true;
            try
            {
                _targetProperty.SetValue(_description.Target, value);
            }
            finally
            {
                _updatingSource = false;
            }
        }

        private void OnTargetChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_updatingSource || e.PropertyName != _targetProperty.Name || _description.SourcePath.Length == 0)
                return;
            var owner = _context.DataContext;
            for (var i = 0; i < _description.SourcePath.Length - 1 && owner != null; i++)
                owner = FindProperty(owner.GetType(), _description.SourcePath[i])?.GetValue(owner);
            var property = owner == null ? null : FindProperty(owner.GetType(), _description.SourcePath[^1]);
            if (property?.SetMethod == null)
                return;
            var value = _targetProperty.GetValue(_description.Target);
            if (_description.Converter != null)
                value = _description.Converter.ConvertBack(value, property.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == null || property.PropertyType.IsInstanceOfType(value) || Nullable.GetUnderlyingType(property.PropertyType)?.IsInstanceOfType(value) == true)
                property.SetValue(owner, value);
        }

        private static void OnUiThread(Action action)
        {
            if (Phone.Device.IsUiThread)
                action();
            else
                Phone.Device.Post(action);
        }

        private void Unlisten()
        {
            foreach (var (source, handler) in _listening)
                source.PropertyChanged -= handler;
            _listening.Clear();
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContext : MvvmCross.Binding.BindingContext.IMvxBindingContext
    {
    }
}

namespace MvvmCross.Binding.Attributes
{
    /// <summary>
    /// Marks a property that binding clears when it is torn down.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MvxSetToNullAfterBindingAttribute : Attribute
    {
    }
}

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Convert(value is TFrom from ? from : default, targetType, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertBack(value is TTo to ? to : default, targetType, parameter, culture);

        /// <summary>
        /// Here these return default when not overridden. In MvvmCross the base Convert and
        /// ConvertBack throw NotImplementedException.
        /// </summary>
        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) => default;

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture) => default;
    }
}

namespace MvvmCross.Base
{
    internal static class Namespace
    {
    }
}

namespace MvvmCross.Binding
{
    internal static class Namespace
    {
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    internal static class Namespace
    {
    }
}
