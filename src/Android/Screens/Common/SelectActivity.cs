/*
 * Selection list for SelectViewModel. A search field and a divider sit above the inherited list,
 * which takes its items from vm.Items. Each item is drawn by the view class paired with its type.
 * The search field's hint, text and visibility follow the view model.
 */
using System;
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels.Common;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Core.BL.ListItems;

namespace TorbeZo.Android.Screens.Common;

[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
class SelectActivity : BaseListActivity<SelectViewModel>
{
    /// <summary>
    /// Assigned in AddAboveContent and read by Bind.
    /// </summary>
    InputView _search = null!;
    
    protected override Expression<Func<SelectViewModel, object>> ItemsSource =>
        vm => vm.Items;
    
    protected override void AddAboveContent(LinearLayout layout)
    {
        _search = ViewBuilder.CreateView<InputView>(this, ViewBuilder.Match, ViewBuilder.Wrap);
        _search.SetMargins(Dimensions.Padding, Dimensions.HalfPadding);
        layout.AddView(_search);
        
        var divider = ViewBuilder.CreateView<DividerView>(this, ViewBuilder.Match, 1.DpToPx());
        layout.AddView(divider);
    }
    
    protected override void AddSelectors()
    {
        if (List == null)
        {
            return;
        }
        
        // Fuel types and vehicle types both map to IconListView, so one row view serves two
        // response types.
        List.AddSelector(typeof(IconListView), typeof(FuelTypeResponse));
        List.AddSelector(typeof(IconListView), typeof(VehicleTypeResponse));
        List.AddSelector(typeof(OutageTypeListView), typeof(OutageTypeResponse));
        List.AddSelector(typeof(LocationSelectListView), typeof(LocationResponse));
        List.AddSelector(typeof(CountryListView), typeof(CountryListItem));
    }

    public override void Bind()
    {
        // The inherited bindings run first, and then the search field's own set is applied.
        base.Bind();

        var set = CreateBindingSet();
        set.Bind(_search).For(nameof(InputView.Hint))
            .To(x => x.T_SearchPlaceholder);
        set.Bind(_search).For(nameof(InputView.Text))
            .To(x => x.SearchInput);
        // VisibilityConverter turns ShowSearch into a view visibility, so the field can be hidden
        // when search is off.
        set.Bind(_search).For(nameof(InputView.Visibility))
            .To(x => x.ShowSearch).WithConversion(new VisibilityConverter());
        set.Apply();
    }
}
