/*
 * A LinearLayout-based button base class that runs ClickCommand on each click and lets derived
 * classes rebuild their MvvmCross bindings whenever DataContext is assigned. A null DataContext
 * hides the button (Gone), and any other value shows it.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx;
using Freed.Android.Base.Mvx.Contracts;
using Freed.Android.Base.UI;
using Freed.Android.Base.Utils;
using Freed.Core.Commands;
using MvvmCross.Base;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using View = Android.Views.View;

namespace TorbeZo.Android.UI.Components.Buttons
{
    internal abstract class BaseButton : LinearLayout, IFreedMvxBindable
    {
        /// <summary>
        /// Null is allowed; a click with no command does nothing.
        /// </summary>
        public FreedCommand? ClickCommand { get; set; }

        public BaseButton(Context? context) : base(context)
        {
            this.CreateBindingContext();
            // Unsubscribing first keeps a single OnClick attached even if the handler was already
            // added.
            Click -= OnClick;
            Click += OnClick;
        }

        private void OnClick(object? sender, EventArgs e)
        {
            ClickCommand?.Execute();
        }

        [MvxSetToNullAfterBinding]
        public virtual object? DataContext
        {
            get => BindingContext?.DataContext;
            set
            {
                // Gone also removes the button from layout, so it takes no space when there is no
                // data.
                this.Visibility = value == null ? ViewStates.Gone : ViewStates.Visible;
                // The previous bindings stop before the new context reaches them.
                this.ClearAllBindings();
                // When no binding context exists, the value is not stored, and the getter keeps
                // returning null.
                if (BindingContext != null)
                {
                    BindingContext.DataContext = value;
                }

                // Derived classes re-declare their bindings here after each DataContext
                // assignment, because every earlier binding was just cleared.
                CreateBindings();
            }
        }

        protected abstract void CreateBindings();

        public IMvxBindingContext? BindingContext { get; set; }
    }
}
