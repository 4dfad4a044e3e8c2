/*
 * Renders a message as a rounded white card in a list: a full-width image strip on top, then a
 * padded block with the date, the title and the HTML body. The constructor builds the view tree
 * once, and Bind connects each view to one MessageResponse property. This holder has no expand,
 * collapse or read-state handling.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
	class MessageListView : BaseViewHolder<MessageResponse>
	{
		#region Fields

		private readonly GlideImageView _image;
		private readonly TextView _date;
		private readonly TitleView _title;
		private readonly HtmlTextView _body;
		#endregion

		#region Constructors

		public MessageListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			// There is no top padding, only side and bottom padding, so cards stacked in the list
			// are separated by a single Padding gap rather than two.
			itemView.SetPadding(Dimensions.Padding, 0, Dimensions.Padding, Dimensions.Padding);

			var bg = new GradientDrawable();
			bg.SetColor(Colors.White.ToColor());
			bg.SetCornerRadius(10.DpToPx());

			var cardLayout = ViewBuilder.CreateView<LinearLayout>(
				Context,
				ViewBuilder.Match,
				ViewBuilder.Wrap);
			cardLayout.Orientation = Orientation.Vertical;
			cardLayout.Background = bg;
			itemView.AddView(cardLayout);
			// ClipToOutline makes the rounded background's outline clip the card's children, so
			// the top image's corners follow the 10dp radius instead of staying square.
			cardLayout.ClipToOutline = true;

			// The image has a fixed height of 150dp and gets its content from ImageUrl in Bind.
			_image = ViewBuilder.CreateView<GlideImageView>(Context, ViewBuilder.Match, 150.DpToPx());
			cardLayout.AddView(_image);

			var content = ViewBuilder.CreateView<LinearLayout>(
				Context,
				ViewBuilder.Match,
				ViewBuilder.Wrap);
			content.Orientation = Orientation.Vertical;
			// Padding is applied only to the text block, so the image above stays flush with the
			// card's edges.
			content.SetPadding(Dimensions.Padding);
			cardLayout.AddView(content);

			_date = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			_date.SetMarginBottom(Dimensions.HalfPadding);
			_date.SetTextColor(Colors.TextGray.ToColor());
			_date.SetSize(Fonts.P1FontSize);
			_date.SetFont(Fonts.RegularFont.ToFont());
			content.AddView(_date);

			_title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			_title.SetTextColor(Colors.DarkGreen.ToColor());
			_title.SetMarginBottom(Dimensions.HalfPadding);
			content.AddView(_title);

			_body = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			_body.SetTextColor(Colors.TextGray.ToColor());
			_body.SetSize(Fonts.P1FontSize);
			_body.SetFont(Fonts.RegularFont.ToFont());
			content.AddView(_body);

		}
		#endregion

		#region Protected Methods

		protected override void Bind()
		{
			var set = this.CreateBindingSet<MessageListView, MessageResponse>();

			set.Bind(_image).For(v => v.Url).To(x => x.ImageUrl);

			set.Bind(_date).For(v => v.Text).To(x => x.DisplayPublishedDate);
			set.Bind(_title).For(v => v.Text).To(x => x.Title);
			set.Bind(_body).For(v => v.HtmlData).To(x => x.Text);

			set.Apply();
		}
		#endregion
	}
}
