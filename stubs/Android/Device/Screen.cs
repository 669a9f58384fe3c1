// Part of the device stand-in: prints the current screen as text, the activity, its visible
// view tree and any open dialog on top.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Views;
using Android.Widget;

namespace Device
{
    public static class Screen
    {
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
            foreach (var dialog in phone.Dialogs.Where(d => d.IsShowing))
            {
                sb.AppendLine("== dialog " + dialog.GetType().Name + (dialog.Title != null ? " \"" + dialog.Title + "\"" : ""));
                if (dialog.ContentView != null)
                {
                    Print(phone, dialog.ContentView, 0, sb);
                }
            }
            return sb.ToString();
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
                    sb.Append(" \"").Append(text.Text.Replace("\n", "\\n")).Append('"');
                }
                else if (!string.IsNullOrEmpty(text.Hint))
                {
                    sb.Append(" hint=\"").Append(text.Hint).Append('"');
                }
            }
            if (view is CompoundButton button)
            {
                sb.Append(button.Checked ? " [x]" : " [ ]");
            }
            if (!view.Enabled)
            {
                sb.Append(" (disabled)");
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
}
