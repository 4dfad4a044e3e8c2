using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.UI;
using Google.Android.Material.ProgressIndicator;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.Common.ValueConverters;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.Common;
using TorbeZo.Core.Commands;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components.Buttons;

/// <summary>
/// The button component.
/// </summary>
internal class ButtonView : BaseButton
{
	private readonly LinearLayout _container;
	private readonly HtmlTextView _title;
	private readonly FreedImageView _icon;
	private readonly CircularProgressIndicator _loader;
	
	private ButtonType? _buttonType;
	private ButtonIconAlignment? _alignment;

	/// <summary>
	/// The constructor.
	/// </summary>
	public ButtonView(Context context) : base(context)
	{
		SetGravity(GravityFlags.Center);
		this.SetPadding(0, Dimensions.HalfPadding);

		var centerLayout = ViewBuilder.CreateView<RelativeLayout>(Context, ViewBuilder.Wrap);
		AddView(centerLayout);

		_container = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Wrap, ViewBuilder.Wrap);
		_container.SetGravity(GravityFlags.Center);
		centerLayout.AddView(_container);
		this._container.CenterInParent();
		
		_icon = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize16);		
		_icon.SetMargins(Dimensions.HalfPadding, 0);

		_title = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Wrap, ViewBuilder.Wrap);
		_title.SetMargins(Dimensions.HalfPadding, 0);
		_title.SetTextColor(Colors.White.ToColor());
		_title.SetFont(Fonts.BoldFont.ToFont());
		_title.SetSize(Fonts.P1FontSize);
		_title.Gravity = GravityFlags.Center;
		_container.AddView(_title);

		_loader = LoaderView.CreateProgressLoader(context, Colors.White);
		_loader.Visibility = ViewStates.Gone;
		_loader.IndicatorSize = Dimensions.IconSize24;
		// The loader sits beside the container in the RelativeLayout, so both centre on top of
		// each other.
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
			base.DataContext = value;
			// Loading bindings are added only when the context is a LoaderCommand; plain commands
			// have no IsLoading to bind.
			if (value is LoaderCommand)
				CreateLoaderBindings();
		}
	}

	/// <summary>
	/// Overriding to create the bindings
	/// </summary>
	protected override void CreateBindings()
	{
		// ReSharper disable InconsistentNaming
		var bindingSet = this.CreateBindingSet<ButtonView, Command>();
		bindingSet.Bind(_title).For(x => x.HtmlData).To(x => x.Text);
		bindingSet.Bind(_title).For(x => x.Visibility).To(x => x.Text).WithConversion(new StringVisibilityConverter()); 
		bindingSet.Bind(this).For(nameof(Image)).To(x => x.Icon);
		bindingSet.Bind(this).For(x => x.Alignment).To(x => x.IconAlignment);
		bindingSet.Bind(this).For(x => x.ClickCommand).To(x => x);
		bindingSet.Bind(this).For(nameof(ButtonType)).To(x => x.Type);
		bindingSet.Bind(this).For(x => x.Enabled).To(x => x.CanExecuteResult);
		bindingSet.Apply();
		// ReSharper restore InconsistentNaming
	}
	
	private void CreateLoaderBindings()
	{
		// ReSharper disable InconsistentNaming
		var bindingSet = this.CreateBindingSet<ButtonView, LoaderCommand>();
		bindingSet.Bind(this).For(nameof(IsLoading)).To(x => x.IsLoading);
		bindingSet.Apply();
		// ReSharper restore InconsistentNaming
	}
	
	/// <summary>
	/// The loading state of the button
	/// </summary>
	public bool IsLoading
	{
		set
		{
			_loader.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
			_loader.Indeterminate = value;
			// The loading and disabled states use the same 0.4 alpha; a disabled button stays
			// dimmed when loading ends.
			Alpha = value || !Enabled ? 0.4f : 1.0f;
		}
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
			Alpha = value ? 1.0f : 0.4f;
		}
	}

	/// <summary>
	/// The type of the button.
	/// </summary>
	public ButtonType ButtonType
	{
		set
		{
			// Rebuilding the configuration is skipped when the type is unchanged.
			if (_buttonType == value)
				return;
			
			_buttonType = value;
			new ConfigurationBuilder(value).SetConfiguration(this, _title, _icon);
		}	
	}
	
	/// <summary>
	/// The button FreedImage setter.
	/// </summary>
	public FreedImage? Image
	{ 
		set
		{
			// A null image is ignored, so an icon once shown is never cleared through this setter.
			if (_icon.Image == value || value == null)
				return;

			_icon.Image = value;
			// Places the icon, or realigns it, once the alignment is known.
			CheckAlignment();
		} 
	}

	/// <summary>
	/// The button icon alignment relative to text
	/// </summary>
	public ButtonIconAlignment? Alignment
	{
		get => _alignment;
		set
		{
			// A null alignment always passes through, but CheckAlignment then does nothing,
			// leaving any placed icon where it was.
			if (value.HasValue && _alignment == value)
				return;

			_alignment = value;
			CheckAlignment();
		}
	}
	
	private void CheckAlignment()
	{
		// Both the alignment and an image are required before the icon is placed into the
		// container.
		if (!_alignment.HasValue || _icon.Image == null)
			return;
		
		// The icon is detached first so it can be re-added at a new position without AddView
		// failing on a view that already has a parent.
		if (_icon.Parent != null && _icon.Parent is IViewManager viewManager)
			viewManager.RemoveView(_icon);

		// With Left, the icon goes at index 0 and the title's end margin separates the two;
		// otherwise the icon is appended and the title takes a start margin.
		var startPosition = _alignment == ButtonIconAlignment.Left;
		_title.SetMargins(startPosition ? 0 : Dimensions.HalfPadding, 0, startPosition ? Dimensions.HalfPadding : 0, 0);

		if (startPosition)
			_container.AddView(_icon, 0);
		else 
			_container.AddView(_icon);
	}
}
