/*
 * Transaction history screen on a white background: a header above a list of TransactionResponse
 * rows. CreateView adds an info text and an orange header row with date, description and points
 * columns to Content before calling the base. Bind then connects those header views to the view
 * model, and ItemsSource points the list at vm.Items.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Utils;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Account;

namespace TorbeZo.Android.Screens.Account
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class HistoryActivity : BaseListActivity<HistoryViewModel>
    {
        /// <summary>
        /// Created in CreateView and bound in Bind, so CreateView must run first.
        /// </summary>
        private InfoTextView _text;
        private ButtonView _date;
        private ButtonView _points;
        private TitleView _description;

        protected override Freed.Core.UI.FreedColor BackgroundColor => Colors.White;

        protected override System.Linq.Expressions.Expression<System.Func<HistoryViewModel, object>> ItemsSource => vm => vm.Items;

        public override void CreateView()
        {
            if (Content is null)
                return;

            // Bottom padding is 0, so content can reach the bottom edge while the other three
            // sides are padded.
            Content.SetPadding(Dimensions.Padding, Dimensions.Padding, Dimensions.Padding, 0);

            _text = ViewBuilder.CreateView<InfoTextView>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            _text.SetMarginBottom(Dimensions.Padding);
            Content.AddView(_text);

            var background = new GradientDrawable();
            background.SetColor(Colors.Orange.ToColor());
            // Two radii are CornerRadius and two are 0, so only one side of the orange header is
            // rounded.
            background.SetCornerRadii(Dimensions.CornerRadius, Dimensions.CornerRadius, 0, 0);

            var layout = ViewBuilder.CreateView<TransactionLayout>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            layout.Background = background;
            Content.AddView(layout);

            // _date and _points get their content through DataContext, bound to C_Date and
            // C_Points in Bind, not through a text property.
            _date = ViewBuilder.CreateView<ButtonView>(this, ViewBuilder.Wrap);
            layout.LeftView.AddView(_date);

            _description = ViewBuilder.CreateView<TitleView>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            _description.SetTextColor(Colors.White.ToColor());
            // Left-aligns the white description text inside the middle column.
            layout.CenterView.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
            layout.CenterView.AddView(_description);

            _points = ViewBuilder.CreateView<ButtonView>(this, ViewBuilder.Wrap);
            layout.RightView.AddView(_points);

            // Called after the header views are added, so anything the base appends to Content
            // lands below them.
            base.CreateView();
        }

        public override void Bind()
        {
            // The base bindings are applied first; this second set adds only the header bindings.
            base.Bind();
            var set = CreateBindingSet();

            set.Bind(_text).For(v => v.Text).To(x => x.T_Info);
            set.Bind(_date).For(v => v.DataContext).To(x => x.C_Date);
            set.Bind(_description).For(v => v.Text).To(x => x.T_Transaction);
            set.Bind(_points).For(v => v.DataContext).To(x => x.C_Points);

            set.Apply();
        }

        protected override void AddSelectors()
        {
            if (List is null)
                return;

            // Each row is a TransactionResponse object, rendered by TransactionListView.
            List.AddSelector(typeof(TransactionListView), typeof(TransactionResponse));
        }
    }
}
