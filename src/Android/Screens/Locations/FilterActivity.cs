/*
 * Builds the filter screen on top of the shared list activity. CreateView first lays out a header
 * row with a clear button on the left and a close button on the right, then lets the base add its
 * list. AddSelectors pairs four filter item types with their views. Bind attaches both buttons to
 * view model commands after the base bindings.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.UI.ViewProperties;
using Freed.Core.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Locations;

namespace TorbeZo.Android.Screens.Locations
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class FilterActivity : BaseListActivity<FilterViewModel>
    {
        private ButtonView _clear;
        private ButtonView _close;

        protected override FreedColor BackgroundColor => Colors.DarkGreen;

        public override void CreateView()
        {
            // With no Content container, both the header and the base layout are skipped.
            if (Content is null) return;

            var header = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            header.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);
            header.SetPadding(Dimensions.HalfPadding, Dimensions.HalfPadding);
            Content.AddView(header);

            // Zero width plus weight 1 lets this inner row take all the spare width of the header,
            // so _close, added after it, ends up at the right edge.
            var buttons = ViewBuilder.CreateView<LinearLayout>(this, 0, ViewBuilder.Wrap);
            header.AddView(buttons);
            buttons.SetWeight(1f);

            _clear = ViewBuilder.CreateView<ButtonView>(this, ViewBuilder.Wrap);
            buttons.AddView(_clear);

            _close = ViewBuilder.CreateView<ButtonView>(this, ViewBuilder.Wrap);
            header.AddView(_close);

            // Runs last, so the header goes into Content before whatever the base adds.
            base.CreateView();
        }

        protected override void AddSelectors()
        {
            if (List is null) return;

            List.AddSelector(typeof(SelectSectionView), typeof(TorbeZo.Core.BL.SectionItems.OGSelectSectionItem));
            List.AddSelector(typeof(OGCheckboxSectionView), typeof(TorbeZo.Core.BL.SectionItems.OGCheckboxSectionItem));
            List.AddSelector(typeof(EmptySpaceListView), typeof(TorbeZo.Core.BL.ListItems.EmptySpaceListItem));
            List.AddSelector(typeof(FilterSubTitleListView), typeof(TorbeZo.Core.BL.ListItems.SubTitleListItem));
        }

        public override void Bind()
        {
            base.Bind();

            var set = CreateBindingSet();

            // Each button gets its command as its DataContext rather than a click handler.
            set.Bind(_close).For("DataContext").To(x => x.C_Close);
            set.Bind(_clear).For("DataContext").To(x => x.C_ClearFilter);
            set.Apply();
        }

        protected override void AddBackgroundView(RelativeLayout layout)
        {
            // A fixed-size background image pinned to the top-left corner of the given layout.
            var view = ViewBuilder.CreateView<IntroBackgroundView>(this, Dimensions.IntroBackgroundWidth, Dimensions.IntroBackgroundHeight);
            layout.AddView(view);
            view.AlignToParent(XAlign.Left, YAlign.Top);
        }
    }
}
