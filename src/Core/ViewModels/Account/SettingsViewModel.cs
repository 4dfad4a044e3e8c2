/*
 * Builds the settings list: a language row showing the current language's name, then one row per
 * permission with its allowed or not-allowed text. The language row opens a dialog of all cached
 * languages. Picking one stores it, refreshes the token, resets startup and reopens the splash
 * screen on a cleared stack. A permission row tap goes to the notification settings or the app's
 * settings page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.BL.Sections;
using Microsoft.Maui.ApplicationModel;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.Commands;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.ViewModels.Account
{
    /// <summary>
    /// Settings: the app's language, and the state of the location and notification permissions,
    /// whose rows open the phone's settings.
    /// </summary>
    internal class SettingsViewModel(PermissionService permissionService) : AppViewModel
    {
        /*
            Properties
        */

        private PermissionService PermissionService { get; } = permissionService;

        /// <summary>
        /// Read from the cache and sorted by name on every access, so the row and the dialog use
        /// the same order.
        /// </summary>
        private static Language[] Languages => DataCache.GetItems<Language>().OrderBy(l => l.Name).ToArray();

        private FreedCommand C_Language { get; set; }

        public override IEnumerable<IListItem> CreateSections()
        {
            // The value is null when no cached language has the current language id, which leaves
            // the row without a value.
            yield return new MenuItem
            {
                Title = T_Language,
                Icon = Images.IconSettings,
                Value = Languages.FirstOrDefault(l => l.Code == CoreConfigAttribute.GetLanguageId())?.Name,
                Command = C_Language
            };
            yield return Permission(PermissionType.Location, Images.IconLocation, T_Location);
            yield return Permission(PermissionType.Notifications, Images.IconNotification, T_Notifications);
        }

        /// <summary>
        /// The permission type's name becomes the item id, and DoItemTapped compares that id to
        /// find the notification row.
        /// </summary>
        private PermissionListItem Permission(PermissionType type, Freed.Core.UI.FreedImage icon, string title) =>
            new(type, icon, title, PermissionService.HasPermission(type) ? T_Allowed : T_NotAllowed) { Id = type.ToString() };

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_Language = new Command($"{GetType().FullName}_Language", DoChooseLanguage);
        }

        private void DoChooseLanguage(object obj)
        {
            var current = CoreConfigAttribute.GetLanguageId();
            // An entry is marked selected when its code equals the current id. Picking it calls
            // SetLanguage with that language.
            var items = Languages.Select(l => (IListItem)new SortingListItem(l.Code, l.Name, l.Code == current, _ => SetLanguage(l))).ToArray();
            NavigationService.Navigate(new Common.ActionDialogViewModel(Images.IconSettings, T_Language, items));
        }

        /// <summary>
        /// The app starts again in the new language, so its texts and the lists in that language
        /// are loaded afresh; a new token tells the server the language first.
        /// </summary>
        private async Task SetLanguage(Language language)
        {
            CoreConfigAttribute.SetLanguageId(language);
            await GetService<ITokenHolder>().DoRefreshToken();
            GetService<Services.Helpers.StartupHelper>().Reset();
            NavigationService.ClearStackAndContinueWith(() => NavigationService.Navigate<Common.SplashViewModel>());
        }

        protected override void DoItemTapped(object obj)
        {
            base.DoItemTapped(obj);
            // Items that are not permission rows stop here, after the base handling.
            if (obj is not PermissionListItem permission)
                return;

            // CanResolve guards the Android-only service. Where it is not registered, the
            // notification row falls back to the app's settings page, like the location row.
            if (permission.Id == nameof(PermissionType.Notifications) && Mvx.IoCProvider.CanResolve<IAndroidNotificationService>())
                Mvx.IoCProvider.Resolve<IAndroidNotificationService>().OpenNotificationSettings();
            else
                AppInfo.ShowSettingsUI();
        }

        /*
            Public properties
        */

        public string T_Language { get; private set; }
        public string T_Location { get; private set; }
        public string T_Notifications { get; private set; }
        public string T_Allowed { get; private set; }
        public string T_NotAllowed { get; private set; }
    }
}
