/*
 * Sends analytics events through the Firebase analytics module, which is looked up on every call.
 * When no such module is registered, Analytics is null and every method does nothing. Most methods
 * build name and value pairs for Log, while LogCommand passes its extra data through unfiltered.
 */
using System.Collections.Generic;
using System.Linq;
using Freed.Core.Firebase.Analytics;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.Services;

/// <summary>
/// Analytics through the Firebase module: screens, commands, expand/collapse, check-ins, logins,
/// searches and filters.
/// </summary>
internal class FirebaseService
{
    private static FreedFirebaseAnalytics Analytics => Modules.GetModule<FreedFirebaseAnalytics>();

    /// <summary>
    /// Switches analytics consent on once the main screen is reached.
    /// </summary>
    public void SetConsent() => Analytics?.SetConsent(true);

    public static void LogScreen(AppViewModel viewModel, string key) =>
        Log("screen_view", ("screen_name", key), ("screen_class", viewModel.GetType().Name));

    /// <summary>
    /// Without an extra item or its data, the parameter dictionary passed on is null.
    /// </summary>
    public static void LogCommand(string title, IExtraLoggingItem extra) =>
        Analytics?.LogEvent(title, extra?.ExtraData?.ToDictionary(i => i.Key, i => i.Value));

    /// <summary>
    /// The event name follows the item's Collapsed value at the time of the call.
    /// </summary>
    public static void LogCollapsable(ICollapsable item) =>
        Log(item.Collapsed ? "collapse" : "expand", ("item", item.TrackingInfo));

    public static void LogCheckIn(LocationResponse location, bool success) =>
        Log("check_in", ("location", location.TrackingInfo), ("success", success));

    public static void LogLogin(bool success = true) => Log("login", ("success", success));

    public static void LogSearch(string text) => Log("search", ("search_term", text));

    /// <summary>
    /// A null country list is logged as an empty string, which Log keeps. A null fuel gives a null
    /// value, which Log drops.
    /// </summary>
    public static void LogFilter(FilterRequest filter) =>
        Log("filter", ("countries", string.Join(",", filter.CountryIso ?? [])), ("fuel", filter.Fuel?.TrackingInfo),
            ("semi_support", filter.SemiSupport), ("available", filter.Available), ("not_available", filter.NotAvailable),
            ("planned", filter.Planned));

    /// <summary>
    /// Pairs with a null value are left out, so LogSearch(null) logs "search" with no parameters.
    /// </summary>
    private static void Log(string name, params (string Key, object Value)[] parameters) =>
        Analytics?.LogEvent(name, parameters.Where(p => p.Value != null).ToDictionary(p => p.Key, p => p.Value));
}
