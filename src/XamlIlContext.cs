using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    internal static class XamlIlContext
    {
        /// <summary>
        /// The service provider a compiled Populate method builds its styles in. It answers the
        /// file's static providers, itself as the root, parent stack, value target and URI
        /// context, its name scope, and hands every other service on to the parent provider.
        /// </summary>
        public class Context<TTarget> : IServiceProvider, IRootObjectProvider, IAvaloniaXamlIlParentStackProvider,
            IProvideValueTarget, IUriContext
        {
            private readonly IServiceProvider _parentServices;
            private readonly object[] _staticProviders;
            private readonly List<object> _parents = new();

            public Context(IServiceProvider parentServices, object[] staticProviders, string baseUri)
            {
                _parentServices = parentServices;
                _staticProviders = staticProviders;
                BaseUri = new Uri(baseUri);
            }

            public TTarget RootObject { get; set; }
            public object IntermediateRoot { get; set; }
            public object ProvideTargetProperty { get; set; }
            public NameScope AvaloniaNameScope { get; } = new();
            public Uri BaseUri { get; set; }

            object IRootObjectProvider.RootObject => RootObject;
            object IRootObjectProvider.IntermediateRootObject => IntermediateRoot;

            // Innermost first, as the parents are looked up from the value outwards.
            public IEnumerable<object> Parents => Enumerable.Reverse(_parents);
            object IProvideValueTarget.TargetObject => _parents[^1];
            object IProvideValueTarget.TargetProperty => ProvideTargetProperty;

            public void PushParent(object parent) => _parents.Add(parent);
            public void PopParent() => _parents.RemoveAt(_parents.Count - 1);

            public object GetService(Type serviceType)
            {
                var staticProvider = _staticProviders.FirstOrDefault(serviceType.IsInstanceOfType);
                if (staticProvider != null)
                    return staticProvider;
                if (serviceType == typeof(IRootObjectProvider) || serviceType == typeof(IAvaloniaXamlIlParentStackProvider)
                    || serviceType == typeof(IProvideValueTarget) || serviceType == typeof(IUriContext))
                    return this;
                if (serviceType == typeof(INameScope))
                    return AvaloniaNameScope;
                return _parentServices?.GetService(serviceType);
            }
        }
    }

    internal static class XamlIlHelpers
    {
        /// <summary>The target property of every call site: a Setter's Value.</summary>
        public static PropertyInfo SetterValueProperty() => typeof(Setter).GetProperty(nameof(Setter.Value));
    }

    internal class ToggleButtonResources
    {
        public static readonly ToggleButtonResources Singleton = new();
    }

    internal class ExpanderResources
    {
        public static readonly ExpanderResources Singleton = new();
    }

    internal class OverlayBoxResources
    {
        public static readonly OverlayBoxResources Singleton = new();
    }
}
