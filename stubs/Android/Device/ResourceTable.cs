// Part of the device stand-in: finds the app's resources by id through its Resource class and
// reads them from the resource files that the build copies next to the app.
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
                        }
                    }
                }
            }
        }

        static string Unescape(string s) => s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");

        public string Name(string kind, int id) => _names.TryGetValue(kind, out var m) && m.TryGetValue(id, out var n) ? n : null;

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

        public string[] StringArray(int id) => _arrays.TryGetValue(Name("Array", id) ?? "", out var a) ? a : new string[0];

        public Android.Graphics.Color Color(int id)
        {
            var name = Name("Color", id);
            return name != null && _colors.TryGetValue(name, out var c) ? Android.Graphics.Color.ParseColor(Resolve(c)) : Android.Graphics.Color.Black;
        }

        /// <summary>Formats a string resource's %s / %1$s / %d placeholders.</summary>
        public string Format(string format, object[] args)
        {
            int next = 0;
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
            var name = Name("Layout", layoutId) ?? throw new InvalidOperationException("no layout with id " + layoutId);
            return InflateFile(context, name);
        }

        View InflateFile(Context context, string name)
        {
            var path = Path.Combine(_dir, "layout", name.ToLowerInvariant() + ".xml");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("layout " + name + " is missing", path);
            }
            var views = Build(context, XDocument.Load(path).Root);
            if (views.Count == 1)
            {
                return views[0];
            }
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
                    Build(context, c).ForEach(group.AddView);
                }
            }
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
        }

        static Type ViewType(string tag)
        {
            lock (_viewTypes)
            {
                if (_viewTypes.Count == 0)
                {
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
                return null;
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
