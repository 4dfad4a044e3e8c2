/*
 * Lays out a tab fragment as a vertical column. An optional header from AddHeader comes first,
 * followed by a weighted area that stacks Content, a LoaderView and a ScreenNotification. Bind
 * targets the views that CreateView creates, tying the loader's visibility to IsLoading and the
 * notification's data and visibility to the view model.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.ViewModels;

namespace TorbeZo.Android.Screens.Base;

public abstract class AppBaseTabFragment<TViewModel> : Freed.Android.Base.Mvx.Lifecycle.BaseTabFragment<TViewModel>
	where TViewModel : AppViewModel
{
	protected LinearLayout? Content;
	protected LoaderView? Loader;

	protected ScreenNotification? ScreenNotification;

	protected override void CreateView()
	{
		var main = ViewBuilder.CreateView<LinearLayout>(Context!, ViewBuilder.Match);
		main.Orientation = Orientation.Vertical;

		AddHeader(main);

		// add content
		var contentParent = ViewBuilder.CreateView<RelativeLayout>(Context!, ViewBuilder.Match, 0);
		main.AddView(contentParent);
		// A height of 0 with weight 1 makes this area fill whatever height the header leaves.
		contentParent.SetWeight(1);

		Content = ViewBuilder.CreateView<LinearLayout>(Context!, ViewBuilder.Match, ViewBuilder.Match);
		Content.Orientation = Orientation.Vertical;
		contentParent.AddView(Content);

		// add loader
		Loader = ViewBuilder.CreateView<LoaderView>(Context!);
		// The loader and notification are added after Content, so the RelativeLayout draws them on
		// top of it.
		contentParent.AddView(Loader);

		// add screen notification
		ScreenNotification = ViewBuilder.CreateView<ScreenNotification>(Context!);
		contentParent.AddView(ScreenNotification);

		((ViewGroup)View!).AddView(main);
	}

	protected virtual void AddHeader(LinearLayout layout)
	{

	}
	protected override void Bind()
	{
		using var set = this.CreateBindingSet<AppBaseTabFragment<TViewModel>, TViewModel>();

		// loader
		set.Bind(Loader)
			.For(v => v.Visibility)
			.To((TViewModel x) => x.IsLoading)
			.WithConversion(new Freed.Android.Base.Mvx.Converters.VisibilityConverter());

		// screen notification
		set.Bind(ScreenNotification)
			.For(v => v.DataContext)
			.To((TViewModel x) => x.ScreenNotification);

		// The visibility converter maps HasScreenNotification to view visibility, so the
		// notification shows only when one exists.
		set.Bind(ScreenNotification)
			.For(v => v.Visibility)
			.To((TViewModel x) => x.HasScreenNotification)
			.WithConversion(new Freed.Android.Base.Mvx.Converters.VisibilityConverter());

		// Apply activates the bindings, and the using declaration disposes the set afterwards.
		set.Apply();
	}
}
