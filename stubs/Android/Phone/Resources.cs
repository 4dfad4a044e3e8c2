// Stand-in for the app's compiled resources (R ids, resources.arsc): the phone reads the files under
// AppContext.BaseDirectory/Resources (drawable*/, mipmap*/, font/, values/*.xml) and Assets/, and gives each
// resource a stable id. A name that is not there is printed as a warning and shows as "missing:Name".
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Phone;

public static class ResourceTable
{
    public sealed record Entry(int Id, string Type, string Name, string? File, string? Value, bool Missing);

    private static readonly object Gate = new();
    private static Dictionary<int, Entry>? _byId;
    private static Dictionary<(string Type, string Name), Entry>? _byName;
    private static int _nextMissing = 0x7e000001;
    private static string? _root, _assets;
    private static readonly string[] TypeOrder = ["attr", "drawable", "mipmap", "font", "layout", "anim", "color", "dimen", "string", "style", "id", "raw", "xml", "bool", "integer"];

    /// <summary>Folder of the app's Resources (default: AppContext.BaseDirectory/Resources). Setting it reloads the table.</summary>
    public static string Root { get => _root ?? System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"); set { lock (Gate) { _root = value; _byId = null; } } }
    /// <summary>Folder of the app's assets (default: AppContext.BaseDirectory/Assets).</summary>
    public static string AssetsRoot { get => _assets ?? System.IO.Path.Combine(AppContext.BaseDirectory, "Assets"); set => _assets = value; }

    public static IReadOnlyCollection<Entry> All { get { Load(); lock (Gate) return _byId!.Values.ToList(); } }
    private static void Load()
    {
        lock (Gate)
        {
            if (_byId != null) return;
            var found = new Dictionary<(string, string), (string? File, string? Value)>();
            if (Directory.Exists(Root))
                foreach (var dir in Directory.GetDirectories(Root))
                {
                    // Qualifiers after the first dash are dropped, so drawable-hdpi and
                    // drawable-xxhdpi share names and TryAdd keeps the first file read, while
                    // Android picks the folder that best fits the device configuration.
                    var type = System.IO.Path.GetFileName(dir).Split('-')[0];
                    foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        if (type == "values") { ReadValues(file, found); continue; }
                        var name = System.IO.Path.GetFileName(file);
                        name = name.EndsWith(".9.png", StringComparison.OrdinalIgnoreCase) ? name[..^6] : System.IO.Path.GetFileNameWithoutExtension(name);
                        found.TryAdd((type, name), (file, null));
                    }
                }
            _byId = new();
            _byName = new();
            var types = found.Keys.Select(k => k.Item1).Distinct().OrderBy(t => Array.IndexOf(TypeOrder, t) is var i and >= 0 ? i : 100).ThenBy(t => t, StringComparer.Ordinal).ToList();
            foreach (var (type, typeIndex) in types.Select((t, i) => (t, i)))
            {
                var names = found.Keys.Where(k => k.Item1 == type).Select(k => k.Item2).OrderBy(n => n, StringComparer.Ordinal).ToList();
                for (var i = 0; i < names.Count; i++)
                {
                    var (file, value) = found[(type, names[i])];
                    // Ids follow TypeOrder and ordinal name order, e.g. the second drawable name,
                    // with attr also present, gives 0x7f020001; they need not equal the ids aapt
                    // assigns.
                    var e = new Entry(0x7f000000 | (typeIndex + 1) << 16 | i, type, names[i], file, value, false);
                    _byId[e.Id] = e;
                    _byName[(type, names[i])] = e;
                }
            }
        }
    }

    private static void ReadValues(string file, Dictionary<(string, string), (string?, string?)> found)
    {
        try
        {
            foreach (var el in XDocument.Load(file).Root?.Elements() ?? [])
            {
                var name = (string?)el.Attribute("name");
                if (name == null) continue;
                var type = el.Name.LocalName == "item" ? (string?)el.Attribute("type") ?? "item" : el.Name.LocalName;
                found.TryAdd((type, name), (file, el.Name.LocalName == "style" ? (string?)el.Attribute("parent") : el.Value.Trim()));
            }
        }
        catch (Exception e) { Device.Warn($"cannot read {file}: {e.Message}"); }
    }

    private static string Normal(string s) => new(s.Where(char.IsLetterOrDigit).Select(char.ToLowerInvariant).ToArray());

