/*
 * Base for tab fragments whose body is one vertical list filling the remaining height of Content.
 * CreateView adds the list, passes it the fragment's BindingContext and then calls the subclass's
 * AddSelectors; Bind connects items and taps to the view model. A scroll listener asks a paged
 * collection for its next page as the user nears the end, with a flag so one approach gives one
 * request.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx;
using Freed.Android.UI;
using Freed.Core.Common;
using Freed.Core.ViewModels.Contracts;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Lists;
using TorbeZo.Core.ViewModels;
using System;
using System.Linq.Expressions;

namespace TorbeZo.Android.Screens.Base
{
    public abstract class BaseListFragment<TViewModel> : AppBaseTabFragment<TViewModel> where TViewModel : AppViewModel
    {
        protected VerticalListView List;

        /// <summary>
        /// Set when a load is requested and cleared only once the position drops back under the
        /// limit. After a new page arrives, the scroll range grows, the limit moves past the
        /// position and the flag resets.
        /// </summary>
        private bool _isLoadingMore;

        protected abstract void AddSelectors();

        /// <summary>
        /// Subclasses may point the list at another property; by default it binds vm.Sections.
        /// </summary>
        protected virtual Expression<Func<TViewModel, object>> ItemsSource => vm => vm.Sections;

        protected override void CreateView()
        {
            base.CreateView();

            if (Content is null)
                return;

            // Height 0 plus weight 1 below lets the list take whatever height Content leaves.
            List = ViewBuilder.CreateView<VerticalListView>(Context, ViewBuilder.Match, 0);
            List.AddOnScrollListener(new PaginationScrollListener(OnScroll));

            Content.AddView(List);
            List.SetWeight(1);
            // With clipping off, items can scroll into the padding area instead of being cut at
            // it.
            List.SetClipToPadding(false);
            List.SetClipChildren(false);
            List.BindingContext = BindingContext;

            AddSelectors();
        }

        private void OnScroll(float position)
        {
            // Paging only applies when the view model is an IListViewModel whose Items is an
            // IPagedObservableCollection; otherwise scrolling does nothing.
            if (ViewModel is not IListViewModel viewModel ||
                viewModel.Items is not IPagedObservableCollection collection)
                return;

            if (List is null || Content is null)
                return;

            // Stops after the last page reported by the first response, e.g. CurrentPage 3 of
            // TotalPages 3 requests nothing.
            if (collection.CurrentPage >= collection.StartResponse.TotalPages)
                return;

            // With a 5000 px scroll range and an 800 px Content, the limit is 3400, so positions
            // past 3400 request more.
            var limit = List.ComputeVerticalScrollRange() - Content.Height * 2;

            try
            {
                if (position > limit)
                {
                    if (_isLoadingMore)
                        return;

                    _isLoadingMore = true;
                    collection.C_LoadMore?.Execute();
                }
                else
                {
                    _isLoadingMore = false;
                }
            }
            catch
            {

            }
        }

        protected override void Bind()
        {
            base.Bind();
            var set = CreateBindingSet();

            set.Bind(List).For(v => v.ItemsSource).To(ItemsSource);
            // Taps on list items go to the view model's C_ItemTapped.
            set.Bind(List).For(v => v.ItemClick).To(x => x.C_ItemTapped);

            set.Apply();
        }
    }
}
