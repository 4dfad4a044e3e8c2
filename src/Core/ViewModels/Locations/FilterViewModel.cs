/*
 * Drives a filter screen for fueling locations. Prepare copies the incoming FilterRequest, and
 * Load fetches fuel types from the CMS. CreateSections then builds a flat list of items: a fuel
 * picker, one checkbox per country and four status or other checkboxes. Each change calls
 * OnValueChanged, which pushes every item's state into the shared _filter through its OnSave
 * callback, rebuilds the country list from the checked country boxes, logs and saves the filter,
 * and refreshes the counts in the titles. Clearing resets all items while IsReset silences those
 * callbacks, then saves once.
 */
using System.Threading.Tasks;
using Freed.Core;
using Freed.Core.Attributes;
using Freed.Core.BL.List;
using Freed.Core.BL.ListItems;
using Freed.Core.BL.Sections.Contracts;
using Freed.Core.Commands;
using Freed.Core.BL.Contracts;
using MvvmCross.ViewModels;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Common;
using TorbeZo.Core.Commands;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.Services;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Contracts;
using StringHelper = Freed.Core.StringHelper;

namespace TorbeZo.Core.ViewModels.Locations;

internal class FilterViewModel : AppViewModel, IMvxViewModel<FilterRequest>
{
    /// <summary>
    /// Keys matched against FilterDataResponse.Key to pick the entry for each section; CountryKey
    /// is also the Id prefix test for country checkboxes in OnValueChanged.
    /// </summary>
    private const string CountryKey = "country";
    private const string PlannedKey = "planned";
    private const string NotAvailableKey = "notAvailable";
    private const string AvailableKey = "available";
    private const string SemiSupportKey = "semiSupport";
    /// <summary>
    /// Working copy that the items' OnSave callbacks edit and that is saved on each change; it
    /// stays null until Prepare gets a request or the first change creates one.
    /// </summary>
    private FilterRequest? _filter;
    public FilterService FilterService { get; }
    private CmsService CmsService { get; }
    private FuelingLocationService LocationService { get; }
    private FuelTypeResponse[] FuelTypes { get; set; } = Array.Empty<FuelTypeResponse>();
    
    public FilterViewModel(FilterService filterService, CmsService cmsService, FuelingLocationService locationService)
    {
        FilterService = filterService;
        CmsService = cmsService;
        LocationService = locationService;
    }
    
    public override NavigationBarType NavigationBarType => NavigationBarType.Hidden;
    public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

    public void Prepare(FilterRequest? parameter)
    {
        // Works on the result of Clone rather than the passed object; a null parameter leaves
        // _filter null.
        _filter = parameter?.Clone();
    }

    protected override async Task Load()
    {
        try
        {
            IsLoading = true;

            // The base load and the fuel-type fetch run at the same time; the finally block clears
            // IsLoading even if either one throws.
            await Task.WhenAll(base.Load(), DoLoadData());
        }
        finally
        {
            IsLoading = false;
        }
    }

    protected override Task DoLoadData()
    {
        return CmsService
            .FetchFuelTypes()
            .ContinueWith(task =>
            {
                if (!task.IsCompletedSuccessfully)
                {
                    return;
                }

                // A failed fetch returns early and leaves FuelTypes as it was, so the fuel picker
                // just shows an empty or older list.
                FuelTypes = task.Result?.ToArray() ?? Array.Empty<FuelTypeResponse>();
            });
    }

    public override void ViewAppeared()
    {
        base.ViewAppeared();
    }

