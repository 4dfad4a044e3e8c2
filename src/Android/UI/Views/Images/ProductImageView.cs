/*
 * Rounded product picture whose DataContext is a ProductImageHelper. It loads the helper's
 * ImageUrl, dims itself when not selected, and on tap runs the helper's ClickCommand with the
 * helper itself as the argument. Setting DataContext hides the view for null, clears the old
 * bindings, swaps the context and then rebuilds the bindings, in that order.
 */
using Android.Views;
using Freed.Android.Base.Mvx.Contracts;
using Freed.Core.Commands;
using MvvmCross.Base;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Core.BL.Helpers;

namespace TorbeZo.Android.UI.Views.Images;

internal class ProductImageView : GlideRoundedCornersImageView, IFreedMvxBindable
{
    public ProductImageView(global::Android.Content.Context context) : base(context)
    {
        this.CreateBindingContext();
        // Removing the handler before adding it keeps OnClick from being attached twice on this
        // instance.
        Click -= OnClick;
        Click += OnClick;
    }

    void OnClick(object? sender, EventArgs e)
    {
        ClickCommand?.Execute(Helper);
    }

    public FreedCommand? ClickCommand { get; set; }

    public ProductImageHelper? Helper { get; set; }

    [MvxSetToNullAfterBinding]
    public virtual object? DataContext
    {
        get { return BindingContext?.DataContext; }
        set
        {
            // A null context hides the view, but bindings are still rebuilt against that null
            // context.
            Visibility = (value == null) ? ViewStates.Gone : ViewStates.Visible;

            // The previous bindings stop before the new context reaches them.
            this.ClearAllBindings();
            if (BindingContext != null)
            {
                BindingContext.DataContext = value;
            }

            CreateBindings();
        }
    }

    protected void CreateBindings()
    {
        var set = this.CreateBindingSet<ProductImageView, ProductImageHelper>();
        set.Bind(this).For(nameof(ClickCommand)).To(x => x.ClickCommand);
        // Binds the whole helper object to Helper, so that OnClick can pass it as the command
        // parameter.
        set.Bind(this).For(nameof(Helper)).To(x => x);
        set.Bind(this).For(nameof(Url)).To(x => x.ImageUrl);
        set.Bind(this).For(nameof(Selected)).To(x => x.Selected);
        set.Apply();
    }

    public override bool Selected
    {
        get => base.Selected;
        set
        {
            // An unselected view is drawn at half opacity: false gives Alpha 0.5 and true gives 1.
            Alpha = value ? 1 : 0.5f;
            base.Selected = value;
        }
    }

    public IMvxBindingContext? BindingContext { get; set; }
}
