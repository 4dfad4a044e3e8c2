// The usings and aliases the Android files assume without writing them.
global using Dimensions = TorbeZo.Android.Common.Dimensions;
global using ViewProperties = Freed.Android.UI.ViewProperties;
global using MvvmCross.Binding.BindingContext;
global using Modules = Freed.Core.Modules.Modules;
global using Microsoft.Maui.ApplicationModel;
