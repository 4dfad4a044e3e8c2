using Android.Runtime;
using Android.Views;
using Google.Android.Material.BottomSheet;


namespace TorbeZo.Android.Screens.Locations
{
    internal class BottomSheetCallBack : BottomSheetBehavior.BottomSheetCallback
    {
        public override void OnSlide(View bottomSheet, float newState)
        {
        }

        public LocationsOverviewFragment OverviewFragment { get; set; }
        int LastState { get; set; }
        public override void OnStateChanged(View p0, int p1)
        {
            // Repeated reports of the same state are ignored so the fragment is told only of real
            // changes.
            if(p1 == LastState)
            {
                return;
            }    

            LastState = p1;

            // Intermediate states such as dragging or settling are recorded but not forwarded;
            // only expanded and collapsed reach the fragment.
            if (p1 == BottomSheetBehavior.StateExpanded || p1 == BottomSheetBehavior.StateCollapsed)
            {
                OverviewFragment?.SetExpandedValue(p1 == BottomSheetBehavior.StateExpanded);
            }    
        }
    }
}
