/*
 * Shared list item that offers login and register buttons to users who are not signed in. A single
 * instance is created on first use. It translates its texts first and then builds the two commands
 * from them. Each command navigates to the login or the registration flow. CreateNotice wraps the
 * login command in a screen notification for screens that need an account.
 */
using Freed.Core.BL.List;
using Freed.Core.Commands;
using Freed.Core.Services.Contracts;
using Freed.Core.Attributes;
using MvvmCross;
using TorbeZo.Core.BL.Contracts;
using TorbeZo.Core.Commands;
using TorbeZo.Core.ViewModels.Onboarding;
using System;
using System.Threading;
using Freed.Core.Services;
using TorbeZo.Core.Common;
using Freed.Core;

namespace TorbeZo.Core.BL.Helpers;

internal class NotLoggedInHelper : BaseListItem, ITranslatable
{
    private static NotLoggedInHelper _instance;

    /// <summary>
    /// Created on first access and reused afterwards, so the translated texts are read once.
    /// </summary>
    public static NotLoggedInHelper Instance => _instance ??= new NotLoggedInHelper();

    /// <summary>
    /// Resolved at each navigation rather than held from construction.
    /// </summary>
    private IFreedNavigationService NavigationService => Mvx.IoCProvider.Resolve<IFreedNavigationService>();

    [Translate("Common_Login")]
    public string T_Login { get; set; }

    [Translate("Common_Register")]
    public string T_Register { get; set; }

    public FreedCommand C_Login { get; set; }

    public FreedCommand C_Register { get; set; }


    public NotLoggedInHelper()
    {
        // Translations must be set before CreateCommands, because the commands copy T_Login and
        // T_Register as their text.
        this.SetTranslations();

        CreateCommands();
    }

    private void CreateCommands()
    {
        // Command ids combine the type's full name with a per-action suffix.
        C_Login = new Command(GetType().FullName + "_Login", DoLogin)
        {
            Text = T_Login,
            Type = ButtonType.Default
        };

        C_Register = new Command(GetType().FullName + "_Register", DoRegister)
        {
            Text = T_Register,
            Type = ButtonType.Inverted
        };
    }

    /// <summary>
    /// A notice for screens that need an account; its button logs in.
    /// </summary>
    public ScreenNotification CreateNotice(string title, string body) =>
        new(title, body, new LoaderCommand(GetType().FullName + "_Notice", _ =>
        {
            // The notice button runs the shared login command and completes at once.
            C_Login.Execute();
            return System.Threading.Tasks.Task.CompletedTask;
        }) { Text = T_Login });

    private void DoLogin(object obj)
    {
        // Navigates with no parameter and without cancellation.
        NavigationService.Navigate<LoginViewModel>(null, CancellationToken.None);
    }

    private void DoRegister(object obj)
    {
        NavigationService.Navigate<RegisterFlowViewModel>(null, CancellationToken.None);
    }
}
