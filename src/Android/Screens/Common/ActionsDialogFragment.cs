/*
 * Builds and binds a bottom-anchored action sheet: a rounded white panel with a short drag handle,
 * a header row holding an icon and a title, and a vertical list of sections. CreateUI creates the
 * views and stores three of them in fields. Bind then ties those fields to the view model's
 * Sections, C_ItemTapped, Image and Title, so Bind depends on CreateUI having run first. When
 * Content is null, CreateUI returns before assigning any field.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components.Lists;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Android.UI.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.UI.ViewProperties;
using Freed.Android.Utils;
using Freed.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.ViewModels.Common;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Common.ValueConverters;

namespace TorbeZo.Android.Screens.Common;

[MvxDialogFragmentPresentation]
internal class ActionsDialogFragment : AnimatedDialog<ActionDialogViewModel>
{
    private VerticalListView _list;
    private FreedImageView _image;
    private TitleView _title;

    public override void Bind()
    {
        var set = CreateBindingSet();

        set.Bind(_list).For(x => x.ItemsSource).To(x => x.Sections);
        set.Bind(_list).For(x => x.ItemClick).To(x => x.C_ItemTapped);
        set.Bind(_image).For(x => x.Image).To(x => x.Image);
        set.Bind(_title).For(x => x.Text).To(x => x.Title);

        set.Apply();
    }

    public override void CreateUI(Context? context)
    {
        if (Content == null)
            return;

        Content.SetGravity(GravityFlags.Bottom | GravityFlags.CenterHorizontal);

        var background = new GradientDrawable();
        background.SetColor(TorbeZo.Core.UI.Colors.White.ToColor());
        // Only the first two radii are nonzero, which suits a panel that the gravity set above
        // pins to the bottom of the screen.
        background.SetCornerRadii(Dimensions.HalfPadding, Dimensions.HalfPadding, 0, 0);

        var view = ViewBuilder
           .CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap)
           .SetGravity(GravityFlags.Center)
           .SetPaddingTop(Dimensions.Padding)
           .SetOrientation(Orientation.Vertical)
           .SetBackground(background)
           .SetClip(true)
           .AddTo(Content);


        var handleBackground = new GradientDrawable();
        handleBackground.SetColor(TorbeZo.Core.UI.Colors.DragHandlerColor.ToColor());
        // A 4 dp radius on a bar that is 4 dp tall rounds its ends fully, so the 40 by 4 dp handle
        // below reads as a pill.
        handleBackground.CornerRadius = 4.DpToPx();

        ViewBuilder.CreateView<View>(Context, 40.DpToPx(), 4.DpToPx())
            .SetBackground(handleBackground)
            .AddTo(view);

        var top = ViewBuilder
           .CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap)
           .SetPadding(Dimensions.Padding, Dimensions.HalfPadding)
           .SetGravity(GravityFlags.CenterVertical | GravityFlags.Left)
           .AddTo(view);

        _image = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize30)
            .SetColorFilter(TorbeZo.Core.UI.Colors.TextGray.ToColor())
            .AddTo(top);

        _title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap)
            .SetMarginLeft(Dimensions.HalfPadding)
            .SetTextColor(TorbeZo.Core.UI.Colors.TextGray.ToColor())
            .AddTo(top);

        _list = ViewBuilder.CreateView<VerticalListView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        // Each selector pairs a row view type with an item type that may appear in Sections; the
        // radio item type comes from the Freed library namespace rather than the app's own item
        // types.
        _list.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
        _list.AddSelector(typeof(RadioSectionView), typeof(Freed.Core.BL.Sections.RadioSectionItem));
        _list.AddSelector(typeof(SortingListView), typeof(SortingListItem));
        // The list gets the dialog's binding context, so it shares the view model context that
        // Bind uses for the other views.
        _list.BindingContext = BindingContext;

        view.AddView(_list);
    }
}
