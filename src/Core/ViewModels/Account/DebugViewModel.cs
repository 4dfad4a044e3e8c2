/*
 * Shows tester information as a list: the environment name with its API endpoint, the device id,
 * and the push token that Load fetches. It also offers a button that asks the server to send a
 * test push to that token. Load must finish before CreateSections, because the token field decides
 * both the text shown and whether the button appears. CreateCommands builds the send command that
 * the button item points at, and that command reports the outcome in a dialog.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Freed.Core.BL.Sections;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.Commands;

namespace TorbeZo.Core.ViewModels.Account
{
    /// <summary>
    /// For testers: the environment and its server, this device's id and push token, and a button
    /// that asks the server to send a test push to it.
    /// </summary>
    internal class DebugViewModel(EnvironmentService environmentService, ITokenHolder tokenHolder, NotificationService notificationService, INotificationApi notificationApi)
        : AppViewModel
    {
        /// <summary>
        /// Null until Load fetches it, and it stays null when no token comes back. The list then
        /// shows the no-token text and leaves out the send button.
        /// </summary>
        private string _pushToken;

        /*
            Properties
        */

        private EnvironmentService EnvironmentService { get; } = environmentService;
        private ITokenHolder TokenHolder { get; } = tokenHolder;
        private NotificationService NotificationService { get; } = notificationService;
        private INotificationApi NotificationApi { get; } = notificationApi;

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        private FreedCommand C_SendTestPush { get; set; }

        protected override async Task Load() => _pushToken = await NotificationService.GetToken();

        public override IEnumerable<IListItem> CreateSections()
        {
            yield return new SubTitleListItem(T_Environment);
            yield return new InfoListItem($"{OGSentryConfigurationAttribute.GetEnvironment(EnvironmentService.Environment)} ({EnvironmentService.ApiEndpoint})");
            yield return new SubTitleListItem(T_Device);
            yield return new InfoListItem(TokenHolder.DeviceId);
            yield return new SubTitleListItem(T_PushToken);
            yield return new InfoListItem(_pushToken ?? T_NoPushToken);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            // The button item holds the send command, so from this list it can only be tapped when
            // a token exists.
            if (_pushToken is not null)
                yield return new ButtonSectionItem { Command = C_SendTestPush };
        }

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // The id joins the full type name with the action, which keeps it apart from the
            // commands of other screens.
            C_SendTestPush = new LoaderCommand($"{GetType().FullName}_SendTestPush", DoSendTestPush) { Text = T_SendTestPush };
        }

        private async Task DoSendTestPush(object obj)
        {
            // ContinueWith turns the call into a plain success flag. A faulted or cancelled call
            // gives false instead of throwing, and any call that runs to completion counts as
            // sent, whatever value it returns.
            var sent = await NotificationApi.SendTestPush(_pushToken, T_TestPushTitle, T_TestPushBody).ContinueWith(task => task.IsCompletedSuccessfully);
            // Title and body follow the same flag, so they always pair up as either the sent texts
            // or the common error texts.
            RaiseDialog(sent ? T_TestPushSentTitle : "Common_UnknownError_Title".Translate(), sent ? T_TestPushSentBody : "Common_UnkownError_Body".Translate(),
                new DialogCancelCommand());
        }

        /*
            Public properties
        */

        public string T_Environment { get; private set; }
        public string T_Device { get; private set; }
        public string T_PushToken { get; private set; }
        public string T_NoPushToken { get; private set; }
        public string T_SendTestPush { get; private set; }
        public string T_TestPushTitle { get; private set; }
        public string T_TestPushBody { get; private set; }
        public string T_TestPushSentTitle { get; private set; }
        public string T_TestPushSentBody { get; private set; }
    }
}
