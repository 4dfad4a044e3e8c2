/*
 * Draws a round-cornered white button with a centred icon and a black spinner layered over it in
 * the same spot. Bindings to a Command supply the icon, the click command and the enabled state.
 * When the data context is a LoaderCommand, an extra binding shows or hides the spinner from its
 * loading flag. Disabling the button dims it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Google.Android.Material.ProgressIndicator;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.Commands;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components.Buttons;

/// <summary>
/// The icon button.
/// </summary>
internal class IconButton : BaseButton
{
	private readonly FreedImageView _icon;
	private readonly CircularProgressIndicator _loader;

	/// <summary>
	/// The constructor
	/// </summary>
	public IconButton(Context context) : base(context)
	{
		SetGravity(GravityFlags.Center);
		
		var centerLayout = ViewBuilder.CreateView<RelativeLayout>(Context, ViewBuilder.Wrap);
		AddView(centerLayout);
		
		var drawable = new GradientDrawable();
		drawable.SetColor(Colors.White.ToColor());
		// The corner radius is half of the 24 icon dimension, so a button about that tall gets
		// fully rounded ends.
		drawable.SetCornerRadius(Dimensions.IconSize24 / 2);
		Background = drawable;

		_icon = ViewBuilder.CreateView<FreedImageView>(context, Dimensions.IconSize24);
		centerLayout.AddView(_icon);
		this._icon.CenterInParent();

		// The spinner is black so it shows up against the white background.
		_loader = LoaderView.CreateProgressLoader(context, Colors.Black);
		_loader.IndicatorSize = Dimensions.IconSize20;
		_loader.Visibility = ViewStates.Gone;
		// The spinner always spins; only its visibility changes, through the loader binding.
		_loader.Indeterminate = true;
		centerLayout.AddView(_loader);
		this._loader.CenterInParent();
	}
	
	/// <summary>
	/// The data context object.
	/// </summary>
	public override object DataContext
	{
		get => base.DataContext;
		set
		{
			// The base context is set before the loader bindings are added, so they bind against
			// the new value.
			base.DataContext = value;
			// A plain Command gets no loader binding, so its spinner stays hidden.
			if (value is LoaderCommand)
				CreateLoaderBindings();
		}
	}

	/// <summary>
	/// Setting the icon color.
	/// </summary>
	public Color IconColor
	{
		set => _icon.SetColorFilter(value);
	}

	private void CreateLoaderBindings()
	{
		// ReSharper disable InconsistentNaming
		var bindingSet = this.CreateBindingSet<IconButton, LoaderCommand>();
		// The loading flag is turned into a view visibility by the converter.
		bindingSet.Bind(_loader).For(x => x.Visibility).To(x => x.IsLoading).WithConversion(new VisibilityConverter());
		bindingSet.Apply();
		// ReSharper restore InconsistentNaming
	}

	/// <summary>
	/// Overriding to create the bindings
	/// </summary>
	protected override void CreateBindings()
	{
		// ReSharper disable InconsistentNaming
		var bindingSet = this.CreateBindingSet<IconButton, Command>();
		bindingSet.Bind(_icon).For(x => x.Image).To(x => x.Icon);
		bindingSet.Bind(this).For(x => x.ClickCommand).To(x => x);
		// Enabled follows whether the command can execute, and goes through the override below,
		// which also sets the alpha.
		bindingSet.Bind(this).For(x => x.Enabled).To(x => x.CanExecuteResult);
		bindingSet.Apply();
		// ReSharper restore InconsistentNaming
	}
	
	/// <summary>
	/// The state of the button
	/// </summary>
	public override bool Enabled
	{
		get => base.Enabled;
		set
		{
			base.Enabled = value;
			// A disabled icon button fades to half opacity; enabling it restores full opacity.
			Alpha = value ? 1.0f : 0.5f;
		}
	}
}
