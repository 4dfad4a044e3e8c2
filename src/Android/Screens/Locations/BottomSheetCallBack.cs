/*
 * Relays bottom-sheet state changes to the overview fragment. Only settled expanded or collapsed
 * states are reported, as a boolean, and a repeat of the same state is ignored.
 */
using Android.Runtime;
using Android.Views;
using Google.Android.Material.BottomSheet;


namespace TorbeZo.Android.Screens.Locations
{
    internal class BottomSheetCallBack : BottomSheetBehavior.BottomSheetCallback
    {
        public override void OnSlide(View bottomSheet, float slideOffset)
        {
        }

        public LocationsOverviewFragment OverviewFragment { get; set; }
        int LastState { get; set; }
        public override void OnStateChanged(View bottomSheet, int newState)
        {
            if(newState == LastState)
            {
                return;
            }    

            // Intermediate states such as dragging are recorded here too. So a sequence of
            // expanded, dragging, expanded reports expanded twice.
            LastState = newState;

            if (newState == BottomSheetBehavior.StateExpanded || newState == BottomSheetBehavior.StateCollapsed)
            {
                OverviewFragment?.SetExpandedValue(newState == BottomSheetBehavior.StateExpanded);
            }    
        }
    }
}
