// Stand-in for the device's display and touch screen: the top activity's visible views (and a shown dialog's)
// as numbered text lines, and the user's commands on them: tap, type, back, scroll.
using Android.Gms.Maps;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using ViewPager = AndroidX.ViewPager.Widget.ViewPager;

namespace Phone;

/// <summary>One numbered line of the screen.</summary>
public sealed class ScreenLine
{
    internal ScreenLine(int number, string text, bool tappable, int depth, View view, Action? tap, bool blocked)
    {
        Number = number; Text = text; Tappable = tappable; Depth = depth; View = view; TapAction = tap; Blocked = blocked;
    }
    public int Number { get; }
    public string Text { get; }
    /// <summary>Tapping the line does something (marked with * on the screen).</summary>
    public bool Tappable { get; }
    public int Depth { get; }
    /// <summary>The view the line shows.</summary>
    public View View { get; }
    internal Action? TapAction { get; }
    /// <summary>The line belongs to a window covered by a dialog.</summary>
    public bool Blocked { get; }
    public override string ToString() => $"{Number,3} {(Tappable ? '*' : ' ')} {new string(' ', Depth * 2)}{Text}";
}

public static partial class Device
{
    private static List<ScreenLine> _lines = new();

    /// <summary>The screen as text: a header per window, then one numbered line per visible view that shows something; '*' marks what can be tapped.</summary>
    public static string[] Screen() => Invoke(() => Build().Rendered);

    /// <summary>The lines of the current screen (fresh), for tests.</summary>
    public static IReadOnlyList<ScreenLine> ScreenLines() => Invoke(() => { Build(); return (IReadOnlyList<ScreenLine>)_lines; });

    /// <summary>Number of the first line that contains <paramref name="text"/> (case-insensitive), or -1.</summary>
    public static int Find(string text) => ScreenLines().FirstOrDefault(l => l.Text.Contains(text, StringComparison.OrdinalIgnoreCase))?.Number ?? -1;

    /// <summary>Taps the first line containing <paramref name="text"/>.</summary>
    public static bool TapText(string text)
    {
        var n = Find(text);
        if (n < 0) { Print($"! no line shows \"{text}\""); return false; }
        return Tap(n);
    }

    private static (List<ScreenLine> Lines, string[] Rendered) Build()
    {
        LayoutAll();
        var lines = new List<ScreenLine>();
        var rendered = new List<string>();
        var top = Top;
        if (top == null) { rendered.Add("== (no activity) =="); _lines = lines; return (lines, rendered.ToArray()); }
        var dialogs = top.Dialogs.Where(d => d.IsShowing).ToList();
        rendered.Add($"== {top.GetType().Name} ==");
        Walk(top.Window.DecorView, 0, dialogs.Count > 0, lines, rendered);
        foreach (var d in dialogs)
        {
            rendered.Add($"== dialog {d.DisplayName ?? d.GetType().Name} ==");
            Walk(d.Window!.DecorView, 0, d != dialogs[^1], lines, rendered);
        }
        _lines = lines;
        return (lines, rendered.ToArray());
    }

    private static void Walk(View view, int depth, bool blocked, List<ScreenLine> lines, List<string> rendered)
    {
        if (view.Visibility != ViewStates.Visible) return;
        void Add(View v, string text, int d, Action? tap = null)
        {
            var target = ClickTarget(v);
            var tappable = !blocked && (tap != null || target is { Enabled: true });
            if (tap == null && target is { Enabled: false }) text += " (disabled)";
            var line = new ScreenLine(lines.Count + 1, text, tappable, d, v, tap, blocked);
            lines.Add(line);
            rendered.Add(line.ToString());
        }

        if (view is TabLayout.TabView tab)
        {
            var parts = new List<string>();
            void Collect(View v)
            {
                if (v.Visibility != ViewStates.Visible) return;
                if (v.ScreenText() is { } t) parts.Add(t);
                foreach (var c in v.ChildViews) Collect(c);
            }
            foreach (var c in tab.ChildViews) Collect(c);
            Add(tab, $"[tab{(tab.Selected ? ", selected" : "")}] {string.Join(" ", parts)}", depth);
            return;
        }

        if (view is MapView map)
        {
            Add(map, $"(map camera {map.Map.CameraPosition})", depth);
            foreach (var m in map.Map.Markers.Where(m => m.Visible).ToList())
                Add(map, $"(marker \"{m.Title}\" {m.Position})", depth + 1, () => map.Map.TapMarker(m));
        }

        var text = view.ScreenText();
        if (text != null)
        {
            Action? tap = null;
            if (view is TextView tv && tv.MovementMethod != null && tv.TextFormatted is ISpannable spans
                && spans.GetSpans(0, spans.Length(), Java.Lang.Class.FromType(typeof(Android.Text.Style.ClickableSpan))) is { Length: > 0 } links)
            {
                var at = spans.GetSpanStart(links[0]);
                var url = (links[0] as Android.Text.Style.URLSpan)?.URL;
                text += url != null ? $" (link {url})" : " (link)";
                tap = () => TouchText(tv, spans, at);
            }
            Add(view, text, depth, tap);
        }
        var before = lines.Count;
        IEnumerable<View> children = view is ViewPager pager ? (pager.CurrentPageView is { } page ? [page] : []) : view.ChildViews;
        foreach (var c in children.ToList()) Walk(c, depth + (view is RecyclerView ? 1 : 0), blocked, lines, rendered);
        if (text == null && lines.Count == before && view.Clickable && view is not Window.DecorLayout && view.Parent is not RecyclerView)
            Add(view, $"({view.GetType().Name})", depth);
    }

