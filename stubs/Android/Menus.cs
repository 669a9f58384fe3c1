// Stand-in for the menus of Mono.Android (Android.Views IMenu, IMenuItem, ISubMenu, MenuInflater):
// a menu keeps its items; MenuInflater fills it from the app's Resources/menu/*.xml through the
// device's resource table. The device keeps the open popup menus and the screen's options menu,
// prints them, and its "menu ID" command chooses an item.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Device;
using Java.Lang;

namespace Android.Views
{
    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8,
    }

    public enum MenuPerformFlags
    {
        None = 0,
        PerformNoClose = 1,
        AlwaysPerformClose = 2,
    }

    public enum MenuAppendFlags
    {
        None = 0,
        AppendToGroup = 1,
    }

    public interface IMenu : IJavaObject
    {
        bool HasVisibleItems { get; }
        IMenuItem Add(ICharSequence title);
        IMenuItem Add(int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, ICharSequence title);
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        ISubMenu AddSubMenu(ICharSequence title);
        ISubMenu AddSubMenu(int titleRes);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, ICharSequence title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, int titleRes);
        void Clear();
        void Close();
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        bool PerformIdentifierAction(int id, MenuPerformFlags flags);
        void RemoveGroup(int groupId);
        void RemoveItem(int id);
        void SetGroupCheckable(int group, bool checkable, bool exclusive);
        void SetGroupEnabled(int group, bool enabled);
        void SetGroupVisible(int group, bool visible);
        int Size();
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
        ISubMenu SetHeaderTitle(ICharSequence title);
        ISubMenu SetHeaderTitle(int titleRes);
        ISubMenu SetIcon(int iconRes);
        ISubMenu SetIcon(Drawable icon);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        ICharSequence TitleFormatted { get; }
        ICharSequence TitleCondensedFormatted { get; }
        Drawable Icon { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsCheckable { get; }
        bool IsChecked { get; }
        bool HasSubMenu { get; }
        ISubMenu SubMenu { get; }
        View ActionView { get; }
        Intent Intent { get; }
        bool IsActionViewExpanded { get; }
        IMenuItem SetTitle(ICharSequence title);
        IMenuItem SetTitle(int title);
        IMenuItem SetTitleCondensed(ICharSequence title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetActionView(View view);
        IMenuItem SetActionView(int resId);
        IMenuItem SetIntent(Intent intent);
        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
        void SetShowAsAction(ShowAsAction actionEnum);
        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);
        bool ExpandActionView();
        bool CollapseActionView();
    }

    public interface IMenuItemOnMenuItemClickListener : IJavaObject
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    public static class IMenuExtensions
    {
        public static IMenuItem Add(this IMenu self, string title) => self.Add(new Java.Lang.String(title));
        public static IMenuItem Add(this IMenu self, int groupId, int itemId, int order, string title) => self.Add(groupId, itemId, order, new Java.Lang.String(title));
        public static ISubMenu AddSubMenu(this IMenu self, string title) => self.AddSubMenu(new Java.Lang.String(title));
        public static ISubMenu AddSubMenu(this IMenu self, int groupId, int itemId, int order, string title) => self.AddSubMenu(groupId, itemId, order, new Java.Lang.String(title));
    }

    public static class IMenuItemExtensions
    {
        public static IMenuItem SetTitle(this IMenuItem self, string title) => self.SetTitle(new Java.Lang.String(title));
        public static IMenuItem SetTitleCondensed(this IMenuItem self, string title) => self.SetTitleCondensed(new Java.Lang.String(title));
    }

    /// <summary>Fills a menu from one of the app's menu resources.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context _context;

        public MenuInflater(Context context) { _context = context; }

        public virtual void Inflate(int menuRes, IMenu menu)
        {
            // Only a device menu can be filled in this stub; any other IMenu throws, whereas
            // Android inflates into any Menu.
            if (menu is not DeviceMenu target)
            {
                throw new InvalidOperationException("a menu of the device is needed");
            }
            Phone.Current.ResourceTable.InflateMenu(_context, menuRes, target);
        }
    }
}

namespace Device
{
    /// <summary>A menu as the device keeps it: its items in order.</summary>
    public class DeviceMenu : Java.Lang.Object, IMenu
    {
        readonly List<DeviceMenuItem> _items = new List<DeviceMenuItem>();

        public DeviceMenu(Context context) { Context = context; }

        public Context Context { get; }
        internal IReadOnlyList<DeviceMenuItem> Items => _items.OrderBy(i => i.Order).ToList();
        public bool HasVisibleItems => _items.Any(i => i.IsVisible);

        public IMenuItem Add(ICharSequence title) => Add(0, 0, 0, title);
        public IMenuItem Add(int titleRes) => Add(0, 0, 0, titleRes);
        public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(groupId, itemId, order, new Java.Lang.String(Context.GetString(titleRes)));

        public virtual IMenuItem Add(int groupId, int itemId, int order, ICharSequence title)
        {
            var item = new DeviceMenuItem(this, groupId, itemId, order, title?.ToString());
            _items.Add(item);
            return item;
        }

        public ISubMenu AddSubMenu(ICharSequence title) => AddSubMenu(0, 0, 0, title);
        public ISubMenu AddSubMenu(int titleRes) => AddSubMenu(0, 0, 0, titleRes);
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, int titleRes) => AddSubMenu(groupId, itemId, order, new Java.Lang.String(Context.GetString(titleRes)));

        public ISubMenu AddSubMenu(int groupId, int itemId, int order, ICharSequence title)
        {
            var item = (DeviceMenuItem)Add(groupId, itemId, order, title);
            item.Sub = new DeviceSubMenu(Context, item);
            return item.Sub;
        }

