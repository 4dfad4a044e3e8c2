/*
 * A title list row that keeps its base layout and binding but shrinks the title to the P1 font
 * size. This replaces the H2 size set by the base constructor.
 */
using Android.Views;
using Freed.Android.Utils;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders;

internal class SubTitleListView : TitleListView
{
    public SubTitleListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        Title.SetSize(Fonts.P1FontSize);
    }
}
