/*
 * Builds a dialog that pages sideways through the view model's Items, with dot indicators and a
 * row of footer buttons below. CreateUI creates the views, and Bind connects those same views to
 * the view model. Index is bound two-way. A swipe reaches it through OnPageSelected and goes on to
 * the view model, while a change coming from the view model moves the indicators and scrolls the
 * list. Index raises PropertyChanged itself, which is how the binding observes it.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components.Lists;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Common;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Views;

namespace TorbeZo.Android.Screens.Common;

[MvxDialogFragmentPresentation]
class NoticeDialogFragment : AnimatedDialog<NoticeDialogViewModel>, INotifyPropertyChanged
{
    /// <summary>
    /// Assigned in CreateUI. The null! initializers only hold these fields until then.
    /// </summary>
    AppIndicatorView _indicators = null!;
    HorizontalListView _list = null!;
    FooterButtonContainer _footerView = null!;
    
    private int _index;

    public event PropertyChangedEventHandler? PropertyChanged;
    
    public override void Bind()
    {
        var set = CreateBindingSet();
        set.Bind(_list).For("ItemsSource").To(x => x.Items);
        set.Bind(_footerView).For(nameof(FooterButtonContainer.Commands)).To(x => x.FooterCommands);
        // Two-way, so swiped pages reach the view model and view-model changes reach the dialog.
        set.Bind(this).For(nameof(Index)).To(x => x.Index).TwoWay();
        set.Apply();
    }

    public int Index
    {
        get => _index;
        set
        {
            // An equal value returns early, without scrolling or raising PropertyChanged again, so
            // a value echoed back by the two-way binding stops here.
            if (_index == value)
            {
                return;
            }

            _index = value;
            _indicators?.SetSelected(_index);
            // The scroll is posted to run 200 ms later on Content. The lambda captures value, so
            // it scrolls to the index set in this call.
            Content?.PostDelayed(() => _list?.SmoothScrollToPosition(value), 200);
            
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Index)));
        }
    }
    
    public override void CreateUI(Context context)
    {
        if (Content == null)
        {
            return;
        }

        // A resizable dialog wraps its content. Otherwise the height is fixed at 65% of the
        // screen, for example 1300 px on a 2000 px screen. The width leaves one padding on each
        // side.
        var height = ViewModel.EnableResize ? ViewBuilder.Wrap : (int)(ScreenUtils.GetScreenHeight() * 0.65);
        var width = ScreenUtils.GetScreenWidth() - Dimensions.Padding * 2;
        
        var drawable = new GradientDrawable();
        drawable.SetColor(Colors.White.ToColor());
        drawable.SetCornerRadius(Dimensions.HalfPadding);
        
        var layout = ViewBuilder.CreateView<RelativeLayout>(context, width, height);
        layout.Background = drawable;
        Content.AddView(layout);

        var inner = ViewBuilder.CreateView<LinearLayout>(context, width, height);
        inner.SetPadding(Dimensions.Padding, 30.DpToPx());
        inner.SetGravity(GravityFlags.Center);
        inner.Orientation = Orientation.Vertical;
        layout.AddView(inner);
        
        // If Items is null the lifted comparison is false, so a missing list counts as a single
        // page.
        var hasSeveralPages = ViewModel.Items?.Count > 1;
        // With several pages the list gets height 0 and weight 1, so it fills the vertical space
        // left by the indicators and footer. A single page just wraps.
        _list = ViewBuilder.CreateView<HorizontalListView>(Context!, ViewBuilder.Match, hasSeveralPages ? 0 : ViewBuilder.Wrap);
        _list.AddSelector(typeof(NoticeDialogHelperView), typeof(NoticeDialogHelper));
        // Removing the handler before adding it keeps it attached once even if CreateUI runs
        // again.
        _list.PageSelected -= OnPageSelected;
        _list.PageSelected += OnPageSelected;
        _list.BindingContext = BindingContext;
        inner.AddView(_list);
        if (hasSeveralPages) {
            _list.SetWeight(1);
        }
        
        // Makes a fling settle on the item nearest the centre.
        var snapHelper = new LinearSnapHelper();
        snapHelper.AttachToRecyclerView(_list);

        _indicators = ViewBuilder.CreateView<AppIndicatorView>(Context!, ViewBuilder.Wrap);
        _indicators.SetCount(ViewModel?.Items?.Count ?? 0);
        _indicators.SetMarginBottom(Dimensions.Padding);
        inner.AddView(_indicators);
        
        _footerView = ViewBuilder.CreateView<FooterButtonContainer>(Context!, ViewBuilder.Match, ViewBuilder.Wrap);
        inner.AddView(_footerView);
        
        // Hidden only for exactly one item. A null view model or null Items leaves the indicators
        // visible.
        _indicators.Visibility = ViewModel is { Items.Count: 1} ? ViewStates.Gone : ViewStates.Visible;
        // Shown when there are footer commands or more than one page. A null view model,
        // FooterCommands or Items fails its pattern, so it counts as not shown.
        _footerView.Visibility = ViewModel is { FooterCommands.Length: > 0 } or { Items.Count: > 1 } ? 
            ViewStates.Visible : ViewStates.Gone;
    }

    /// <summary>
    /// Forwards the list's page changes into Index, which pushes them to the view model.
    /// </summary>
    private void OnPageSelected(object? sender, int position)
    {
        Index = position;
    }
}
