/*
 * Shows a wrapping group of orange text labels with 4dp spacing, rebuilt from a string array on
 * each set. The product variant only changes the labels' font size.
 */
using Android.Content;
using Android.Views;
using Freed.Android.UI;
using Google.Android.Material.Chip;

namespace TorbeZo.Android.UI.Views;

public class LabelGroupLayout : ChipGroup
{
    public LabelGroupLayout(Context context) : base(context)
    {
        ChipSpacingHorizontal = 4.DpToPx();
        ChipSpacingVertical = 4.DpToPx();
    }
    
    public string[] Labels
    {
        set => CreateLabels(value, false);
    }
    
    public string[] ProductLabels
    {
        set => CreateLabels(value, true);
    }

    public void CreateLabels(string[] labels, bool productLabels)
    {
        RemoveAllViews();
        // Null or empty input takes the whole group out of layout with Gone. Any non-empty array
        // makes it visible again.
        if (labels == null || labels.Length == 0)
        {
            this.Visibility = ViewStates.Gone;
            return;
        }
        this.Visibility = ViewStates.Visible;
        foreach (var label in labels)
        {
            var labelView = ViewBuilder.CreateView<LabelView>(Context, ViewBuilder.Wrap);
            labelView.SetProductLabel(productLabels);
            labelView.Text = label;
            AddView(labelView);
        }
    }
}