    public override IEnumerable<IListItem> CreateSections() 
    {
        // The picker starts on the fuel type whose Id matches the saved filter's fuel, or on none
        // when FuelTypes holds no match.
        yield return new OGSelectSectionItem
        {
            Placeholder = T_FuelType, 
            ListItems = FuelTypes,
            Value = FuelTypes?.FirstOrDefault(i => i.Id == _filter?.Fuel?.Id),
            OnSave = (si, v) =>
            {
                if (v is not FilterRequest req)
                    return;

                // A picker reset to no value clears the fuel.
                if (si.GetValue<IListItem>() is not FuelTypeResponse type)
                {
                    req.Fuel = null;
                    return;
                }

                req.Fuel = type;
            },
            OnValueChanged = (si, v) => OnValueChanged()
        };
        
        yield return new EmptySpaceListItem(EmptySpaceSize.Size24);
        
        // Country entries sorted by FullName; UpdateCountries runs this same query to refresh the
        // titles later.
        TorbeZo.Core.SAL.Responses.CMS.FilterDataResponse[] countries = LocationService.FilterDataResponses
            .Where(i => string.Equals(i.Key, CountryKey))
            .OrderBy(i => i.FullName)
            .ToArray();
        
        yield return new SubTitleListItem(T_Country);

        for (var index = 0; index < countries.Length; index++)
        {
            TorbeZo.Core.SAL.Responses.CMS.FilterDataResponse country = countries[index];

            // The Id carries the country Type, so Type NL gives country_NL, which OnValueChanged
            // strips back to NL. The box starts checked when CountryIso holds that Type in any
            // letter case. These items have no OnSave, so countries are collected separately.
            yield return new OGCheckboxSectionItem
            {
                Id = "country_" + country.Type,
                Title = $"{country.FullName} ({country.Count})",
                Value = _filter?.CountryIso?.FirstOrDefault(j => string.Equals(country.Type, j, StringComparison.InvariantCultureIgnoreCase)) != null,
                OnValueChanged = (si, v) => OnValueChanged()
            };

            // Spacers go only between countries, not after the last one.
            if (index != countries.Length - 1)
            {
                yield return new EmptySpaceListItem(EmptySpaceSize.Size10);
            }
        }
        
        yield return new EmptySpaceListItem(EmptySpaceSize.Size24);
        yield return new SubTitleListItem(T_Status);
        
        // Each status box writes true when checked and null when unchecked into its FilterRequest
        // property.
        yield return CreateSectionItem(AvailableKey, _filter?.Available, (req, val) => req.Available = val);

        yield return new EmptySpaceListItem(EmptySpaceSize.Size10);
        
        yield return CreateSectionItem(NotAvailableKey, _filter?.NotAvailable, (req, val) => req.NotAvailable = val);

        yield return new EmptySpaceListItem(EmptySpaceSize.Size10);
        
        yield return CreateSectionItem(PlannedKey, _filter?.Planned, (req, val) => req.Planned = val);

        yield return new EmptySpaceListItem(EmptySpaceSize.Size24);
        yield return new SubTitleListItem(T_Other);
        
        yield return CreateSectionItem(SemiSupportKey, _filter?.SemiSupport, (req, val) => req.SemiSupport = val);
    }

    /// <summary>
    /// Looks up the FilterDataResponse with this key. Its Label becomes the Id that
    /// UpdateCheckSections matches on, and with Count it forms the title, so Label Planned and
    /// Count 3 give Planned (3). With no matching entry both are null and the title is " ()".
    /// </summary>
    private OGCheckboxSectionItem CreateSectionItem(string key, bool? value, Action<FilterRequest, bool?> onSave)
    {
        TorbeZo.Core.SAL.Responses.CMS.FilterDataResponse? filterData = LocationService.FilterDataResponses.FirstOrDefault(i => string.Equals(i.Key, key));
        return new OGCheckboxSectionItem
        {
            Id = filterData?.Label,
            Title = $"{filterData?.Label} ({filterData?.Count})",
            Value = value ?? false,
            OnValueChanged = (si, v) => OnValueChanged(),
            OnSave = (si, v) =>
            {
                if (v is not FilterRequest req)
                    return;

                // Unchecked is saved as null, never as false.
                onSave(req, si.GetValue<bool>() ? true : null);
            }
        };
    }
    
    public Command C_ClearFilter { get; private set; } = null!;

    protected override void CreateCommands()
    {
        base.CreateCommands();
        
        C_Close = new Command($"{GetType().FullName}_Close", DoClose)
        {
            Text = T_Close,
            Icon = Images.IconClose,
            Type = ButtonType.Clear,
            IconAlignment = ButtonIconAlignment.Right
        };
        
        C_ClearFilter = new Command($"{GetType().FullName}_ClearFilter", DoClearFilter)
        {
            Text = T_ClearFilter,
            Type = ButtonType.UnderlinedWhite
        };
    }

    private void DoClose(object? obj)
    {
        GoBack();
    }

