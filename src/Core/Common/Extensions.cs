/*
 * Helpers for tab state and translation. Enum values become keys of the form TypeName_Name, which
 * Translate then looks up.
 */
using TorbeZo.Core.SAL.Contracts;
using MvvmCross;
using System;
using System.Runtime.InteropServices;
using Freed.Core;
using Freed.Core.Modules;
using Freed.Core.RestApi.BL.Exceptions;
using Freed.Core.RestApi.SAL.Contracts;
using Freed.Core.RestApi.SAL.Responses;
using Freed.Core.Services;
using Freed.Core.ViewModels;
using Freed.Core.ViewModels.Contracts;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Inputs.Account;
using MvvmCross.ViewModels;
using TorbeZo.Core.SAL.Implementations;
using TorbeZo.Core.Services;

namespace TorbeZo.Core.Common;

internal static class Extensions
{
    /// <summary>
    /// True only when the navigation service returns a TParent whose SelectedTab is this exact
    /// instance; false when it returns none.
    /// </summary>
    public static bool TabIsActive<TParent>(this ViewModel viewModel) where TParent: class, ITabViewModel, IMvxViewModel
    {
        var tabPageViewModel = Mvx.IoCProvider.Resolve<IFreedNavigationService>().GetViewModel<TParent>();

        return tabPageViewModel is not null && tabPageViewModel.SelectedTab == viewModel;
    }

    public static string TranslateDutch(this string key) => key.Translate("nl-NL");

    /// <summary>
    /// Null or whitespace gives an empty string, and otherwise only the first character changes:
    /// "diesel" becomes "Diesel".
    /// </summary>
    public static string FirstCharToUpper(this string input) => String.IsNullOrWhiteSpace(input) ? String.Empty : input[0].ToString().ToUpper() + input.Substring(1, input.Length - 1);

    public static string CreateDisplayValue(this Enum enumValue) => CreateTranslateKey(enumValue).Translate();
    public static string CreateTranslateKey(this Enum enumValue)
    {
        var type = enumValue.GetType();
        var name = Enum.GetName(type, enumValue);
        // The name is lowercased and then capitalised, so member HIGH_SPEED of MyEnum gives
        // "MyEnum_High_speed". A value with no member name falls back to ToString(), as in
        // "MyEnum_5".
        return $"{type.Name}_{name?.ToLower().FirstCharToUpper() ?? enumValue.ToString()}";
    }
}
