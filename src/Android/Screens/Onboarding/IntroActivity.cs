/*
 * Draws the intro screen: a horizontal gradient background behind a transparent status bar, a
 * tappable logo, and a title text bound to the view model's Title. Tapping the logo runs the view
 * model's environment-switch command. CreateView builds the text view that Bind later attaches to.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Onboarding;
using TextUtils = Freed.Android.Utils.TextUtils;

namespace TorbeZo.Android.Screens.Onboarding
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class IntroActivity : AppBaseActivity<IntroViewModel>
    {
        private TextView _text;

        protected override Color StatusbarColor => Color.Transparent;

        protected override FreedColor NavigationBarColor => null;

        protected override void SetBackgroundColor(View view)
        {
            // Two gradient stops, read left to right: the fixed hex colour, then DarkGreen.
            var colors = new int[]
            {
                FreedColor.FromHex("#0D6E25").ToColor(),
                Colors.DarkGreen.ToColor()
            };

            var drawable = new GradientDrawable(GradientDrawable.Orientation.LeftRight, colors);

            view.Background = drawable;
        }

        public override void CreateView()
        {
            Footer?.SetPadding(Dimensions.DoublePadding, Dimensions.Padding);
            // Content and Footer are optional here; when Content is null, the logo and text are
            // still built but never added to the screen.
            Content?.SetGravity(GravityFlags.CenterHorizontal | GravityFlags.Top);

            var logo = ViewBuilder.CreateView<IntroLogoView>(this, Dimensions.IntroLogoWidth, Dimensions.IntroLogoHeight);
            logo.SetMarginTop(80.DpToPx());
            // Removing the handler first keeps a single subscription even if this line runs twice
            // for the same view.
            logo.Click -= OnLogoClick;
            logo.Click += OnLogoClick;
            Content?.AddView(logo);

            // The text width is 60% of the screen width, truncated to whole pixels; for example,
            // 1080 px gives 648 px.
            var width = (int)(ScreenUtils.GetScreenWidth() * 0.6);
            _text = ViewBuilder.CreateView<TextView>(this, width, ViewBuilder.Wrap);
            _text.SetMarginTop(45.DpToPx());
            _text.Gravity = GravityFlags.Center;
            _text.SetTextColor(Colors.White.ToColor());
            _text.SetSize(Fonts.H1FontSize);
            _text.SetFont(Fonts.KomuFont.ToOtfFont());
            Content?.AddView(_text);
        }

        private void OnLogoClick(object sender, EventArgs e)
        {
            // The null-conditionals make the tap do nothing when the view model or the command is
            // absent, and the command receives no parameter.
            ViewModel?.C_SwitchEnvironment?.Execute(null);
        }

        public override void Bind()
        {
            base.Bind();

            var set = CreateBindingSet();
            set.Bind(_text).For("Text").To(x => x.Title);
            set.Apply();
        }
    }
}