    private static void TouchText(TextView view, ISpannable text, int offset)
    {
        var x = offset + view.TotalPaddingLeft - view.ScrollX;
        view.MovementMethod!.OnTouchEvent(view, text, MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, 0, 0));
        view.MovementMethod!.OnTouchEvent(view, text, MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, 0, 0));
    }

    private static View? ClickTarget(View? view)
    {
        for (var v = view; v != null; v = v.Parent as View)
            if (v.Clickable) return v;
        return null;
    }

    private static ScreenLine? LineFor(int n, string command)
    {
        if (_lines.Count == 0) Build();
        var line = n >= 1 && n <= _lines.Count ? _lines[n - 1] : null;
        if (line == null) { Print($"! {command}: there is no line {n}"); return null; }
        if (line.Blocked) { Print($"! {command}: line {n} is behind a dialog"); return null; }
        if (!line.View.IsAttachedToWindow && line.View is not MapView) { Print($"! {command}: line {n} is no longer on screen"); return null; }
        return line;
    }

    /// <summary>Taps line n of the last screen: the nearest clickable view's click (a check box toggles, a tab selects,
    /// a link opens, a marker is clicked); an input gets the focus.</summary>
    public static bool Tap(int n) => Invoke(() =>
    {
        var line = LineFor(n, "tap");
        if (line == null) return false;
        if (line.TapAction != null) { line.TapAction(); return true; }
        if (line.View is EditText input && ClickTarget(input) == null) { input.RequestFocus(); return true; }
        var target = ClickTarget(line.View);
        if (target == null) { Print($"! tap: line {n} cannot be tapped"); return false; }
        if (!target.Enabled) { Print($"! tap: line {n} is disabled"); return false; }
        target.PerformClick();
        return true;
    });

    /// <summary>Types into the input on line n: it gets the focus and its text becomes <paramref name="text"/>
    /// (the text watchers and TextChanged handlers fire).</summary>
    public static bool Type(int n, string text) => Invoke(() =>
    {
        var line = LineFor(n, "type");
        if (line == null) return false;
        var input = line.View as EditText ?? line.View.Find(v => v is EditText) as EditText;
        if (input == null) { Print($"! type: line {n} is not an input"); return false; }
        if (!input.Enabled) { Print($"! type: line {n} is disabled"); return false; }
        input.RequestFocus();
        input.Text = text;
        input.SetSelection(text.Length);
        return true;
    });

    /// <summary>The back key: a shown dialog gets it first (its key listener, then cancel if cancelable); otherwise the top activity's OnBackPressed.</summary>
    public static void Back() => Invoke(() =>
    {
        var top = Top;
        if (top == null) { Print("! back: no activity"); return; }
        var dialog = top.Dialogs.LastOrDefault(d => d.IsShowing);
        if (dialog != null) dialog.PressBack();
        else top.OnBackPressed();
    });

    /// <summary>Swipes the list on (or around) line n to its end; the scroll listeners fire.</summary>
    public static bool Scroll(int n) => ScrollList(n, null);

    /// <summary>Swipes the list on (or around) line n so that item <paramref name="position"/> comes to its start.</summary>
    public static bool ScrollTo(int n, int position) => ScrollList(n, position);

    private static bool ScrollList(int n, int? position) => Invoke(() =>
    {
        var line = LineFor(n, "scroll");
        if (line == null) return false;
        View? v = line.View;
        while (v != null && v is not RecyclerView && v is not ScrollView) v = v.Parent as View;
        if (v is ScrollView sv) { sv.ScrollTo(0, position ?? int.MaxValue / 2); return true; }
        if (v is not RecyclerView list) { Print($"! scroll: line {n} is not in a list"); return false; }
        LayoutAll();
        var target = position is { } p ? list.ItemSpan(p).Start - (list.IsVertical ? list.PaddingTop : list.PaddingLeft) : list.MaxOffset;
        list.Swipe(target);
        return true;
    });
}