    private bool IsReset { get; set; }
    /// <summary>
    /// Resetting an item may fire OnValueChanged; IsReset makes those calls return at once. The
    /// filter is then saved only once, by the Task.Run call after all items are cleared, and that
    /// call is not awaited.
    /// </summary>
    private void DoClearFilter(object? obj)
    {
        IsReset = true;
        
        // clear options
        foreach (BaseSectionItem item in Sections?.OfType<BaseSectionItem>().ToArray() ?? Array.Empty<BaseSectionItem>())
        {
            item.Reset();
        }
        
        IsReset = false;
        
        Task.Run(OnValueChanged);
    }
    
    [Translate("Common_FuelType")]
    public string T_FuelType { get; private set; } = null!;
    
    public string T_ClearFilter { get; private set; } = null!;
    
    [Translate("Common_Country")]
    public string T_Country { get; private set; } = null!;
    
    public string T_Status { get; private set; } = null!;
    
    public string T_Other { get; private set; } = null!;

    /// <summary>
    /// The order matters: OnSave callbacks run first, then CountryIso is overwritten from the
    /// checked country boxes, then the filter is saved, then the titles refresh.
    /// </summary>
    private async Task OnValueChanged()
    {
        if (IsReset)
            return;

        IEnumerable<BaseSectionItem>? sections = Sections?.OfType<BaseSectionItem>();

        // Before any sections exist, nothing is saved.
        if (sections == null || sections.Count() == 0)
            return;

        // Creates an empty request when Prepare got none.
        _filter ??= new FilterRequest();

        foreach (BaseSectionItem item in sections ?? Array.Empty<BaseSectionItem>())
        {
            item.OnSave?.Invoke(item, _filter);
        }
        
        // Picks checked boxes whose Id starts with country; removing the country_ prefix leaves
        // the Type values.
        string[] keys = Sections
            ?.OfType<OGCheckboxSectionItem>()
            .Where(i => i.Id?.StartsWith(CountryKey) == true && i.Value)
            .Select(i => i.Id?.Replace("country_", string.Empty))
            .ToArray();
        
        // When Sections is null, keys is null and CountryIso becomes an empty array.
        _filter.CountryIso = keys ?? Array.Empty<string>();
        
        FirebaseService.LogFilter(_filter);
        
        await FilterService.SaveFilter(_filter);
        
        // Titles are rebuilt from LocationService.FilterDataResponses after the save, so the
        // counts shown follow whatever that list holds at that point.
        UpdateCountries();
        UpdateCheckSections(PlannedKey, AvailableKey, NotAvailableKey, SemiSupportKey);
    }
    
    private void UpdateCountries()
    {
        TorbeZo.Core.SAL.Responses.CMS.FilterDataResponse[] countries = LocationService.FilterDataResponses
            .Where(i => string.Equals(i.Key, CountryKey))
            .OrderBy(i => i.FullName)
            .ToArray();
        
        for (var index = 0; index < countries.Length; index++)
        {
            TorbeZo.Core.SAL.Responses.CMS.FilterDataResponse country = countries[index];
            
            // Finds the checkbox built for this country by its country_ Id; countries without an
            // item are skipped.
            if (Sections?.FirstOrDefault(i => i is TorbeZo.Core.BL.SectionItems.OGCheckboxSectionItem && string.Equals(i.Id, "country_" + country.Type)) is not TorbeZo.Core.BL.SectionItems.OGCheckboxSectionItem item)
                continue;
            
            item.Title = $"{country.FullName} ({country.Count})";
        }
    }
    
    private void UpdateCheckSections(params string[] keys)
    {
        TorbeZo.Core.SAL.Responses.CMS.FilterDataResponse[] types = LocationService.FilterDataResponses
            .Where(i => keys.Contains(i.Key))
            .ToArray();
        
        for (var index = 0; index < types.Length; index++)
        {
            TorbeZo.Core.SAL.Responses.CMS.FilterDataResponse type = types[index];
            
            // Status items are matched by Label, the same value CreateSectionItem used as their
            // Id.
            if (Sections?.FirstOrDefault(i => i is TorbeZo.Core.BL.SectionItems.OGCheckboxSectionItem && string.Equals(i.Id, type.Label)) is not TorbeZo.Core.BL.SectionItems.OGCheckboxSectionItem item)
                continue;
            
            item.Title = $"{type.Label} ({type.Count})";
        }
    }
}
