// Part of the device stand-in: finds the app's resources by id through its Resource class and
// reads them from the resource files that the build copies next to the app (layouts, menus,
// strings, colours, arrays, dimensions, integers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Device
{
    public sealed class ResourceTable
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        readonly Dictionary<string, Dictionary<int, string>> _names = new Dictionary<string, Dictionary<int, string>>();
        readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        readonly Dictionary<string, string> _colors = new Dictionary<string, string>();
        readonly Dictionary<string, string[]> _arrays = new Dictionary<string, string[]>();
        readonly Dictionary<string, string> _dimens = new Dictionary<string, string>();
        readonly Dictionary<string, string> _integers = new Dictionary<string, string>();
        static readonly Dictionary<int, string> FrameworkIds = typeof(global::Android.Resource.Id).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => (int)f.GetValue(null), f => "android:" + f.Name.ToLowerInvariant());
        readonly string _dir;
        static readonly Dictionary<string, Type> _viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public ResourceTable(Type resourceClass, string resourceDir)
        {
            _dir = resourceDir;
            if (resourceClass != null)
            {
                foreach (var kind in resourceClass.GetNestedTypes())
                {
                    var map = new Dictionary<int, string>();
                    foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        map.TryAdd((int)f.GetValue(null), f.Name);
                    }
                    _names[kind.Name] = map;
                }
            }
            var values = Path.Combine(resourceDir, "values");
            if (Directory.Exists(values))
            {
                foreach (var file in Directory.GetFiles(values, "*.xml"))
                {
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var name = (string)e.Attribute("name");
                        switch (e.Name.LocalName)
                        {
                            case "string": _strings[name] = Unescape(e.Value); break;
                            case "color": _colors[name] = e.Value.Trim(); break;
                            case "string-array": _arrays[name] = e.Elements("item").Select(i => Resolve(Unescape(i.Value))).ToArray(); break;
                            case "dimen": _dimens[name] = e.Value.Trim(); break;
                            case "integer":
                            case "bool": _integers[name] = e.Value.Trim(); break;
                        }
                    }
                }
            }
        }

        static string Unescape(string s) => s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");

        /// <summary>The name of a resource id; the framework's own view ids are named "android:button1" and so on.</summary>
        public string Name(string kind, int id)
        {
            if (_names.TryGetValue(kind, out var m) && m.TryGetValue(id, out var n))
            {
                return n;
            }
            return kind == "Id" && FrameworkIds.TryGetValue(id, out var f) ? f : null;
        }

        public bool HasName(string kind, string name) => _names.TryGetValue(kind, out var m) && m.ContainsValue(name);

        /// <summary>"package:kind/name", as Resources.GetResourceName gives it.</summary>
        public string FullName(int id)
        {
            foreach (var kv in _names)
            {
                if (kv.Value.TryGetValue(id, out var n))
                {
                    return Phone.Current.PackageName + ":" + kv.Key.ToLowerInvariant() + "/" + n;
                }
            }
            // An id that no Resource class field carries gives null here. That includes the
            // framework's own ids. Android's Resources.GetResourceName instead throws
            // Resources.NotFoundException for unknown ids and names framework ids as
            // android:id/....
            return null;
        }

        public float? Dimension(int id)
        {
            var name = Name("Dimension", id);
            if (name == null || !_dimens.TryGetValue(name, out var v))
            {
                return null;
            }
            // Only a plain number with dp, dip, sp, px, pt or no unit matches. The in and mm
            // units, which Android also accepts, give null here, as does a missing resource, where
            // Android's Resources.GetDimension throws Resources.NotFoundException.
            var m = Regex.Match(Resolve(v), @"^(-?[\d.]+)(dp|dip|sp|px|pt)?$");
            if (!m.Success)
            {
                return null;
            }
            var n = float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            var metrics = new DisplayMetrics();
            switch (m.Groups[2].Value)
            {
                case "px": return n;
                case "sp": return n * metrics.ScaledDensity;
                case "pt": return n * metrics.Xdpi / 72;
                default: return n * metrics.Density;
            }
        }

        public int Integer(int id)
        {
            var name = Name("Integer", id) ?? Name("Boolean", id);
            if (name == null || !_integers.TryGetValue(name, out var v))
            {
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            return v == "true" ? 1 : v == "false" ? 0 : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public int IdOf(string kind, string name)
        {
            if (_names.TryGetValue(kind, out var m))
            {
                foreach (var kv in m)
                {
                    if (kv.Value == name)
                    {
                        return kv.Key;
                    }
                }
            }
            return 0;
        }

        public string String(int id)
        {
            var name = Name("String", id) ?? throw new Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
            return _strings.TryGetValue(name, out var s) ? s : throw new Android.Content.Res.Resources.NotFoundException("String resource " + name);
        }

        /// <summary>
        /// An unknown id gives an empty array here, unlike Android's Resources.GetStringArray,
        /// which throws Resources.NotFoundException.
        /// </summary>
        public string[] StringArray(int id) => _arrays.TryGetValue(Name("Array", id) ?? "", out var a) ? a : new string[0];

        public Android.Graphics.Color Color(int id)
        {
            var framework = global::Android.Resource.Color.Value(id);
            if (framework != null)
            {
                return framework.Value;
            }
            var name = Name("Color", id);
            // An unknown colour id gives black here, unlike Android's Resources.GetColor, which
            // throws Resources.NotFoundException.
            return name != null && _colors.TryGetValue(name, out var c) ? Android.Graphics.Color.ParseColor(Resolve(c)) : Android.Graphics.Color.Black;
        }

        /// <summary>Formats a string resource's %s / %1$s / %d placeholders.</summary>
        public string Format(string format, object[] args)
        {
            int next = 0;
            // Only %s and %d, optionally positional, are replaced, each by the argument's
            // ToString. Java's String.format also handles %%, widths, precision and other
            // conversions, which stay unchanged here.
            return Regex.Replace(format, @"%(?:(\d+)\$)?[sd]", m => m.Groups[1].Success ? args[int.Parse(m.Groups[1].Value) - 1]?.ToString() : args[next++]?.ToString());
        }

        /// <summary>Resolves an "@string/x" or "@color/x" reference to its value.</summary>
        public string Resolve(string value)
        {
            if (value == null || !value.StartsWith("@"))
            {
                return value;
            }
            var parts = value.TrimStart('@', '+').Split('/');
            if (parts.Length != 2)
            {
                return value;
            }
            switch (parts[0])
            {
                case "string": return _strings.TryGetValue(parts[1], out var s) ? s : value;
                case "color": return _colors.TryGetValue(parts[1], out var c) ? Resolve(c) : value;
                default: return value;
            }
        }

        public View Inflate(Context context, int layoutId)
        {
            // An unknown layout id throws InvalidOperationException here, where Android throws
            // Resources.NotFoundException.
            var name = Name("Layout", layoutId) ?? throw new InvalidOperationException("no layout with id " + layoutId);
            return InflateFile(context, name);
        }

        /// <summary>The resource file of that name in the folder, whatever the case of its name (aapt saw it lower-cased).</summary>
        string FileOf(string folder, string name)
        {
            var dir = Path.Combine(_dir, folder);
            var exact = Path.Combine(dir, name + ".xml");
            if (File.Exists(exact) || !Directory.Exists(dir))
            {
                return exact;
            }
            return Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase)) ?? exact;
        }

        /// <summary>Fills a menu from menu/NAME.xml: items, groups (their items get the group's id) and submenus.</summary>
        public void InflateMenu(Context context, int menuId, Device.DeviceMenu menu)
        {
            var name = Name("Menu", menuId) ?? throw new InvalidOperationException("no menu with id " + menuId);
            var path = FileOf("menu", name);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("menu " + name + " is missing", path);
            }
            AddMenuItems(menu, XDocument.Load(path).Root, 0);
        }

        void AddMenuItems(Device.DeviceMenu menu, XElement parent, int groupId)
        {
            foreach (var e in parent.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "group":
                        var gid = (string)e.Attribute(AndroidNs + "id");
                        AddMenuItems(menu, e, gid == null ? 0 : IdOf("Id", gid.Split('/')[1]));
                        if ((string)e.Attribute(AndroidNs + "visible") == "false")
                        {
                            menu.SetGroupVisible(gid == null ? 0 : IdOf("Id", gid.Split('/')[1]), false);
                        }
                        break;
                    case "item":
                        var id = (string)e.Attribute(AndroidNs + "id");
                        int itemId = id == null ? 0 : IdOf("Id", id.Split('/')[1]);
                        int order = int.TryParse((string)e.Attribute(AndroidNs + "orderInCategory"), out var o) ? o : 0;
                        var title = Resolve((string)e.Attribute(AndroidNs + "title"));
                        var sub = e.Element("menu");
                        IMenuItem item;
                        if (sub != null)
                        {
                            var subMenu = (Device.DeviceMenu)menu.AddSubMenu(groupId, itemId, order, new Java.Lang.String(title));
                            AddMenuItems(subMenu, sub, 0);
                            item = ((ISubMenu)subMenu).Item;
                        }
                        else
                        {
                            item = menu.Add(groupId, itemId, order, new Java.Lang.String(title));
                        }
                        item.SetVisible((string)e.Attribute(AndroidNs + "visible") != "false");
                        item.SetEnabled((string)e.Attribute(AndroidNs + "enabled") != "false");
                        item.SetCheckable((string)e.Attribute(AndroidNs + "checkable") == "true" || (string)parent.Attribute(AndroidNs + "checkableBehavior") is "single" or "all");
                        item.SetChecked((string)e.Attribute(AndroidNs + "checked") == "true");
                        var icon = (string)e.Attribute(AndroidNs + "icon");
                        if (icon != null && icon.Contains('/'))
                        {
                            item.SetIcon(IdOf("Drawable", icon.Split('/')[1]));
                        }
                        var show = ((string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "showAsAction") ?? "never").Split('|');
                        item.SetShowAsAction(show.Aggregate(ShowAsAction.Never, (acc, f) => acc | (f == "ifRoom" ? ShowAsAction.IfRoom : f == "always" ? ShowAsAction.Always : f == "withText" ? ShowAsAction.WithText : f == "collapseActionView" ? ShowAsAction.CollapseActionView : ShowAsAction.Never)));
                        break;
                }
            }
        }

        View InflateFile(Context context, string name)
        {
            var path = FileOf("layout", name);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("layout " + name + " is missing", path);
            }
            var views = Build(context, XDocument.Load(path).Root);
            if (views.Count == 1)
            {
                return views[0];
            }
            // A merge root here gives its one child, or several children wrapped in a new
            // FrameLayout. Android's LayoutInflater throws InflateException for a merge root
            // inflated without a parent to attach to.
            var frame = new FrameLayout(context);
            views.ForEach(frame.AddView);
            return frame;
        }

        List<View> Build(Context context, XElement e)
        {
            var result = new List<View>();
            switch (e.Name.LocalName)
            {
                case "merge":
                    foreach (var c in e.Elements())
                    {
                        result.AddRange(Build(context, c));
                    }
                    return result;
                case "include":
                    var included = InflateFile(context, ((string)e.Attribute("layout")).Split('/')[1]);
                    Apply(included, e);
                    result.Add(included);
                    return result;
                case "requestFocus":
                    // A requestFocus element is dropped here. In Android it makes its parent view
                    // request focus.
                    return result;
            }
            var tag = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            var type = ViewType(tag) ?? throw new InvalidOperationException("no view class " + tag);
            var attrs = new Attributes(e, this);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = ctor != null ? (View)ctor.Invoke(new object[] { context, attrs }) : (View)Activator.CreateInstance(type, context);
            Apply(view, e);
            if (view is ViewGroup group)
            {
                foreach (var c in e.Elements())
                {
                    Build(context, c).ForEach(child => group.AddView(child, group.GenerateLayoutParams(new Attributes(c, this))));
                }
                if (view is RadioGroup radios && (string)e.Attribute(AndroidNs + "checkedButton") is string checkedButton)
                {
                    radios.Check(IdOf("Id", checkedButton.Split('/')[1]));
                }
            }
            view.FinishInflate();
            result.Add(view);
            return result;
        }

        void Apply(View view, XElement e)
        {
            var id = (string)e.Attribute(AndroidNs + "id");
            if (id != null)
            {
                view.Id = IdOf("Id", id.Split('/')[1]);
            }
            switch ((string)e.Attribute(AndroidNs + "visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
            }
            if ((string)e.Attribute(AndroidNs + "enabled") == "false")
            {
                view.Enabled = false;
            }
            if (view is TextView text)
            {
                var t = (string)e.Attribute(AndroidNs + "text");
                if (t != null)
                {
                    text.Text = Resolve(t);
                }
                var hint = (string)e.Attribute(AndroidNs + "hint");
                if (hint != null)
                {
                    text.Hint = Resolve(hint);
                }
            }
            if (view is CompoundButton button && (string)e.Attribute(AndroidNs + "checked") == "true")
            {
                button.Checked = true;
            }
            if (view is TextView field)
            {
                var inputType = (string)e.Attribute(AndroidNs + "inputType") ?? string.Empty;
                if (inputType.Contains("Password") && !inputType.Contains("VisiblePassword") || (string)e.Attribute(AndroidNs + "password") == "true")
                {
                    field.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
                }
                if (int.TryParse((string)e.Attribute(AndroidNs + "maxLines"), out var maxLines))
                {
                    field.SetMaxLines(maxLines);
                }
            }
            if (view is LinearLayout linear && (string)e.Attribute(AndroidNs + "orientation") is string orientation)
            {
                linear.Orientation = orientation == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            }
            if ((string)e.Attribute(AndroidNs + "entries") is string entries && entries.StartsWith("@") && entries.Contains('/'))
            {
                var items = _arrays.TryGetValue(entries.Split('/')[1], out var a) ? a : new string[0];
                var rows = items.Select(i => (object)new Java.Lang.String(i)).ToList();
                if (view is Spinner spinner)
                {
                    var adapter = new ArrayAdapter(view.Context, global::Android.Resource.Layout.SimpleSpinnerItem, rows);
                    adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    spinner.Adapter = adapter;
                }
                else if (view is ListView entryList)
                {
                    entryList.Adapter = new ArrayAdapter(view.Context, global::Android.Resource.Layout.SimpleListItem1, rows);
                }
            }
            if (view is ImageView image && (string)e.Attribute(AndroidNs + "src") is string src && src.StartsWith("@") && src.Contains('/'))
            {
                var kind = src.TrimStart('@', '+').Split('/')[0];
                image.SetImageResource(IdOf(char.ToUpperInvariant(kind[0]) + kind.Substring(1), src.Split('/')[1]));
            }
            if (view is ProgressBar bar)
            {
                if (int.TryParse((string)e.Attribute(AndroidNs + "max"), out var max))
                {
                    bar.Max = max;
                }
                if (int.TryParse((string)e.Attribute(AndroidNs + "progress"), out var progress))
                {
                    bar.Progress = progress;
                }
            }
        }

        static Type ViewType(string tag)
        {
            lock (_viewTypes)
            {
                if (_viewTypes.Count == 0)
                {
                    // The app's libraries (AndroidX, Material, the bindings) may not be loaded yet
                    // when the first layout names one of their views.
                    foreach (var name in Phone.Current?.AppAssembly.GetReferencedAssemblies() ?? new AssemblyName[0])
                    {
                        try
                        {
                            Assembly.Load(name);
                        }
                        catch (Exception ex) when (ex is FileNotFoundException || ex is BadImageFormatException || ex is FileLoadException)
                        {
                        }
                    }
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try
                        {
                            types = asm.GetTypes();
                        }
                        catch (ReflectionTypeLoadException ex)
                        {
                            types = ex.Types.Where(t => t != null).ToArray();
                        }
                        foreach (var t in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
                        {
                            _viewTypes.TryAdd(t.FullName.Replace('+', '.'), t);
                        }
                    }
                }
                if (_viewTypes.TryGetValue(tag, out var type) || (tag.StartsWith("com.") && _viewTypes.TryGetValue(tag.Substring(4), out type)))
                {
                    return type;
                }
                foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
                {
                    if (_viewTypes.TryGetValue(ns + tag, out type))
                    {
                        return type;
                    }
                }
                // A support-library or Java package name (android.support.v7.widget.RecyclerView,
                // com.prolificinteractive.materialcalendarview.MaterialCalendarView): the one view
                // class with that simple name.
                var simple = tag.Substring(tag.LastIndexOf('.') + 1);
                var named = _viewTypes.Values.Distinct().Where(t => t.Name.Equals(simple, StringComparison.OrdinalIgnoreCase)).ToList();
                return named.Count == 1 ? named[0] : null;
            }
        }

        sealed class Attributes : Java.Lang.Object, IAttributeSet
        {
            readonly XElement _e;
            readonly ResourceTable _table;
            public Attributes(XElement e, ResourceTable table) { _e = e; _table = table; }
            public int AttributeCount => _e.Attributes().Count();
            public string GetAttributeValue(string namespaceUri, string name) => _table.Resolve((string)_e.Attribute(XName.Get(name, namespaceUri ?? "")));
        }
    }
}
