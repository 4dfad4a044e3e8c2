/*
 * Shows a centred, scrollable notification screen with an optional image, a title, body text and
 * an optional button, filled by MvvmCross bindings to the ScreenNotification model in Core. Each
 * DataContext assignment rebuilds every binding through CreateBindings. The button's command
 * arrives through the Command property, which the binding set targets by name.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Contracts;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using MvvmCross.Base;
using MvvmCross.Binding;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.UI;
using Context = Android.Content.Context;

namespace TorbeZo.Android.UI.Components
{
    public class ScreenNotification : LinearLayout, IFreedMvxBindable
    {
        private readonly TextView _body;
        private readonly TextView _title;
        private readonly FreedImageView _image;
        private readonly ButtonView _button;
        /// <summary>
        /// Kept between calls so that CreateBindings can dispose the previous set before building a
        /// new one.
        /// </summary>
        private MvxFluentBindingDescriptionSet<ScreenNotification, Core.BL.Helpers.ScreenNotification>? _bindingSet;

        public ScreenNotification(Context context) : base(context)
        {
            // Runs first; the DataContext getter and setter skip the context while BindingContext
            // is null.
            this.CreateBindingContext();
            SetBackgroundColor(Colors.Background.ToColor());
            
            var scroll = ViewBuilder.CreateView<ScrollView>(context, ViewBuilder.Match);
            AddView(scroll);
            // FillViewport stretches the content to the scroll view's height, so short content is
            // centred vertically by the Center gravity.
            scroll.FillViewport = true;
            
            var content = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match);
            content.SetPadding(Dimensions.Padding, 0);
            content.SetGravity(GravityFlags.Center);
            content.Orientation = Orientation.Vertical;
            scroll.AddView(content);
            
            _image = ViewBuilder.CreateView<FreedImageView>(context, Dimensions.IconSizeLarge);
            content.AddView(_image);
            _image.SetMarginBottom(Dimensions.Padding);
            
            // 80% of the screen width; on a 1080-pixel-wide screen the cast gives 864 pixels, and
            // the body and button use the same width.
            _title = ViewBuilder.CreateView<TextView>(context, (int) (ScreenUtils.GetScreenWidth() * 0.8f), ViewBuilder.Wrap);
            _title.Gravity = GravityFlags.Center;
            _title.SetFont(Fonts.BoldFont.ToFont());
            _title.SetSize(Fonts.H3FontSize);
            _title.SetTextColor(Colors.LightGreen.ToColor());
            content.AddView(_title);
            _title.SetMarginBottom(Dimensions.Padding);
            
            _body = ViewBuilder.CreateView<TextView>(context, (int) (ScreenUtils.GetScreenWidth() * 0.8f), ViewBuilder.Wrap);
            _body.Gravity = GravityFlags.Center;
            _body.SetFont(Fonts.RegularFont.ToFont());
            _body.SetSize(Fonts.P1FontSize);
            _body.SetTextColor(Colors.Black.ToColor());
            _body.SetMarginBottom(Dimensions.Padding);
            content.AddView(_body);

            _button = ViewBuilder.CreateView<ButtonView>(context, (int) (ScreenUtils.GetScreenWidth() * 0.8f));
            content.AddView(_button);
        }
        
        [MvxSetToNullAfterBinding]
        public new object DataContext
        {
            // Returns null while no binding context exists.
            get => BindingContext?.DataContext;
            set
            {
                // Without a binding context the value is dropped, but the bindings are still
                // rebuilt.
                if (BindingContext is not null)
                    BindingContext.DataContext = value;
                // Bindings are rebuilt on every assignment. CreateBindings clears the previous
                // bindings first so they stop updating.
                CreateBindings();
            }
        }

        public Freed.Core.Commands.FreedCommand Command
        {
            set
            {
                // A null command hides the button; any other command shows it and passes the
                // command on as its DataContext.
                _button.Visibility = value is null ? ViewStates.Gone : ViewStates.Visible;
                _button.DataContext = value;
            }
        }

        public void CreateBindings()
        {
            this.ClearAllBindings();
            _bindingSet?.Dispose();
            _bindingSet = this.CreateBindingSet<ScreenNotification, Core.BL.Helpers.ScreenNotification>();
            
            _bindingSet.Bind(_title).For(b => b.Text).To(x => x.Title);
            _bindingSet.Bind(_body).For(b => b.Text).To(x => x.Body);
            _bindingSet.Bind(_image).For(b => b.Image).To(x => x.Image);
            // HasImage drives visibility through VisibilityConverter, so the image slot is hidden
            // when the notification has no image.
            _bindingSet.Bind(_image).For(b => b.Visibility).To(x => x.HasImage).WithConversion(new VisibilityConverter());
            
            // Targets this view by the property name string, so the value lands in the Command
            // setter above.
            _bindingSet.Bind(this).For("Command").To(x => x.Command);
            
            // No value reaches the views until Apply runs.
            _bindingSet.Apply();
        }
        /// <summary>
        /// Read by the DataContext property and by the MvvmCross binding extensions used in
        /// CreateBindings.
        /// </summary>
        public IMvxBindingContext BindingContext { get; set; }
    }
}
