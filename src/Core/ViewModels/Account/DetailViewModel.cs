/*
 * Edits the signed-in account. Load fetches the account, vehicle types, fuel types and countries
 * side by side, then copies the account into one update request that every input's callback writes
 * into. CreateSections builds the form from that request and those lists, so Load must run first.
 * Saving sends the whole request; on success it clears field errors, empties the secure inputs and
 * fetches the account again, while a rejection that carries field errors is shown per field
 * through the validation contract. Deleting asks for confirmation, then logs out and reopens the
 * main screen on a cleared stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.BL.Sections;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Inputs.Account;
using TorbeZo.Core.ViewModels.Common;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Account
{
    /// <summary>
    /// The account's details as the server has them, to edit and save; the password changes when
    /// a new one is given with the old one. A value the server rejects shows its error under its
    /// field. The account can be deleted after confirming, which logs out.
    /// </summary>
    internal class DetailViewModel(LoginService loginService, CmsService cmsService, IAccountApi accountApi, ITokenHolder tokenHolder)
        : AppViewModel, IValidationViewModel
    {
        /// <summary>
        /// Empty until Load fills them. The select inputs list these, and the request's vehicle and
        /// fuel point at entries taken from them.
        /// </summary>
        private IListItem[] _vehicleTypes = [];
        private IListItem[] _fuelTypes = [];
        private CountryListItem[] _countries = [];

        /*
            Properties
        */

        private LoginService LoginService { get; } = loginService;
        private CmsService CmsService { get; } = cmsService;
        private IAccountApi AccountApi { get; } = accountApi;
        private ITokenHolder TokenHolder { get; } = tokenHolder;

        private UpdateAccountRequest Request { get; set; }

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        private FreedCommand C_Save { get; set; }
        private FreedCommand C_Delete { get; set; }

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                // All four fetches start before any is awaited, so they run in parallel. If one
                // fails, WhenAll throws out of Load, and the finally still clears the loading
                // flag.
                var me = LoginService.FetchMe(true);
                var vehicles = CmsService.FetchVehicleTypes();
                var fuels = CmsService.FetchFuelTypes();
                var countries = CmsService.FetchCountriesListItems();
                await Task.WhenAll(me, vehicles, fuels, countries);

                (_vehicleTypes, _fuelTypes, _countries) = ([.. vehicles.Result], [.. fuels.Result], countries.Result);
                // A null account still produces a request with empty strings and no date. Vehicle
                // and fuel are found by comparing each item's Id with the account's type id as
                // text, e.g. type id 3 matches the item whose Id is "3"; when nothing matches, the
                // selection stays null.
                var account = me.Result;
                Request = new UpdateAccountRequest
                {
                    Email = account?.Email ?? string.Empty,
                    FirstName = account?.FirstName ?? string.Empty,
                    LastName = account?.LastName ?? string.Empty,
                    DateOfBirth = account?.DateOfBirth,
                    PhoneNumber = account?.PhoneNumber ?? string.Empty,
                    CompanyName = account?.CompanyName ?? string.Empty,
                    Street = account?.Street ?? string.Empty,
                    HouseNumber = account?.HouseNumber ?? string.Empty,
                    HouseNumberAddition = account?.HouseNumberAddition ?? string.Empty,
                    ZipCode = account?.ZipCode ?? string.Empty,
                    City = account?.City ?? string.Empty,
                    Country = account?.Country ?? string.Empty,
                    Vehicle = _vehicleTypes.FirstOrDefault(v => v.Id == account?.VehicleTypeId.ToString()),
                    Fuel = _fuelTypes.FirstOrDefault(f => f.Id == account?.FuelTypeId.ToString())
                };
            }
            finally
            {
                IsLoading = false;
            }
        }

        public override IEnumerable<IListItem> CreateSections()
        {
            // Captured once, so every callback below writes into the same request object that
            // DoSave sends. If Load has not set Request, reading its fields throws as soon as the
            // list is enumerated.
            var request = Request;
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new SubTitleListItem(T_PersonalDetails);
            yield return OGInputSectionItem.For(ValidationType.Email, T_Email, request.Email, v => request.Email = v, KeyboardType.Email);
            // The shared helper adds its own inputs, bound to the same request and given the
            // loaded countries.
            foreach (var item in new AccountFieldsHelper().CreateSections(request, _countries))
                yield return item;
            yield return new SubTitleListItem(T_Vehicle);
            yield return Select(T_VehicleType, _vehicleTypes, request.Vehicle, v => request.Vehicle = v);
            yield return Select(T_FuelType, _fuelTypes, request.Fuel, v => request.Fuel = v);
            yield return new SubTitleListItem(T_ChangePassword);
            // Password inputs start with no value and are not filled from the account. Only what
            // the user types reaches the request.
            yield return OGInputSectionItem.For(ValidationType.Unknown, T_OldPassword, null, v => request.OldPassword = v, secure: true);
            yield return OGInputSectionItem.For(ValidationType.NewPassword, T_NewPassword, null, v => request.NewPassword = v, secure: true);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new ButtonSectionItem { Command = C_Save };
            yield return new ButtonSectionItem { Command = C_Delete };
        }

        /// <summary>
        /// The title doubles as the placeholder. The adapter drops the first argument of the item's
        /// change callback and passes on only the chosen item.
        /// </summary>
        private static OGSelectSectionItem Select(string title, IEnumerable<IListItem> items, IListItem value, Action<IListItem> onValueChanged) => new()
        {
            Title = title,
            Placeholder = title,
            ListItems = items,
            Value = value,
            OnValueChanged = (_, v) => onValueChanged(v)
        };

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_Save = new LoaderCommand($"{GetType().FullName}_Save", DoSave) { Text = T_Save };
            // This command only opens the confirmation. The command that actually deletes is the
            // LoaderCommand built in DoAskDelete.
            C_Delete = new Command($"{GetType().FullName}_Delete", DoAskDelete) { Text = T_Delete, Type = ButtonType.Underlined };
        }

        private async Task DoSave(object obj)
        {
            try
            {
                // A false result ends the save quietly: no dialog appears, and field errors and
                // password inputs stay as they were.
                if (!await AccountApi.UpdateAccount(Request))
                    return;

                ((IValidationViewModel)this).UpdateSections([]);
                // Earlier field errors are cleared with an empty set first. Then every secure
                // input, such as the two password fields, is emptied on screen.
                foreach (var password in Sections.OfType<OGInputSectionItem>().Where(i => i.SecureInput))
                    password.Value = null;
                // The account is fetched again, passing true, before the saved dialog shows.
                await LoginService.FetchMe(true);
                RaiseDialog(T_SavedTitle, T_SavedBody, new DialogCancelCommand());
            }
            catch (RestException restException)
            {
                // The error body is turned into per-field helpers. If none come out, the generic
                // exception handling runs instead of field errors.
                var helpers = Utils.GetValidationHelpersFromAccountException(restException.Content);
                if (helpers.Length == 0)
                    restException.HandleException();
                else
                    ((IValidationViewModel)this).UpdateSections(helpers);
            }
        }

        /// <summary>
        /// The confirm command's id adds _ConfirmDelete, so it differs from the delete button's own
        /// id.
        /// </summary>
        private void DoAskDelete(object obj) =>
            RaiseDialog(T_DeleteTitle, T_DeleteBody, new LoaderCommand($"{GetType().FullName}_ConfirmDelete", DoDelete) { Text = T_Delete }, new DialogCancelCommand());

        private async Task DoDelete(object obj)
        {
            // On failure the common error dialog shows, and the user stays logged in on this
            // screen.
            if (!await AccountApi.DeleteAccount())
            {
                RaiseDialog("Common_UnknownError_Title".Translate(), "Common_UnkownError_Body".Translate(), new DialogCancelCommand());
                return;
            }

            // Logout is awaited before the stack is cleared, so the main screen opened next is
            // built for the logged-out state.
            await TokenHolder.Logout();
            NavigationService.ClearStackAndContinueWith(() => NavigationService.Navigate<MainViewModel>());
        }

        /*
            Public properties
        */

        public string T_PersonalDetails { get; private set; }
        /// <summary>
        /// Email, vehicle type and fuel type carry an explicit shared key through this attribute;
        /// the other texts have no attribute.
        /// </summary>
        [Freed.Core.Attributes.Translate("Common_Email")]
        public string T_Email { get; private set; }
        public string T_Vehicle { get; private set; }
        [Freed.Core.Attributes.Translate("Common_VehicleType")]
        public string T_VehicleType { get; private set; }
        [Freed.Core.Attributes.Translate("Common_FuelType")]
        public string T_FuelType { get; private set; }
        public string T_ChangePassword { get; private set; }
        public string T_OldPassword { get; private set; }
        public string T_NewPassword { get; private set; }
        public string T_Save { get; private set; }
        public string T_SavedTitle { get; private set; }
        public string T_SavedBody { get; private set; }
        public string T_Delete { get; private set; }
        public string T_DeleteTitle { get; private set; }
        public string T_DeleteBody { get; private set; }
    }
}
