/*
 * A white card that flips a Collapsed flag on each click and shows or hides two optional child
 * views in opposite directions. The Collapsed setter applies both visibilities first and then
 * raises PropertyChanged, so listeners see the views already updated.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.CardView.Widget;
using Freed.Android.Base.Mvx.Extensions;
using TorbeZo.Core.UI;
using View = Android.Views.View;

namespace TorbeZo.Android.UI.Components;

internal class ExpandableCardView : CardView, INotifyPropertyChanged
{
    private bool _collapsed;

    public ExpandableCardView(Context context) : base(context)
    {
        SetCardBackgroundColor(Colors.White.ToColor());
        
        Click -= OnClick;
        Click += OnClick;
    }

    private void OnClick(object sender, EventArgs e)
    {
        Collapsed = !Collapsed;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public virtual bool Collapsed
    {
        get => _collapsed;
        set
        {
            if (value == _collapsed) return;
            
            _collapsed = value;
            
            // When Collapsed is true, HideView becomes visible and ShowView gone; when false it is
            // the reverse. A null view is skipped.
            var visibility = value ? ViewStates.Visible : ViewStates.Gone;
            if (HideView != null) HideView.Visibility = visibility;
            if (ShowView != null) ShowView.Visibility = visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Collapsed)));
        }
    }

    /// <summary>
    /// Assigning these views does not apply the current state; their visibility only changes on the
    /// next change of Collapsed.
    /// </summary>
    public View HideView { get; set; }
    public View ShowView { get; set; }
}
