/*
 * Lets the user pick a vehicle type and a fuel for the registration request. Load fetches both
 * lists at once, and CreateSections then builds two select fields from them, preselecting any
 * choice the request already holds. Each pick is written straight into the request and re-checks
 * the Next command. Next passes the same request on to the personal-details step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.Attributes;
using MvvmCross.ViewModels;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.SAL.Inputs.Account;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Onboarding
{
    /// <summary>
    /// Second registration step: the vehicle type and the fuel, both required.
    /// </summary>
    internal class VehicleInfoViewModel(CmsService cmsService) : AppViewModel, IMvxViewModel<CreateAccountRequest>, IValidationViewModel
    {
        /// <summary>
        /// Both lists stay empty until Load fills them, and the select fields are built from
        /// whatever they hold at that moment.
        /// </summary>
        private IListItem[] _vehicleTypes = [];
        private IListItem[] _fuelTypes = [];

        /*
            Properties
        */

        private CmsService CmsService { get; } = cmsService;

        private CreateAccountRequest Request { get; set; }

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        public override FreedCommand[] FooterCommands => [C_Next];

        private FreedCommand C_Next { get; set; }

        public void Prepare(CreateAccountRequest parameter) => Request = parameter;

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                // The two fetches run in parallel, each continuation stores its own list, and Load
                // waits for both.
                await Task.WhenAll(
                    CmsService.FetchVehicleTypes().ContinueWith(task => _vehicleTypes = [.. task.Result]),
                    CmsService.FetchFuelTypes().ContinueWith(task => _fuelTypes = [.. task.Result]));
            }
            finally
            {
                IsLoading = false;
            }
        }

        public override IEnumerable<IListItem> CreateSections()
        {
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new InfoListItem(T_Info);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new SubTitleListItem(T_Vehicle);
            yield return new OGSelectSectionItem
            {
                Title = T_VehicleType,
                Placeholder = T_VehicleType,
                ListItems = _vehicleTypes,
                Value = _vehicleTypes.FirstOrDefault(i => i.Id == Request?.Vehicle?.Id),
                OnValueChanged = (si, v) =>
                {
                    // The request is updated on each pick, not when Next is pressed.
                    Request.Vehicle = v;
                    C_Next.CanExecute(null);
                }
            };
            yield return new EmptySpaceListItem(EmptySpaceSize.Size10);
            yield return new OGSelectSectionItem
            {
                Title = T_FuelType,
                Placeholder = T_FuelType,
                ListItems = _fuelTypes,
                Value = _fuelTypes.FirstOrDefault(i => i.Id == Request?.Fuel?.Id),
                OnValueChanged = (si, v) =>
                {
                    Request.Fuel = v;
                    C_Next.CanExecute(null);
                }
            };
        }

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // Enabled only when the request has both a vehicle and a fuel. Next passes that
            // request on to PersonalInfoViewModel.
            C_Next = new Command($"{GetType().FullName}_Next", _ => Request?.Vehicle is not null && Request.Fuel is not null,
                _ => NavigationService.Navigate<PersonalInfoViewModel, CreateAccountRequest>(Request)) { Text = T_Next };
        }

        /*
            Public properties
        */

        public string T_Info { get; private set; }
        public string T_Vehicle { get; private set; }
        public string T_Next { get; private set; }
        [Translate("Common_VehicleType")]
        public string T_VehicleType { get; private set; }
        [Translate("Common_FuelType")]
        public string T_FuelType { get; private set; }
    }
}
