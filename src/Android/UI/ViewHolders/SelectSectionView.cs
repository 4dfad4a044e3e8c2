/*
 * A section row for OGSelectSectionItem that adds two bindings on top of the bindings its base
 * class creates.
 */
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Core.Contracts;
using Freed.Core.Mvx;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Android.UI.Views;

namespace TorbeZo.Android.UI.ViewHolders;

internal class SelectSectionView : BaseSectionView<OGSelectSectionItem>
{
    public SelectSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
    }

    protected override void Bind()
    {
        // The base bindings are set up first. This set only binds the Layout's Value and wires the
        // item's Command to the Layout's ClearCommand.
        base.Bind();
        var set = this.CreateBindingSet<SelectSectionView, OGSelectSectionItem>();
            
        set.Bind(Layout).For(nameof(Layout.Value))
            .To(x => x.Value);
        set.Bind(Layout).For(nameof(Layout.ClearCommand))
            .To(x => x.Command);

        set.Apply();
    }
}
