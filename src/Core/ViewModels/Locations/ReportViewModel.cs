/*
 * Builds and sends an outage report. Prepare stores the station passed in, Load fetches the outage
 * types once the user is logged in, and CreateSections then builds the form from those types, so
 * the type list is only filled if Load ran first. A change in the station or type field re-checks
 * the send command, which is enabled only when both have a value. Sending walks the sections, lets
 * each one write its value into a single OutageRequest through its OnSave handler, and posts that
 * request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.BL.Sections;
using Freed.Core.BL.Sections.Contracts;
using MvvmCross.ViewModels;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.SAL.Inputs;
using TorbeZo.Core.SAL.Responses.Locations;

namespace TorbeZo.Core.ViewModels.Locations
{
    /// <summary>
    /// Report an outage: the station, the kind of outage, a comment, up to five photos, and
    /// whether to be contacted. Sending needs the station and the kind.
    /// </summary>
    internal class ReportViewModel(CmsService cmsService, ILocationsApi locationsApi, ITokenHolder tokenHolder)
        : AppViewModel, IMvxViewModel<LocationResponse>
    {
        /// <summary>
        /// Starts empty, so the type list has no entries when the user isn't logged in or Load
        /// hasn't finished.
        /// </summary>
        private OutageTypeResponse[] _outageTypes = [];
        /// <summary>
        /// Both select fields are kept so the send command can read their values.
        /// </summary>
        private LocationSectionItem _station;
        private OGSelectSectionItem _outageType;

        /*
            Properties
        */

        private CmsService CmsService { get; } = cmsService;
        private ILocationsApi LocationsApi { get; } = locationsApi;
        private ITokenHolder TokenHolder { get; } = tokenHolder;

        /// <summary>
        /// The station passed through Prepare preselects the station field. When it is null, the
        /// user picks one.
        /// </summary>
        private LocationResponse Location { get; set; }

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        public override FreedCommand[] FooterCommands => [C_Send];

        private FreedCommand C_Send { get; set; }

        public void Prepare(LocationResponse parameter) => Location = parameter;

        /// <summary>
        /// Without an account the screen asks to log in.
        /// </summary>
        protected override async Task Load()
        {
            if (!TokenHolder.IsLoggedIn)
            {
                ShowScreenNotification(NotLoggedInHelper.Instance.CreateNotice(T_NotLoggedInTitle, T_NotLoggedInBody));
                return;
            }

            try
            {
                IsLoading = true;
                // The fetched types are copied into an array, which CreateSections hands to the
                // type field.
                _outageTypes = [.. await CmsService.FetchOutageTypes()];
            }
            finally
            {
                IsLoading = false;
            }
        }

        public override IEnumerable<IListItem> CreateSections()
        {
            // Without an account no form is built, so only the login notice shows.
            if (!TokenHolder.IsLoggedIn)
                yield break;

            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new InfoListItem(T_Info);
            // The assignment keeps the section for the send check while also yielding it.
            yield return _station = new LocationSectionItem
            {
                Title = T_Station,
                Placeholder = T_StationPlaceholder,
                Value = Location,
                OnValueChanged = (_, _) => C_Send.CanExecute(null),
                OnSave = (si, v) =>
                {
                    // Only when the chosen value is a LocationResponse are its Id and Title copied
                    // into the request's LocationId and LocationName. Otherwise both stay unset.
                    if (v is OutageRequest request && si.GetValue<IListItem>() is LocationResponse station)
                        (request.LocationId, request.LocationName) = (station.Id, station.Title);
                }
            };
            yield return _outageType = new OGSelectSectionItem
            {
                Title = T_OutageType,
                Placeholder = T_OutageType,
                ListItems = _outageTypes,
                OnValueChanged = (_, _) => C_Send.CanExecute(null),
                OnSave = (si, v) =>
                {
                    // No chosen type, or one that isn't an OutageTypeResponse, leaves OutageType
                    // null.
                    if (v is OutageRequest request)
                        request.OutageType = (si.GetValue<IListItem>() as OutageTypeResponse)?.Name;
                }
            };
            yield return new SubTitleListItem(T_Comment);
            yield return new MultiLineSectionItem
            {
                Placeholder = T_Comment,
                OnSave = (si, v) =>
                {
                    if (v is OutageRequest request)
                        request.Comment = si.GetValue<string>();
                }
            };
            yield return new SubTitleListItem(T_Photos);
            yield return new MediaSelectListItem(DependencyResolver.Resolve<IInteractionsService>().PickMedia);
            yield return new CheckboxSectionItem
            {
                Title = T_ContactMe,
                OnSave = (si, v) =>
                {
                    if (v is OutageRequest request)
                        request.ContactMeAboutTheOutage = si.GetValue<bool>();
                }
            };
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
        }

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // The ?. checks keep the command disabled until CreateSections has built the two
            // fields, and whenever the form is empty for a logged-out user.
            C_Send = new LoaderCommand($"{GetType().FullName}_Send", _ => _station?.Value is not null && _outageType?.Value is not null, DoSend)
            {
                Text = T_Send
            };
        }

        private async Task DoSend(object obj)
        {
            var request = new OutageRequest();
            // Every BaseSectionItem writes into the same request, and sections without an OnSave
            // handler are skipped by the ?. call.
            foreach (var section in Sections.OfType<BaseSectionItem>())
                section.OnSave?.Invoke(section, request);

            // A false result shows the generic error and keeps the screen and its input, so the
            // report can be sent again.
            if (!await LocationsApi.ReportOutage(request))
            {
                RaiseDialog("Common_UnknownError_Title".Translate(), "Common_UnkownError_Body".Translate(), new DialogCancelCommand());
                return;
            }

            // The thanks show on this screen, which its button then closes.
            RaiseDialog(T_SentTitle, T_SentBody, new Command($"{GetType().FullName}_Sent", _ => GoBack()) { Text = "Common_Cancel".Translate() });
        }

        /*
            Public properties
        */

        public string T_Info { get; private set; }
        public string T_Station { get; private set; }
        public string T_StationPlaceholder { get; private set; }
        public string T_OutageType { get; private set; }
        public string T_Comment { get; private set; }
        public string T_Photos { get; private set; }
        public string T_ContactMe { get; private set; }
        public string T_Send { get; private set; }
        public string T_SentTitle { get; private set; }
        public string T_SentBody { get; private set; }
        public string T_NotLoggedInTitle { get; private set; }
        public string T_NotLoggedInBody { get; private set; }
    }
}
