// Stand-in for the list widgets of Mono.Android (Android.Widget adapters and adapter views,
// Android.Database.DataSetObserver): an adapter view asks its adapter for its rows when it gets
// the adapter and each time the data changes, and keeps them as its children; tapping a row
// fires ItemClick with the row's position. A filter runs on a worker thread and publishes on the
// UI thread. Nothing is measured or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Device;
using Java.Lang;

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        protected DataSetObserver() { }
        protected DataSetObserver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }

    public class DataSetObservable : Java.Lang.Object
    {
        readonly List<DataSetObserver> _observers = new List<DataSetObserver>();

        public void RegisterObserver(DataSetObserver observer)
        {
            if (observer == null)
            {
                // A null observer throws ArgumentNullException in this stub; Android's Observable
                // throws IllegalArgumentException instead.
                throw new ArgumentNullException(nameof(observer), "The observer is null.");
            }
            if (_observers.Contains(observer))
            {
                // A second registration of the same observer throws InvalidOperationException
                // here; Android's Observable throws IllegalStateException for it.
                throw new InvalidOperationException("Observer " + observer + " is already registered.");
            }
            _observers.Add(observer);
        }

        /// <summary>
        /// Unregistering a null observer, or one that was never registered, quietly does nothing in
        /// this stub; Android's Observable throws for both cases.
        /// </summary>
        public void UnregisterObserver(DataSetObserver observer) => _observers.Remove(observer);
        public void UnregisterAll() => _observers.Clear();
        /// <summary>
        /// Observers are told here in the order they registered; Android's DataSetObservable walks
        /// its list in reverse, so the newest observer hears first.
        /// </summary>
        public void NotifyChanged() => _observers.ToList().ForEach(o => o.OnChanged());
        public void NotifyInvalidated() => _observers.ToList().ForEach(o => o.OnInvalidated());
    }
}

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public interface IFilterable : IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly DataSetObservable _observable = new DataSetObservable();

        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public virtual void RegisterDataSetObserver(DataSetObserver observer) => _observable.RegisterObserver(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => _observable.UnregisterObserver(observer);
        public virtual void NotifyDataSetChanged() => _observable.NotifyChanged();
        public virtual void NotifyDataSetInvalidated() => _observable.NotifyInvalidated();
    }

    /// <summary>Xamarin's typed adapter: rows are read through the indexer.</summary>
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            object item = this[position];
            return item as Java.Lang.Object ?? (item is string s ? new Java.Lang.String(s) : null);
        }
    }

    /// <summary>Shows each item's text in a row made from the given layout (a TextView, or the TextView with the given id in it).</summary>
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        readonly List<object> _items;
        readonly Context _context;
        readonly int _resource;
        readonly int _fieldId;
        int _dropDownResource;
        bool _notifyOnChange = true;
        ArrayFilter _filter;
        List<object> _original;

        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { _items = new List<object>(); }
        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, 0, (IList)null) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, (IList)null) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList objects) : this(context, textViewResourceId, 0, objects) { }
        public ArrayAdapter(Context context, int textViewResourceId, Java.Lang.Object[] objects) : this(context, textViewResourceId, 0, (IList)objects) { }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects)
        {
            _context = context;
            _resource = resource;
            _dropDownResource = resource;
            _fieldId = textViewResourceId;
            _items = objects == null ? new List<object>() : objects.Cast<object>().ToList();
        }

        internal IList<object> Items => _items;
        public Context Context => _context;
        public override int Count => _items.Count;
        public override Java.Lang.Object GetItem(int position) => ToJava(_items[position]);
        public override long GetItemId(int position) => position;
        public virtual Filter Filter => _filter ??= new ArrayFilter(this);

        internal static Java.Lang.Object ToJava(object item) => item as Java.Lang.Object ?? (item == null ? null : new Java.Lang.String(item.ToString()));

        public virtual void Add(Java.Lang.Object @object) => Change(() => _items.Add(@object));
        public virtual void AddAll(ICollection collection) => Change(() => _items.AddRange(collection.Cast<object>()));
        public virtual void Insert(Java.Lang.Object @object, int index) => Change(() => _items.Insert(index, @object));
        public virtual void Remove(Java.Lang.Object @object) => Change(() => _items.Remove(@object));
        public virtual void Clear() => Change(() => _items.Clear());
        public virtual int GetPosition(Java.Lang.Object item) => _items.IndexOf(item);
        public virtual void SetNotifyOnChange(bool notifyOnChange) => _notifyOnChange = notifyOnChange;
        public virtual void SetDropDownViewResource(int resource) => _dropDownResource = resource;

        internal void AddItem(object item) => Change(() => _items.Add(item));
        internal void InsertItem(object item, int index) => Change(() => _items.Insert(index, item));
        internal void RemoveItem(object item) => Change(() => _items.Remove(item));
        internal void AddItems(IEnumerable items) => Change(() => _items.AddRange(items.Cast<object>()));

        /// <summary>
        /// While a filter is applied (_original is set), Add, Insert, Remove, Clear and the typed
        /// forms change only the filtered rows and leave _original untouched. Android's
        /// ArrayAdapter changes its original values instead, so the next filter run sees those
        /// changes.
        /// </summary>
        void Change(Action change)
        {
            change();
            if (_notifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
            _notifyOnChange = true;
        }

        public override View GetView(int position, View convertView, ViewGroup parent) => RowView(position, convertView, parent, _resource);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => RowView(position, convertView, parent, _dropDownResource);

        View RowView(int position, View convertView, ViewGroup parent, int resource)
        {
            var view = convertView ?? LayoutInflater.From(_context).Inflate(resource, parent, false);
            var text = _fieldId == 0 ? view as TextView : view.FindViewById<TextView>(_fieldId);
            if (text == null)
            {
                // This throws InvalidOperationException; Android's ArrayAdapter throws
                // IllegalStateException when the row has no TextView.
                throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            }
            var item = _items[position];
            // A null item shows the text "null" here; Android's ArrayAdapter calls toString on the
            // item, so a null item fails there.
            text.TextFormatted = item as ICharSequence ?? new Java.Lang.String(item?.ToString() ?? "null");
            return view;
        }

        /// <summary>Keeps the items whose text starts with the typed prefix (or has a word that does), ignoring case.</summary>
        sealed class ArrayFilter : Filter
        {
            readonly ArrayAdapter _adapter;
            public ArrayFilter(ArrayAdapter adapter) { _adapter = adapter; }

            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                var all = _adapter._original ??= new List<object>(_adapter._items);
                var prefix = constraint?.ToString();
                var kept = string.IsNullOrEmpty(prefix)
                    ? new List<object>(all)
                    : all.Where(i =>
                    {
                        var text = (i?.ToString() ?? "").ToLowerInvariant();
                        var p = prefix.ToLowerInvariant();
                        return text.StartsWith(p) || text.Split(' ').Any(w => w.StartsWith(p));
                    }).ToList();
                return new FilterResults { Count = kept.Count, Values = new ListValue(kept) };
            }

            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                _adapter._items.Clear();
                _adapter._items.AddRange(((ListValue)results.Values).Items);
                if (results.Count > 0)
                {
                    _adapter.NotifyDataSetChanged();
                }
                else
                {
                    _adapter.NotifyDataSetInvalidated();
                }
            }

            sealed class ListValue : Java.Lang.Object
            {
                public ListValue(List<object> items) { Items = items; }
                public List<object> Items { get; }
            }
        }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId)
        {
            return new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId).Select(s => (object)new Java.Lang.String(s)).ToList());
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, 0, (IList)objects?.ToList()) { }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, 0, (IList)objects?.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, (IList)objects?.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : base(context, resource, textViewResourceId, (IList)objects?.ToList()) { }

        public void Add(T @object) => AddItem(@object);
        public void AddAll(ICollection<T> collection) => AddItems(collection);
        public void AddAll(params T[] items) => AddItems(items);
        public void Insert(T @object, int index) => InsertItem(@object, index);
        public void Remove(T @object) => RemoveItem(@object);
        public int GetPosition(T item) => Items.IndexOf(item);
        public new T GetItem(int position) => (T)Items[position];
    }

    /// <summary>Filters on a worker thread, then publishes the results on the UI thread, as Android's Filter does.</summary>
    public abstract class Filter : Java.Lang.Object
    {
        protected Filter() { }
        protected Filter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected abstract FilterResults PerformFiltering(ICharSequence constraint);
        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        public virtual ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue) => resultValue == null ? new Java.Lang.String("") : new Java.Lang.String(resultValue.ToString());
        public string ConvertResultToString(Java.Lang.Object resultValue) => ConvertResultToStringFormatted(resultValue)?.ToString();

        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));
        public void InvokeFilter(ICharSequence constraint) => InvokeFilter(constraint, null);

        public void InvokeFilter(ICharSequence constraint, IFilterListener listener)
        {
            var loop = Phone.Current?.Loop;
            // With no phone loop, filtering runs synchronously, and the results are published
            // before InvokeFilter returns. Android always filters on its worker thread and
            // publishes later on the UI thread.
            if (loop == null)
            {
                var r = PerformFiltering(constraint) ?? new FilterResults();
                PublishResults(constraint, r);
                listener?.OnFilterComplete(r.Count);
                return;
            }
            loop.OperationStarted();
            // Every request runs to the end here. Android's Filter drops a request that has not
            // started yet when a newer one arrives, so only the latest request is published.
            Task.Run(() =>
            {
                try
                {
                    var results = PerformFiltering(constraint) ?? new FilterResults();
                    loop.Post(() =>
                    {
                        PublishResults(constraint, results);
                        listener?.OnFilterComplete(results.Count);
                    });
                }
                catch (System.Exception ex)
                {
                    // An exception from PerformFiltering is rethrown on the UI loop, and nothing
                    // is published. Android logs the exception and publishes an empty
                    // FilterResults instead.
                    loop.Post(() => throw new InvalidOperationException("An exception occurred while filtering.", ex));
                }
                finally
                {
                    loop.OperationCompleted();
                }
            });
        }

        public interface IFilterListener
        {
            void OnFilterComplete(int count);
        }

        public class FilterResults : Java.Lang.Object
        {
            public FilterResults() { }
            public int Count { get; set; }
            public Java.Lang.Object Values { get; set; }
        }
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
        MultipleModal = 3,
    }

    /// <summary>
    /// A view whose children are the rows its adapter gives, all of them. The rows are (re)built on
    /// the UI loop after the adapter is set and after each change the adapter reports. A phone
    /// screen shows ScreenRows of them at a time: the scroll position and the scroll listener count
    /// with that window, which the device's "scroll" command moves.
    /// </summary>
    public abstract class AdapterView : ViewGroup, IRowsView
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;

        readonly RowsObserver _observer;
        IAdapter _observed;
        bool _layoutPending;
        int _selected = InvalidPosition;

        protected AdapterView(Context context) : base(context) { _observer = new RowsObserver(this); }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { _observer = new RowsObserver(this); }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { _observer = new RowsObserver(this); }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public IOnItemClickListener OnItemClickListener { get; set; }
        public IOnItemLongClickListener OnItemLongClickListener { get; set; }
        public IOnItemSelectedListener OnItemSelectedListener { get; set; }
        public View EmptyView { get; set; }

        public void SetOnItemClickListener(IOnItemClickListener listener) => OnItemClickListener = listener;
        public void SetOnItemLongClickListener(IOnItemLongClickListener listener) => OnItemLongClickListener = listener;
        public void SetOnItemSelectedListener(IOnItemSelectedListener listener) => OnItemSelectedListener = listener;

        /// <summary>The adapter as the view reads it (with headers and footers, for a list view that has them).</summary>
        internal abstract IAdapter RawAdapter { get; }

        public int Count => RawAdapter?.Count ?? 0;
        public virtual int FirstVisiblePosition { get; internal set; }
        public virtual int LastVisiblePosition => System.Math.Min(Count, FirstVisiblePosition + RowsOnScreen) - 1;
        public virtual int SelectedItemPosition => _selected;
        public virtual long SelectedItemId => _selected >= 0 && _selected < Count ? RawAdapter.GetItemId(_selected) : InvalidRowId;
        public virtual Java.Lang.Object SelectedItem => _selected >= 0 && _selected < Count ? RawAdapter.GetItem(_selected) : null;
        public virtual View SelectedView => _selected >= 0 ? GetChildAt(_selected) : null;

        /// <summary>How many rows a phone screen shows at once: what the scroll callbacks report as visible.</summary>
        internal const int ScreenRows = 10;

        public Java.Lang.Object GetItemAtPosition(int position) => position < 0 || position >= Count ? null : RawAdapter.GetItem(position);
        public long GetItemIdAtPosition(int position) => position < 0 || position >= Count ? InvalidRowId : RawAdapter.GetItemId(position);

        public int GetPositionForView(View view)
        {
            for (View v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent == this)
                {
                    return IndexOfChild(v);
                }
            }
            return InvalidPosition;
        }

        public virtual void SetSelection(int position)
        {
            if (position < 0 || position >= Count)
            {
                return;
            }
            bool changed = _selected != position;
            _selected = position;
            if (changed)
            {
                SelectionChanged();
            }
        }

        internal virtual void SelectionChanged() => FireItemSelected();

        internal void FireItemSelected()
        {
            if (_selected >= 0 && _selected < Count)
            {
                var view = SelectedView;
                var id = RawAdapter.GetItemId(_selected);
                OnItemSelectedListener?.OnItemSelected(this, view, _selected, id);
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, _selected, id));
            }
            else
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = false;
            if (OnItemClickListener != null)
            {
                OnItemClickListener.OnItemClick(this, view, position, id);
                handled = true;
            }
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, view, position, id));
                handled = true;
            }
            return handled;
        }

        /// <summary>A long press on a row: the long-click listeners, as the device's touch would.</summary>
        internal bool PerformItemLongClick(View view, int position, long id)
        {
            bool handled = OnItemLongClickListener?.OnItemLongClick(this, view, position, id) ?? false;
            if (ItemLongClick != null)
            {
                var args = new ItemLongClickEventArgs(true, this, view, position, id);
                ItemLongClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        void IRowsView.TapRow(int position) => TapRow(position);
        void IRowsView.ScrollToEnd() => (this as AbsListView ?? throw new InvalidOperationException("a " + GetType().Name + " does not scroll")).ScrollToEnd();
        void IRowsView.ScrollTo(int position) => (this as AbsListView ?? throw new InvalidOperationException("a " + GetType().Name + " does not scroll")).Fling(position);

        /// <summary>A user scrolls a row onto the screen before tapping it (the scroll listener hears of it).</summary>
        internal void BringIntoView(int position)
        {
            if (ChildCount == 0)
            {
                Layout();
            }
            if (position >= FirstVisiblePosition && position <= LastVisiblePosition)
            {
                return;
            }
            (this as AbsListView)?.Fling(position);
        }

        /// <summary>What a tap on the row at this position does (the device's "row" command).</summary>
        internal virtual void TapRow(int position)
        {
            if (position < 0 || position >= Count)
            {
                throw new InvalidOperationException("no row " + position + " in this list (it has " + Count + ")");
            }
            BringIntoView(position);
            var view = GetChildAt(position) ?? throw new InvalidOperationException("row " + position + " has no view");
            if (!view.Enabled || (RawAdapter is IListAdapter list && !list.IsEnabled(position)))
            {
                return;
            }
            PerformItemClick(view, position, RawAdapter.GetItemId(position));
        }

        /// <summary>Starts watching a new adapter and builds its rows on the next pass of the UI loop.</summary>
        internal void Observe(IAdapter adapter)
        {
            if (_observed != null)
            {
                try
                {
                    _observed.UnregisterDataSetObserver(_observer);
                }
                catch (InvalidOperationException)
                {
                }
            }
            _observed = adapter;
            _selected = adapter != null && adapter.Count > 0 && SelectsFirst ? 0 : InvalidPosition;
            FirstVisiblePosition = 0;
            adapter?.RegisterDataSetObserver(_observer);
            RequestRows();
        }

        internal virtual bool SelectsFirst => false;

        internal void RequestRows()
        {
            var loop = Phone.Current?.Loop;
            if (loop == null)
            {
                Layout();
                return;
            }
            if (_layoutPending)
            {
                return;
            }
            _layoutPending = true;
            loop.Post(() =>
            {
                _layoutPending = false;
                Layout();
            });
        }

        /// <summary>Asks the adapter for every row and keeps them as this view's children.</summary>
        internal virtual void Layout()
        {
            var adapter = RawAdapter;
            int count = adapter?.Count ?? 0;
            FirstVisiblePosition = System.Math.Max(0, System.Math.Min(FirstVisiblePosition, count - RowsOnScreen));
            // Every row is built and kept as a child (so the screen shows the whole list); the old
            // rows are handed back to the adapter as convertView for a row of the same view type,
            // as Android's recycler does.
            var scrap = new Dictionary<int, Stack<View>>();
            for (int i = 0; i < ChildCount && i < _rowTypes.Count; i++)
            {
                if (_rowTypes[i] >= 0)
                {
                    (scrap.TryGetValue(_rowTypes[i], out var stack) ? stack : scrap[_rowTypes[i]] = new Stack<View>()).Push(GetChildAt(i));
                }
            }
            RemoveAllViewsInLayout();
            _rowTypes.Clear();
            for (int i = 0; i < count; i++)
            {
                int type = adapter.GetItemViewType(i);
                var convert = type >= 0 && scrap.TryGetValue(type, out var stack) && stack.Count > 0 ? stack.Pop() : null;
                var row = adapter.GetView(i, convert, this) ?? new View(Context);
                AddViewInLayout(row);
                _rowTypes.Add(type);
            }
            if (_selected >= count)
            {
                _selected = count > 0 && SelectsFirst ? 0 : InvalidPosition;
            }
            if (EmptyView != null)
            {
                EmptyView.Visibility = count == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            AfterLayout();
        }

        readonly List<int> _rowTypes = new List<int>();

        /// <summary>How many rows are on screen at once (a grid has a screenful of rows of cells).</summary>
        internal virtual int RowsOnScreen => ScreenRows;

        internal virtual void AfterLayout() { }

        sealed class RowsObserver : DataSetObserver
        {
            readonly AdapterView _view;
            public RowsObserver(AdapterView view) { _view = view; }
            public override void OnChanged() => _view.RequestRows();
            public override void OnInvalidated() => _view.RequestRows();
        }

        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemLongClickListener : IJavaObject
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public abstract T Adapter { get; set; }
        internal override IAdapter RawAdapter => Adapter;
    }

    /// <summary>A scrolling list: its scroll listener hears of the rows on screen, and the device can scroll it to the end.</summary>
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IOnScrollListener _scrollListener;
        ChoiceMode _choiceMode;
        readonly HashSet<int> _checked = new HashSet<int>();

        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public event EventHandler<ScrollEventArgs> Scroll;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        /// <summary>Asks the adapter for the rows on screen again.</summary>
        public void InvalidateViews() => RequestRows();
        public bool FastScrollEnabled { get; set; }
        public bool SmoothScrollbarEnabled { get; set; } = true;
        public bool StackFromBottom { get; set; }
        public bool ScrollingCacheEnabled { get; set; }
        public bool TextFilterEnabled { get; set; }
        public TranscriptMode TranscriptMode { get; set; }
        public virtual Android.Graphics.Drawables.Drawable Selector { get; set; }
        /// <summary>
        /// The resource id is ignored and Selector is left as it was; Android sets the selector
        /// from that drawable resource.
        /// </summary>
        public void SetSelector(int resID) { }
        public void SetSelector(Android.Graphics.Drawables.Drawable sel) => Selector = sel;
        /// <summary>
        /// The body is empty, so the colour is dropped; Android keeps it as the list's cache colour
        /// hint.
        /// </summary>
        public void SetCacheColorHint(Android.Graphics.Color color) { }

        public virtual ChoiceMode ChoiceMode
        {
            get => _choiceMode;
            set { _choiceMode = value; _checked.Clear(); }
        }

        public int CheckedItemCount => _checked.Count;
        public int CheckedItemPosition => _choiceMode == ChoiceMode.Single && _checked.Count == 1 ? _checked.First() : InvalidPosition;
        public bool IsItemChecked(int position) => _checked.Contains(position);
        public void ClearChoices() => _checked.Clear();

        public SparseBooleanArray CheckedItemPositions
        {
            get
            {
                if (_choiceMode == ChoiceMode.None)
                {
                    return null;
                }
                var a = new SparseBooleanArray();
                foreach (var p in _checked)
                {
                    a.Put(p, true);
                }
                return a;
            }
        }

        public void SetItemChecked(int position, bool value)
        {
            if (_choiceMode == ChoiceMode.None)
            {
                return;
            }
            if (_choiceMode == ChoiceMode.Single && value)
            {
                _checked.Clear();
            }
            if (value)
            {
                _checked.Add(position);
            }
            else
            {
                _checked.Remove(position);
            }
            var row = GetChildAt(position);
            if (row is ICheckable checkable)
            {
                checkable.Checked = value;
            }
        }

        public override bool PerformItemClick(View view, int position, long id)
        {
            if (_choiceMode == ChoiceMode.Single)
            {
                SetItemChecked(position, true);
            }
            else if (_choiceMode == ChoiceMode.Multiple || _choiceMode == ChoiceMode.MultipleModal)
            {
                SetItemChecked(position, !_checked.Contains(position));
            }
            return base.PerformItemClick(view, position, id);
        }

        /// <summary>Like Android, the listener is told of the rows on screen at once.</summary>
        public void SetOnScrollListener(IOnScrollListener l)
        {
            _scrollListener = l;
            ReportScroll();
        }

        internal override void AfterLayout()
        {
            if (_choiceMode != ChoiceMode.None)
            {
                for (int i = 0; i < ChildCount; i++)
                {
                    if (GetChildAt(i) is ICheckable row)
                    {
                        row.Checked = _checked.Contains(i);
                    }
                }
            }
            ReportScroll();
        }

        void ReportScroll()
        {
            int total = Count;
            int visible = System.Math.Max(0, System.Math.Min(RowsOnScreen, total - FirstVisiblePosition));
            _scrollListener?.OnScroll(this, FirstVisiblePosition, visible, total);
            Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, visible, total));
        }

        void ReportState(ScrollState state)
        {
            _scrollListener?.OnScrollStateChanged(this, state);
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, state));
        }

        /// <summary>The user flings the list to its last row (the device's "scroll" command).</summary>
        internal void ScrollToEnd() => Fling(Count - 1);

        /// <summary>The user scrolls until the row is on screen (as the last row, or the top one when scrolling up): the rows are laid out again and the scroll listener told.</summary>
        internal void Fling(int position)
        {
            ReportState(ScrollState.TouchScroll);
            FirstVisiblePosition = System.Math.Max(0, System.Math.Min(position < FirstVisiblePosition ? position : position - RowsOnScreen + 1, Count - RowsOnScreen));
            ReportScroll();
            ReportState(ScrollState.Idle);
        }

        /// <summary>
        /// This jumps with no animation and reports no scroll-state change. It puts the row at the
        /// top, or as near the top as the end of the list allows. Android animates only far enough
        /// to bring the row on screen, and its scroll listener hears the state change to fling and
        /// then back to idle.
        /// </summary>
        public void SmoothScrollToPosition(int position) => ScrollToRow(position);
        /// <summary>
        /// The offset and the duration are both ignored, and the row goes to the top; Android
        /// leaves the row that many pixels below the top edge.
        /// </summary>
        public void SmoothScrollToPositionFromTop(int position, int offset) => ScrollToRow(position);
        public void SmoothScrollToPositionFromTop(int position, int offset, int duration) => ScrollToRow(position);
        /// <summary>
        /// The body is empty, so nothing scrolls and no listener hears of it; Android scrolls the
        /// list by that distance over the given duration.
        /// </summary>
        public void SmoothScrollBy(int distance, int duration) { }

        internal void ScrollToRow(int position)
        {
            int first = System.Math.Max(0, System.Math.Min(position, Count - RowsOnScreen));
            if (first != FirstVisiblePosition)
            {
                FirstVisiblePosition = first;
                ReportScroll();
            }
        }

        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState);
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, int viewType) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public enum TranscriptMode
    {
        Disabled = 0,
        Normal = 1,
        AlwaysScroll = 2,
    }

    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public class SparseBooleanArray : Java.Lang.Object
    {
        readonly SortedList<int, bool> _values = new SortedList<int, bool>();
        public void Put(int key, bool value) => _values[key] = value;
        public bool Get(int key) => _values.TryGetValue(key, out var v) && v;
        public bool Get(int key, bool valueIfKeyNotFound) => _values.TryGetValue(key, out var v) ? v : valueIfKeyNotFound;
        public int Size() => _values.Count;
        public int KeyAt(int index) => _values.Keys[index];
        public bool ValueAt(int index) => _values.Values[index];
    }

    /// <summary>A vertical list; header and footer views come before and after the adapter's rows.</summary>
    public class ListView : AbsListView
    {
        IListAdapter _adapter;
        HeaderViewListAdapter _wrapper;
        readonly List<View> _headers = new List<View>();
        readonly List<View> _footers = new List<View>();

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public override IListAdapter Adapter
        {
            get => _wrapper ?? _adapter;
            set
            {
                _adapter = value;
                _wrapper = _headers.Count > 0 || _footers.Count > 0 ? new HeaderViewListAdapter(_headers, _footers, value) : null;
                Observe(Adapter);
            }
        }

        public int DividerHeight { get; set; }
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
        public bool ItemsCanFocus { get; set; }
        public int HeaderViewsCount => _headers.Count;
        public bool HeaderDividersEnabled { get; private set; } = true;
        public bool FooterDividersEnabled { get; private set; } = true;
        public void SetHeaderDividersEnabled(bool headerDividersEnabled) => HeaderDividersEnabled = headerDividersEnabled;
        public void SetFooterDividersEnabled(bool footerDividersEnabled) => FooterDividersEnabled = footerDividersEnabled;
        public int FooterViewsCount => _footers.Count;

        public void AddHeaderView(View v) => AddHeaderView(v, null, true);
        /// <summary>
        /// The data and isSelectable arguments are ignored. A header row is always enabled, so a
        /// tap on it reaches the item-click listeners, and GetItem gives null for it. Android's
        /// header adapter returns the data and honours isSelectable.
        /// </summary>
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) { _headers.Add(v); Wrap(); }
        public void AddFooterView(View v) => AddFooterView(v, null, true);
        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable) { _footers.Add(v); Wrap(); }
        public bool RemoveHeaderView(View v) { var removed = _headers.Remove(v); if (removed) Wrap(); return removed; }
        public bool RemoveFooterView(View v) { var removed = _footers.Remove(v); if (removed) Wrap(); return removed; }

        void Wrap()
        {
            if (_adapter != null)
            {
                Adapter = _adapter;
            }
        }

        /// <summary>
        /// The y offset is ignored: this only selects the row and scrolls it to the top. Android
        /// places the row y pixels below the top edge.
        /// </summary>
        public void SetSelectionFromTop(int position, int y) => SetSelection(position);

        public override void SetSelection(int position)
        {
            base.SetSelection(position);
            ScrollToRow(position);
        }

        internal override void SelectionChanged()
        {
        }

        sealed class HeaderViewListAdapter : Java.Lang.Object, IListAdapter, IFilterable
        {
            readonly List<View> _headers;
            readonly List<View> _footers;
            readonly IListAdapter _adapter;

            public HeaderViewListAdapter(List<View> headers, List<View> footers, IListAdapter adapter) { _headers = headers; _footers = footers; _adapter = adapter; }

            int Middle => _adapter?.Count ?? 0;
            public int Count => _headers.Count + Middle + _footers.Count;
            public bool HasStableIds => _adapter?.HasStableIds ?? false;
            public bool IsEmpty => Middle == 0;
            public int ViewTypeCount => _adapter?.ViewTypeCount ?? 1;
            public Filter Filter => (_adapter as IFilterable)?.Filter;
            public bool AreAllItemsEnabled() => _adapter?.AreAllItemsEnabled() ?? true;

            public bool IsEnabled(int position)
            {
                int p = position - _headers.Count;
                return p < 0 || p >= Middle || _adapter.IsEnabled(p);
            }

            public Java.Lang.Object GetItem(int position)
            {
                int p = position - _headers.Count;
                return p >= 0 && p < Middle ? _adapter.GetItem(p) : null;
            }

            public long GetItemId(int position)
            {
                int p = position - _headers.Count;
                return p >= 0 && p < Middle ? _adapter.GetItemId(p) : -1;
            }

            public int GetItemViewType(int position)
            {
                int p = position - _headers.Count;
                return p >= 0 && p < Middle ? _adapter.GetItemViewType(p) : -2;
            }

            public View GetView(int position, View convertView, ViewGroup parent)
            {
                if (position < _headers.Count)
                {
                    return _headers[position];
                }
                int p = position - _headers.Count;
                return p < Middle ? _adapter.GetView(p, convertView, parent) : _footers[p - Middle];
            }

            public void RegisterDataSetObserver(DataSetObserver observer) => _adapter?.RegisterDataSetObserver(observer);
            public void UnregisterDataSetObserver(DataSetObserver observer) => _adapter?.UnregisterDataSetObserver(observer);
        }
    }

    public class GridView : AbsListView
    {
        IListAdapter _adapter;

        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                Observe(value);
            }
        }

        public int NumColumns { get; set; } = 1;
        internal override int RowsOnScreen => ScreenRows * System.Math.Max(1, NumColumns);
        public void SetNumColumns(int numColumns) => NumColumns = numColumns;
        public int HorizontalSpacing { get; set; }
        public int VerticalSpacing { get; set; }
        public void SetHorizontalSpacing(int spacing) => HorizontalSpacing = spacing;
        public void SetVerticalSpacing(int spacing) => VerticalSpacing = spacing;
        public StretchMode StretchMode { get; set; }
    }

    public enum StretchMode
    {
        NoStretch = 0,
        StretchSpacing = 1,
        StretchColumnWidth = 2,
        StretchSpacingUniform = 3,
    }

    public interface IExpandableListAdapter : IJavaObject
    {
        int GroupCount { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        Java.Lang.Object GetGroup(int groupPosition);
        long GetGroupId(int groupPosition);
        int GetChildrenCount(int groupPosition);
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetChildId(int groupPosition, int childPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        bool IsChildSelectable(int groupPosition, int childPosition);
        bool AreAllItemsEnabled();
        long GetCombinedChildId(long groupId, long childId);
        long GetCombinedGroupId(long groupId);
        void OnGroupCollapsed(int groupPosition);
        void OnGroupExpanded(int groupPosition);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        readonly DataSetObservable _observable = new DataSetObservable();

        protected BaseExpandableListAdapter() { }
        protected BaseExpandableListAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int GroupCount { get; }
        public abstract bool HasStableIds { get; }
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual bool IsEmpty => GroupCount == 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual long GetCombinedChildId(long groupId, long childId) => unchecked((long)0x8000000000000000UL | ((groupId & 0x7FFFFFFF) << 32) | (childId & 0xFFFFFFFF));
        public virtual long GetCombinedGroupId(long groupId) => (groupId & 0x7FFFFFFF) << 32;
        public virtual int ChildTypeCount => 1;
        public virtual int GroupTypeCount => 1;
        public virtual int GetChildType(int groupPosition, int childPosition) => 0;
        public virtual int GetGroupType(int groupPosition) => 0;
        public virtual void OnGroupCollapsed(int groupPosition) { }
        public virtual void OnGroupExpanded(int groupPosition) { }
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => _observable.RegisterObserver(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => _observable.UnregisterObserver(observer);
        public virtual void NotifyDataSetChanged() => _observable.NotifyChanged();
        public virtual void NotifyDataSetInvalidated() => _observable.NotifyInvalidated();
    }

    /// <summary>
    /// A list of groups, each followed by its children while it is expanded. Its rows are the
    /// group and child views in that order; a tap on a group row expands or collapses it.
    /// </summary>
    public class ExpandableListView : ListView
    {
        IExpandableListAdapter _expandable;
        readonly HashSet<int> _expanded = new HashSet<int>();
        readonly List<(int group, int child)> _rows = new List<(int, int)>();
        readonly FlatAdapter _flat;

        public ExpandableListView(Context context) : base(context) { _flat = new FlatAdapter(this); }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { _flat = new FlatAdapter(this); }
        public ExpandableListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { _flat = new FlatAdapter(this); }

        public event EventHandler<GroupClickEventArgs> GroupClick;
        public event EventHandler<ChildClickEventArgs> ChildClick;
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        public IExpandableListAdapter ExpandableListAdapter => _expandable;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            _expandable = adapter;
            _expanded.Clear();
            _flat.Watch(adapter);
            Adapter = _flat;
        }

        /// <summary>
        /// These three setters have empty bodies, so the drawables are dropped. Android keeps them
        /// as the group indicator, the child indicator and the child divider.
        /// </summary>
        public void SetGroupIndicator(Android.Graphics.Drawables.Drawable groupIndicator) { }
        public void SetChildIndicator(Android.Graphics.Drawables.Drawable childIndicator) { }
        public void SetChildDivider(Android.Graphics.Drawables.Drawable childDivider) { }

        public bool IsGroupExpanded(int groupPosition) => _expanded.Contains(groupPosition);
        public bool ExpandGroup(int groupPosition) => ExpandGroup(groupPosition, false);

        public bool ExpandGroup(int groupPosition, bool animate)
        {
            if (!_expanded.Add(groupPosition))
            {
                return false;
            }
            _expandable?.OnGroupExpanded(groupPosition);
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            _flat.Changed();
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!_expanded.Remove(groupPosition))
            {
                return false;
            }
            _expandable?.OnGroupCollapsed(groupPosition);
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            _flat.Changed();
            return true;
        }

        void Flatten()
        {
            _rows.Clear();
            int groups = _expandable?.GroupCount ?? 0;
            for (int g = 0; g < groups; g++)
            {
                _rows.Add((g, -1));
                if (_expanded.Contains(g))
                {
                    int children = _expandable.GetChildrenCount(g);
                    for (int c = 0; c < children; c++)
                    {
                        _rows.Add((g, c));
                    }
                }
            }
        }

        public override bool PerformItemClick(View view, int position, long id)
        {
            int p = position - HeaderViewsCount;
            if (p < 0 || p >= _rows.Count)
            {
                return base.PerformItemClick(view, position, id);
            }
            var (group, child) = _rows[p];
            if (child < 0)
            {
                var args = new GroupClickEventArgs(this, view, group, id);
                if (GroupClick != null)
                {
                    GroupClick(this, args);
                    if (args.Handled)
                    {
                        return true;
                    }
                }
                if (_expanded.Contains(group))
                {
                    CollapseGroup(group);
                }
                else
                {
                    ExpandGroup(group);
                }
                return true;
            }
            if (ChildClick != null)
            {
                var args = new ChildClickEventArgs(this, view, group, child, id);
                ChildClick(this, args);
                return args.Handled;
            }
            // A child row with no ChildClick handler still reaches the item-click listeners and
            // the choice-mode checks here. Android's ExpandableListView returns false for such a
            // row without calling its item-click listener.
            return base.PerformItemClick(view, position, id);
        }

        sealed class FlatAdapter : BaseAdapter
        {
            readonly ExpandableListView _list;
            readonly Forward _forward;
            IExpandableListAdapter _watched;

            public FlatAdapter(ExpandableListView list) { _list = list; _forward = new Forward(this); }

            public void Watch(IExpandableListAdapter adapter)
            {
                _watched?.UnregisterDataSetObserver(_forward);
                _watched = adapter;
                adapter?.RegisterDataSetObserver(_forward);
                _list.Flatten();
            }

            public void Changed()
            {
                _list.Flatten();
                NotifyDataSetChanged();
            }

            public override int Count => _list._rows.Count;

            public override Java.Lang.Object GetItem(int position)
            {
                var (g, c) = _list._rows[position];
                return c < 0 ? _watched.GetGroup(g) : _watched.GetChild(g, c);
            }

            public override long GetItemId(int position)
            {
                var (g, c) = _list._rows[position];
                return c < 0 ? _watched.GetCombinedGroupId(_watched.GetGroupId(g)) : _watched.GetCombinedChildId(_watched.GetGroupId(g), _watched.GetChildId(g, c));
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var (g, c) = _list._rows[position];
                return c < 0
                    ? _watched.GetGroupView(g, _list._expanded.Contains(g), convertView, parent)
                    : _watched.GetChildView(g, c, c == _watched.GetChildrenCount(g) - 1, convertView, parent);
            }

            sealed class Forward : DataSetObserver
            {
                readonly FlatAdapter _flat;
                public Forward(FlatAdapter flat) { _flat = flat; }
                public override void OnChanged() => _flat.Changed();
                public override void OnInvalidated() => _flat.Changed();
            }
        }

        public class GroupClickEventArgs : EventArgs
        {
            public GroupClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, long id) { Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; Id = id; }
            public bool Handled { get; set; } = true;
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public long Id { get; }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id) { Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; ChildPosition = childPosition; Id = id; }
            public bool Handled { get; set; } = true;
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public int ChildPosition { get; }
            public long Id { get; }
        }

        public class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }

        public class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        ISpinnerAdapter _adapter;

        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsSpinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public override ISpinnerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                Observe(value);
            }
        }

        internal override bool SelectsFirst => true;
    }

    /// <summary>
    /// A closed spinner shows its selected item, so that row is its one child; choosing another
    /// item (the device's "row" command) selects it and fires ItemSelected.
    /// </summary>
    public class Spinner : AbsSpinner
    {
        bool _reported;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public string Prompt { get; set; }
        public void SetSelection(int position, bool animate) => SetSelection(position);

        internal override void Layout()
        {
            RemoveAllViewsInLayout();
            var adapter = Adapter;
            if (adapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < adapter.Count)
            {
                var view = adapter.GetView(SelectedItemPosition, null, this);
                if (view != null)
                {
                    AddViewInLayout(view);
                }
            }
            // The first layout reports the initial selection, as Android's spinner does.
            if (!_reported && adapter != null)
            {
                _reported = true;
                FireItemSelected();
            }
        }

        internal override void SelectionChanged()
        {
            RequestRows();
            if (_reported)
            {
                FireItemSelected();
            }
        }

        public override View SelectedView => GetChildAt(0);

        internal override void TapRow(int position)
        {
            if (position < 0 || position >= Count)
            {
                throw new InvalidOperationException("no item " + position + " in this spinner (it has " + Count + ")");
            }
            SetSelection(position);
        }
    }
}
