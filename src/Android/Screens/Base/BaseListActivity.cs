/*
 * Adds a weighted VerticalListView to the activity's content and binds its items and taps to the
 * view model. As the user scrolls near the end, it requests the next page. A
 * PaginationScrollListener feeds OnScroll. A load is requested only when the items are a paged
 * collection with pages left.
 */
using AndroidX.RecyclerView.Widget;
using Freed.Android.UI;
using Freed.Core.Common;
using Freed.Core.ViewModels.Contracts;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.UI;
using TorbeZo.Android.UI.Components.Lists;
using TorbeZo.Core.ViewModels;
using System.Linq.Expressions;

namespace TorbeZo.Android.Screens.Base;

internal abstract class BaseListActivity<TViewModel> : AppBaseActivity<TViewModel>
	where TViewModel : AppViewModel
{
	protected VerticalListView? List;

	private bool _isLoadingMore;

	public override void CreateView()
	{
		// Without Content, List stays null and no selectors are added.
		if (Content == null) return;

		List = ViewBuilder.CreateView<VerticalListView>(this, ViewBuilder.Match, 0);
		List.AddOnScrollListener(new PaginationScrollListener(OnScroll));
		Content.AddView(List);
		List.SetWeight(1);
		List!.SetClipToPadding(false);
		List!.SetClipChildren(false);
		List!.BindingContext = BindingContext;

		AddSelectors();
	}

	private void OnScroll(float position)
	{
		if (ViewModel is not IListViewModel listViewModel
			|| listViewModel.Items is not IPagedObservableCollection pages
		) return;

		if (List == null || Content == null) return;

		if (pages.CurrentPage >= pages.StartResponse.TotalPages) return;

		// With a scroll range of 5000 and a content height of 800, the threshold is 3400, and any
		// position beyond it triggers a load.
		var treshold = List!.ComputeVerticalScrollRange() - Content!.Height * 2;
		try
		{
			if (position > treshold)
			{
				// The flag allows one load per pass beyond the threshold, and it resets once the
				// position drops back below it.
				if (_isLoadingMore) return;
				_isLoadingMore = true;

				pages.C_LoadMore?.Execute();
			}
			else _isLoadingMore = false;
		}
		catch { }
	}

	protected abstract void AddSelectors();

	protected virtual Expression<Func<TViewModel, object>> ItemsSource => (TViewModel vm) => vm.Sections!;

	public override void Bind()
	{
		base.Bind();

		using var set = CreateBindingSet();

		// list
		set.Bind(List)
			.For(v => v.ItemsSource)
			.To(ItemsSource);

		set.Bind(List)
			.For(v => v.ItemClick)
			.To((TViewModel x) => x.C_ItemTapped);

		set.Apply();
	}
}
