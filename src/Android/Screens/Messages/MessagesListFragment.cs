/*
 * Shows the messages tab as a list fragment bound to the view model's Items, drawing each
 * MessageResponse item with a MessageDetailListView.
 */
using System;
using System.Linq.Expressions;
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.ViewModels.Messages;

namespace TorbeZo.Android.Screens.Messages
{
    [MvxTabLayoutPresentation]
    [Register(nameof(MessagesListFragment))]
    internal class MessagesListFragment : BaseMainListTabFragment<ListViewModel>
    {
        protected override Expression<Func<ListViewModel, object>> ItemsSource => vm => vm.Items;

        protected override void AddSelectors()
        {
            // The mapping is skipped when the list view hasn't been created.
            if (List is null) return;

            List.AddSelector(typeof(MessageDetailListView), typeof(MessageResponse));
        }
    }
}
