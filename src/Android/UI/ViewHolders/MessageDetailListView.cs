/*
 * Renders one message as an expandable entry: a header row with a chevron badge, title, an orange
 * unread dot and the date, then a panel with an image and HTML body that is handed to the
 * expandable card as its ShowView. The constructor builds the whole view tree once; Bind then
 * links the card's Collapsed state two ways with the message's Collapsed value and also binds this
 * holder's own Collapsed setter to that value, so the chevron icon follows the same flag. The
 * dot's visibility is derived from HasBeenRead through a converter.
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
using TorbeZo.Android.Common.ValueConverters;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
	class MessageDetailListView : BaseViewHolder<MessageResponse>
	{
		#region Public Properties

		/// <summary>
		/// Write-only and bound by name in Bind; it only swaps the chevron icon, showing the down
		/// icon for true and the up icon for false.
		/// </summary>
		public bool Collapsed
		{
			set
			{
				_chevron.Image = value ? Images.IconChevronDown : Images.IconChevronUp;
			}
		}
		#endregion

		#region Fields

		private readonly ExpandableCardView _card;
		private readonly FreedImageView _chevron;
		private readonly TitleView _title;
		private readonly View _newView;
		private readonly InfoTextView _date;
		private readonly GlideRoundedCornersImageView _image;
		private readonly HtmlTextView _text;
		#endregion

		#region Constructors

		public MessageDetailListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			(itemView as LinearLayout).Orientation = Orientation.Vertical;
			itemView.SetBackgroundColor(Colors.White.ToColor());
			itemView.SetPadding(Dimensions.Padding, 0);

			_card = ViewBuilder.CreateView<ExpandableCardView>(
				Context,
				ViewBuilder.Match,
				ViewBuilder.Wrap);
			// Elevation and background are cleared so the card adds no shadow or fill of its own
			// on top of the white item view.
			_card.Elevation = 0;
			_card.Background = null;
			itemView.AddView(_card);

			var cardLayout = ViewBuilder.CreateView<LinearLayout>(
				Context,
				ViewBuilder.Match,
				ViewBuilder.Wrap);
			cardLayout.Orientation = Orientation.Vertical;
			cardLayout.SetPadding(0, Dimensions.Padding);
			_card.AddView(cardLayout);

			var row = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			cardLayout.AddView(row);

			var chevronBg = new GradientDrawable();
			chevronBg.SetColor(Colors.DarkGreen.ToColor());
			chevronBg.SetCornerRadius(Dimensions.CornerRadius);

			_chevron = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize24);
			_chevron.SetMarginRight(Dimensions.HalfPadding);
			_chevron.SetColorFilter(Colors.White.ToColor());
			// Starts on the same icon the Collapsed setter picks for true, until the binding
			// supplies the message's value.
			_chevron.Image = Images.IconChevronDown;
			_chevron.Background = chevronBg;
			row.AddView(_chevron);

			var textContainer = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			textContainer.SetPaddingLeft(Dimensions.HalfPadding);
			textContainer.Orientation = Orientation.Vertical;
			row.AddView(textContainer);

			_title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			textContainer.AddView(_title);

			var sublineContainer = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			sublineContainer.SetGravity(GravityFlags.CenterVertical);
			textContainer.AddView(sublineContainer);

			// The unread marker is a small view sized from 10dp, with an orange background whose
			// corners are rounded by 10dp.
			var newBg = new GradientDrawable();
			newBg.SetColor(Colors.Orange.ToColor());
			newBg.SetCornerRadius(10.DpToPx());

			_newView = ViewBuilder.CreateView<View>(Context, 10.DpToPx());
			_newView.SetMarginRight(5.DpToPx());
			_newView.Background = newBg;
			sublineContainer.AddView(_newView);

			_date = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			_date.SetTextColor(Colors.TextGray.ToColor());
			sublineContainer.AddView(_date);

			var card = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			card.Orientation = Orientation.Vertical;
			cardLayout.AddView(card);
			// Only this panel with the image and body is given to the card as ShowView; the header
			// row added earlier stays outside it.
			_card.ShowView = card;

			// The image is full width with a fixed height of 200dp and a Padding gap below it
			// before the HTML text.
			_image = ViewBuilder.CreateView<GlideRoundedCornersImageView>(
				Context,
				ViewBuilder.Match,
				200.DpToPx());
			_image.SetMarginBottom(Dimensions.Padding);
			card.AddView(_image);

			_text = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			_text.SetTextColor(Colors.TextGray.ToColor());
			_text.SetFont(Fonts.RegularFont.ToFont());
			_text.SetSize(Fonts.P1FontSize);
			card.AddView(_text);

			var divider = ViewBuilder.CreateView<DividerView>(Context);
			itemView.AddView(divider);
		}
		#endregion

		#region Protected Methods

		protected override void Bind()
		{
			var set = this.CreateBindingSet<MessageDetailListView, MessageResponse>();

			// TwoWay writes a collapse or expand made through the card back into
			// MessageResponse.Collapsed, so the value stored on the item stays in step with the
			// card.
			set.Bind(_card).For("Collapsed")
				.To(x => x.Collapsed)
				.TwoWay();

			// Binding the holder itself to the same Collapsed value drives the setter above, which
			// keeps the chevron icon in line with the card.
			set.Bind(this).For("Collapsed").To(x => x.Collapsed);

			// HasBeenRead is passed through InvertedVisibilityConverter, so the dot's visibility
			// is the inverse of the read flag.
			set.Bind(_newView).For(v => v.Visibility)
				.To(item => item.HasBeenRead)
				.WithConversion(new InvertedVisibilityConverter(), null);

			set.Bind(_title).For(v => v.Text).To(x => x.Title);
			set.Bind(_date).For(v => v.Text).To(x => x.DisplayPublishedDate);
			set.Bind(_image).For(v => v.Url).To(x => x.ImageUrl);
			set.Bind(_text).For(v => v.HtmlData).To(x => x.Text);

			set.Apply();
		}
		#endregion
	}
}
