// Part of the device stand-in: prints the current screen as text, the activity, its visible
// view tree (list rows are the lists' children), any open dialog on top, and the options menu and
// open popup menus with their items.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Views;
using Android.Widget;

namespace Device
{
    public static class Screen
    {
        internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }

        public static IEnumerable<View> Walk(View root)
        {
            yield return root;
            if (root is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    foreach (var v in Walk(group.GetChildAt(i)))
                    {
                        yield return v;
                    }
                }
            }
        }

        public static string TextOf(View view) => view == null ? null : string.Join(" ", Walk(view).OfType<TextView>().Where(t => t.IsShown && t.Text.Length > 0).Select(t => t.Text));

        public static string Render(Phone phone)
        {
            var sb = new StringBuilder();
            var top = phone.Top;
            sb.AppendLine("== " + (top == null ? "(no activity)" : top.GetType().Name));
            if (top?.ContentView != null)
            {
                Print(phone, top.ContentView, 0, sb);
            }
            foreach (var dialog in phone.Dialogs.Where(d => d.IsShowing && (d.Context == top || !(d.Context is Android.App.Activity))))
            {
                sb.AppendLine("== dialog " + dialog.GetType().Name + (dialog.Title != null ? " \"" + dialog.Title + "\"" : ""));
                if (dialog.ContentView != null)
                {
                    Print(phone, dialog.ContentView, 0, sb);
                }
            }
            foreach (var popup in phone.Popups.Where(p => p.IsShowing && p.ContentView != null))
            {
                sb.AppendLine("== popup");
                Print(phone, popup.ContentView, 0, sb);
            }
            if (top?.OptionsMenu != null && top.OptionsMenu.HasVisibleItems && !phone.OpenMenus.Any(m => m.Menu == top.OptionsMenu))
            {
                sb.AppendLine("== options menu");
                PrintMenu(phone, top.OptionsMenu, 1, sb);
            }
            foreach (var menu in phone.OpenMenus)
            {
                sb.AppendLine("== menu");
                PrintMenu(phone, menu.Menu as DeviceMenu, 1, sb);
            }
            return sb.ToString();
        }

        static void PrintMenu(Phone phone, DeviceMenu menu, int depth, StringBuilder sb)
        {
            foreach (var item in menu?.Items.Where(i => i.IsVisible) ?? Enumerable.Empty<DeviceMenuItem>())
            {
                sb.Append(new string(' ', depth * 2)).Append("MenuItem");
                var id = phone.ResourceTable.Name("Id", item.ItemId);
                if (id != null)
                {
                    sb.Append(" #").Append(id);
                }
                sb.Append(" \"").Append(item.Title).Append('"');
                if (item.IsCheckable)
                {
                    sb.Append(item.IsChecked ? " [x]" : " [ ]");
                }
                if (!item.IsEnabled)
                {
                    sb.Append(" (disabled)");
                }
                sb.AppendLine();
            }
        }

        static void Print(Phone phone, View view, int depth, StringBuilder sb)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            sb.Append(new string(' ', depth * 2)).Append(view.GetType().Name);
            var id = phone.ResourceTable.Name("Id", view.Id);
            if (id != null)
            {
                sb.Append(" #").Append(id);
            }
            if (view is TextView text)
            {
                if (text.Text.Length > 0)
                {
                    var shown = text.TransformationMethod is Android.Text.Method.PasswordTransformationMethod ? new string('•', text.Text.Length) : text.Text;
                    sb.Append(" \"").Append(shown.Replace("\n", "\\n")).Append('"');
                }
                else if (!string.IsNullOrEmpty(text.Hint))
                {
                    sb.Append(" hint=\"").Append(text.Hint).Append('"');
                }
            }
            if (view is ICheckable button)
            {
                sb.Append(button.Checked ? " [x]" : " [ ]");
            }
            if (!view.Enabled)
            {
                sb.Append(" (disabled)");
            }
            if (view is TextView field && !string.IsNullOrEmpty(field.Error))
            {
                sb.Append(" error=\"").Append(field.Error).Append('"');
            }
            sb.AppendLine();
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Print(phone, group.GetChildAt(i), depth + 1, sb);
                }
            }
        }
    }

    /// <summary>A view whose rows the device can tap and scroll (list views, recycler views).</summary>
    public interface IRowsView
    {
        void TapRow(int position);
        void ScrollToEnd();
        void ScrollTo(int position);
    }

    /// <summary>A view the user can pull down to refresh.</summary>
    public interface IRefreshable
    {
        void PullToRefresh();
    }
}
