using System;
using Android.Content;
using Android.Widget;
using Freed.Core.Attributes;
using Object = Java.Lang.Object;

namespace TorbeZo.Android.UI.Components.Tabs
{
    /// <summary>
    /// Base for custom tab views; the layout calls SetContent once per tab with its pager position.
    /// </summary>
    internal abstract class OGTabItem : LinearLayout
    {
        public abstract void SetContent(TabViewModelAttribute attribute, int position);
        
        public OGTabItem(Context context) : base(context)
        {}
    }
}
