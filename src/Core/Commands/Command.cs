using System;
using Freed.Core.UI;
using TorbeZo.Core.Common;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.Commands;

/// <summary>
/// A button command with a tracking key and button styling. Each run is logged to analytics under
/// a title built from the key, before the action runs.
/// </summary>
public class Command : FreedCommand
{
    private FreedImage _icon;

    public Command(string trackingKey, Action<object> execute, IExtraLoggingItem extraLoggingItem = null)
        : this(trackingKey, null, execute, extraLoggingItem)
    {
    }

    public Command(string trackingKey, Func<object, bool> canExecute, Action<object> execute, IExtraLoggingItem extraLoggingItem = null)
    {
        ExtraLoggingItem = extraLoggingItem;
        _CanExecute = canExecute;
        _Execute = execute is null ? null : o =>
        {
            FirebaseService.LogCommand(CreateTrackingTitle(trackingKey), ExtraLoggingItem);
            execute(o);
        };
    }

    public IExtraLoggingItem ExtraLoggingItem { get; }

    public ButtonType Type { get; set; }

    public ButtonIconAlignment IconAlignment { get; set; }

    public FreedImage Icon
    {
        get => _icon;
        set
        {
            _icon = value;
            NotifyPropertyChanged(nameof(Icon));
        }
    }

    /// <summary>
    /// "TorbeZo.Core.ViewModels.Onboarding.IntroViewModel_Login" becomes
    /// "Command_Onboarding_Intro_Login", in Dutch.
    /// </summary>
    private static string CreateTrackingTitle(string trackingKey) =>
        ("Command_" + trackingKey.Replace("TorbeZo.Core.", string.Empty).Replace("ViewModels.", string.Empty)
            .Replace("ViewModel", string.Empty).Replace(".", "_")).TranslateDutch();
}