        public void Clear() => _items.Clear();
        public void Close() => Phone.Current.CloseMenu(this);
        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id) ?? _items.Where(i => i.Sub != null).Select(i => i.Sub.FindItem(id)).FirstOrDefault(i => i != null);
        public IMenuItem GetItem(int index) => Items[index];
        public int Size() => _items.Count;
        /// <summary>
        /// Every item with this id is removed here, so RemoveItem(0) drops all items added without
        /// an id. Android removes only the first match.
        /// </summary>
        public void RemoveItem(int id) => _items.RemoveAll(i => i.ItemId == id);
        public void RemoveGroup(int groupId) => _items.RemoveAll(i => i.GroupId == groupId);
        /// <summary>
        /// The exclusive flag is ignored in this stub, so a group never becomes radio-style single
        /// choice as it does on Android.
        /// </summary>
        public void SetGroupCheckable(int group, bool checkable, bool exclusive) => _items.Where(i => i.GroupId == group).ToList().ForEach(i => i.SetCheckable(checkable));
        public void SetGroupEnabled(int group, bool enabled) => _items.Where(i => i.GroupId == group).ToList().ForEach(i => i.SetEnabled(enabled));
        public void SetGroupVisible(int group, bool visible) => _items.Where(i => i.GroupId == group).ToList().ForEach(i => i.SetVisible(visible));

        public bool PerformIdentifierAction(int id, MenuPerformFlags flags)
        {
            var item = FindItem(id) as DeviceMenuItem;
            // The flags are ignored; choosing goes through the device's own handling of the item.
            return item != null && Phone.Current.ChooseMenuItem(this, item);
        }
    }

    public class DeviceSubMenu : DeviceMenu, ISubMenu
    {
        public DeviceSubMenu(Context context, IMenuItem item) : base(context) { Item = item; }
        public IMenuItem Item { get; }
        public string HeaderTitle { get; private set; }
        public ISubMenu SetHeaderTitle(ICharSequence title) { HeaderTitle = title?.ToString(); return this; }
        public ISubMenu SetHeaderTitle(int titleRes) { HeaderTitle = Context.GetString(titleRes); return this; }
        public ISubMenu SetIcon(int iconRes) { Item.SetIcon(iconRes); return this; }
        public ISubMenu SetIcon(Drawable icon) { Item.SetIcon(icon); return this; }
    }

    public class DeviceMenuItem : Java.Lang.Object, IMenuItem
    {
        readonly DeviceMenu _menu;
        string _title;
        string _titleCondensed;
        IMenuItemOnMenuItemClickListener _clickListener;

        internal DeviceMenuItem(DeviceMenu menu, int groupId, int itemId, int order, string title)
        {
            _menu = menu;
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            _title = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public string Title => _title;
        public ICharSequence TitleFormatted => _title == null ? null : new Java.Lang.String(_title);
        public ICharSequence TitleCondensedFormatted => _titleCondensed == null ? TitleFormatted : new Java.Lang.String(_titleCondensed);
        public Drawable Icon { get; private set; }
        public int IconResource { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public bool IsCheckable { get; private set; }
        public bool IsChecked { get; private set; }
        public bool HasSubMenu => Sub != null;
        public ISubMenu SubMenu => Sub;
        internal DeviceSubMenu Sub { get; set; }
        public View ActionView { get; private set; }
        public Intent Intent { get; private set; }
        public bool IsActionViewExpanded { get; private set; }
        public ShowAsAction ShowAsAction { get; private set; }

        public IMenuItem SetTitle(ICharSequence title) { _title = title?.ToString(); return this; }
        public IMenuItem SetTitle(int title) { _title = _menu.Context.GetString(title); return this; }
        public IMenuItem SetTitleCondensed(ICharSequence title) { _titleCondensed = title?.ToString(); return this; }
        /// <summary>
        /// Any nonzero resource gets a blank BitmapDrawable in this stub rather than the resource's
        /// image; 0 clears the icon.
        /// </summary>
        public IMenuItem SetIcon(int iconRes) { IconResource = iconRes; Icon = iconRes == 0 ? null : new BitmapDrawable(); return this; }
        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
        public IMenuItem SetActionView(View view) { ActionView = view; return this; }
        public IMenuItem SetActionView(int resId) { ActionView = LayoutInflater.From(_menu.Context).Inflate(resId, null); return this; }
        public IMenuItem SetIntent(Intent intent) { Intent = intent; return this; }
        public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener) { _clickListener = menuItemClickListener; return this; }
        public void SetShowAsAction(ShowAsAction actionEnum) => ShowAsAction = actionEnum;
        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum) { ShowAsAction = actionEnum; return this; }
        /// <summary>
        /// Expanding and collapsing always succeed here and call no expand listener. Android
        /// returns false when the item has no collapsible action view.
        /// </summary>
        public bool ExpandActionView() { IsActionViewExpanded = true; return true; }
        public bool CollapseActionView() { IsActionViewExpanded = false; return true; }

        /// <summary>The item's own click listener, as Android asks it before the menu's owner.</summary>
        internal bool InvokeOwnListener() => _clickListener?.OnMenuItemClick(this) ?? false;

        public override string ToString() => _title ?? string.Empty;
    }

    /// <summary>A menu open on the screen and what choosing from it or closing it does.</summary>
    public sealed class OpenMenu
    {
        public OpenMenu(IMenu menu, Func<IMenuItem, bool> choose, Action dismiss)
        {
            Menu = menu;
            Choose = choose;
            Dismiss = dismiss;
        }

        public IMenu Menu { get; }
        public Func<IMenuItem, bool> Choose { get; }
        public Action Dismiss { get; }
    }
}
