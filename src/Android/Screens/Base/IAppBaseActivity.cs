/*
 * Activity contract for setting the status-bar color, checking location permission, and replacing
 * the map-color provider.
 */
using System;
using Freed.Core.UI;

namespace TorbeZo.Android.Screens.Base;

interface IAppBaseActivity
{
    void SetStatusBarColor(FreedColor color);
    bool HasLocationPermission();
    Func<FreedColor> GetMapColor { get; set; }
}