    /// <summary>Finds type/name ("@drawable/x", "drawable/x" or a bare name with defType); exact first, then ignoring case and separators.</summary>
    public static Entry? Lookup(string? name, string? defType)
    {
        if (string.IsNullOrEmpty(name)) return null;
        var n = name.TrimStart('@', '?');
        var colon = n.IndexOf(':');
        if (colon >= 0) n = n[(colon + 1)..];
        var type = defType ?? "";
        var slash = n.IndexOf('/');
        if (slash >= 0) { type = n[..slash]; n = n[(slash + 1)..]; }
        Load();
        lock (Gate)
        {
            if (_byName!.TryGetValue((type, n), out var e)) return e;
            var key = Normal(n);
            return _byName.Values.Where(v => !v.Missing && v.Type == type && Normal(v.Name) == key).OrderBy(v => v.Name, StringComparer.Ordinal).FirstOrDefault()
                ?? _byName.Values.FirstOrDefault(v => v.Missing && v.Type == type && v.Name == n);
        }
    }

    public static bool Has(string type, string name) => Lookup(name, type) is { Missing: false };

    /// <summary>The id of a resource; a missing one is warned about and gets its own id (so it shows as "missing:Name").</summary>
    public static int GetIdentifier(string? name, string? defType)
    {
        var e = Lookup(name, defType);
        if (e != null) return e.Id;
        var n = (name ?? "").TrimStart('@');
        var type = defType ?? "";
        if (n.Contains('/')) { type = n[..n.IndexOf('/')]; n = n[(n.IndexOf('/') + 1)..]; }
        Device.Warn($"missing resource {type}/{n} (looked for under {Root})");
        lock (Gate)
        {
            // Android's getIdentifier returns 0 for an unknown name; here it gets its own id
            // counting up from 0x7e000001, stored so later lookups return the same id.
            var missing = new Entry(_nextMissing++, type, n, null, null, true);
            _byId![missing.Id] = missing;
            _byName![(type, n)] = missing;
            return missing.Id;
        }
    }

    public static Entry Find(int id)
    {
        Load();
        lock (Gate) if (_byId!.TryGetValue(id, out var e)) return e;
        // Only these three framework colours are known; where Android throws
        // Resources.NotFoundException for an unknown id, this warns and returns a Missing entry.
        var framework = id switch
        {
            Android.Resource.Color.Transparent => new Entry(id, "color", "transparent", null, "#00000000", false),
            Android.Resource.Color.Black => new Entry(id, "color", "black", null, "#FF000000", false),
            Android.Resource.Color.White => new Entry(id, "color", "white", null, "#FFFFFFFF", false),
            _ => null
        };
        if (framework != null) return framework;
        Device.Warn($"unknown resource id 0x{id:x8}");
        return new Entry(id, "unknown", $"0x{id:x8}", null, null, true);
    }

    public static Drawable Drawable(int id)
    {
        var e = Find(id);
        if (e.Missing) return new BitmapDrawable("missing:" + e.Name);
        if (e.Type == "color") return new ColorDrawable(Color(id)) { Source = null };
        return new BitmapDrawable(e.Name);
    }

    public static Color Color(int id)
    {
        var e = Find(id);
        var v = e.Value;
        if (v != null && v.StartsWith("@color/")) return Color(GetIdentifier(v, "color"));
        try { if (v != null) return Android.Graphics.Color.ParseColor(v); }
        catch (Java.Lang.IllegalArgumentException) { }
        // Android throws Resources.NotFoundException for a non-colour id; this stub gives
        // Transparent.
        if (!e.Missing) Device.Warn($"resource {e.Type}/{e.Name} is not a colour");
        return Android.Graphics.Color.Transparent;
    }

    public static Typeface Font(int id)
    {
        var e = Find(id);
        return new Typeface(e.Missing ? "missing:" + e.Name : e.Name, TypefaceStyle.Normal);
    }

    /// <summary>Path of an asset file: Assets/name, else Resources/font/name (fonts); null when absent.</summary>
    public static string? AssetPath(string fileName)
    {
        foreach (var p in new[] { System.IO.Path.Combine(AssetsRoot, fileName), System.IO.Path.Combine(Root, "font", fileName) })
            if (File.Exists(p)) return p;
        return null;
    }

    public static Typeface AssetFont(string path)
    {
        if (AssetPath(path) != null) return new Typeface(System.IO.Path.GetFileNameWithoutExtension(path), TypefaceStyle.Normal);
        Device.Warn($"missing asset {path} (looked for under {AssetsRoot} and {System.IO.Path.Combine(Root, "font")})");
        return new Typeface("missing:" + path, TypefaceStyle.Normal);
    }
}
