// Stand-in for AndroidX RecyclerView, SwipeRefreshLayout, DrawerLayout, CoordinatorLayout,
// NestedScrollView and CardView: a recycler view lays out a screenful of rows through its layout
// manager, asking its adapter to create and bind a view holder for each, and keeps their item views
// as its children (rows that leave the screen are recycled for rows of the same view type); a
// change the adapter reports lays the rows out again. The device's "row", "scroll" and "refresh"
// commands tap a row, scroll to the end (telling the scroll listeners) and pull to refresh.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Device;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup, IRowsView
    {
        public const int NoPosition = -1;
        public const long NoId = -1;
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;

        /// <summary>Rows on a phone screen at once.</summary>
        internal const int ScreenRows = 10;

        Adapter _adapter;
        LayoutManager _layout;
        readonly Observer _observer;
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        OnScrollListener _legacyScrollListener;
        bool _layoutPending;
        internal readonly Recycler Pool;
        internal int FirstPosition;

        public RecyclerView(Context context) : this(context, null) { }
        public RecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            _observer = new Observer(this);
            Pool = new Recycler(this);
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            _observer = new Observer(this);
            Pool = new Recycler(this);
        }

        public bool HasFixedSize { get; private set; }
        public int ScrollState { get; private set; }
        public bool IsComputingLayout { get; private set; }
        public ItemAnimator GetItemAnimator() => _animator;
        ItemAnimator _animator = new DefaultItemAnimator();
        public void SetItemAnimator(ItemAnimator animator) => _animator = animator;
        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;
        public void SetItemViewCacheSize(int size) { }
        public void SetRecycledViewPool(RecycledViewPool pool) { }
        /// <summary>
        /// Each call gives a new pool, and SetRecycledViewPool drops its argument, so lists cannot
        /// share a pool as RecyclerView allows.
        /// </summary>
        public RecycledViewPool GetRecycledViewPool() => new RecycledViewPool();
        public int ItemDecorationCount => _decorations.Count;

        public Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            if (_adapter != null)
            {
                _adapter.UnregisterAdapterDataObserver(_observer);
                _adapter.OnDetachedFromRecyclerView(this);
            }
            _adapter = adapter;
            Pool.Clear();
            FirstPosition = 0;
            if (adapter != null)
            {
                adapter.RegisterAdapterDataObserver(_observer);
                adapter.OnAttachedToRecyclerView(this);
            }
            RequestRows();
        }

        /// <summary>
        /// The flag is ignored: every swap clears the holders and starts again at the first row, as
        /// SetAdapter does.
        /// </summary>
        public void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) => SetAdapter(adapter);

        public LayoutManager GetLayoutManager() => _layout;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            if (layout != null && layout.RecyclerView != null && layout.RecyclerView != this)
            {
                throw new Java.Lang.IllegalArgumentException("LayoutManager " + layout + " is already attached to a RecyclerView: " + layout.RecyclerView);
            }
            if (_layout != null)
            {
                _layout.RecyclerView = null;
            }
            _layout = layout;
            if (layout != null)
            {
                layout.RecyclerView = this;
            }
            RequestRows();
        }

        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
        public void AddItemDecoration(ItemDecoration decor, int index) => _decorations.Insert(index < 0 ? _decorations.Count : index, decor);
        public void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);
        public ItemDecoration GetItemDecorationAt(int index) => _decorations[index];

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);
        public void RemoveOnScrollListener(OnScrollListener listener) => _scrollListeners.Remove(listener);
        public void ClearOnScrollListeners() => _scrollListeners.Clear();

        [Obsolete("deprecated")]
        public void SetOnScrollListener(OnScrollListener listener) => _legacyScrollListener = listener;

        /// <summary>
        /// Touch listeners are neither kept nor called, while RecyclerView lets them intercept
        /// touches on its rows.
        /// </summary>
        public void AddOnItemTouchListener(IOnItemTouchListener listener) { }
        public void RemoveOnItemTouchListener(IOnItemTouchListener listener) { }

        internal IEnumerable<OnScrollListener> ScrollListeners => (_legacyScrollListener == null ? Enumerable.Empty<OnScrollListener>() : new[] { _legacyScrollListener }).Concat(_scrollListeners).ToList();

        public ViewHolder GetChildViewHolder(View child) => Pool.HolderOf(child) ?? throw new Java.Lang.IllegalArgumentException("View " + child + " is not a direct child of " + this);
        public ViewHolder FindContainingViewHolder(View view)
        {
            for (View v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent == this)
                {
                    return Pool.HolderOf(v);
                }
            }
            return null;
        }

        public View FindContainingItemView(View view) => FindContainingViewHolder(view)?.ItemView;
        public int GetChildAdapterPosition(View child) => Pool.HolderOf(child)?.AdapterPosition ?? NoPosition;
        public int GetChildLayoutPosition(View child) => Pool.HolderOf(child)?.LayoutPosition ?? NoPosition;
        public long GetChildItemId(View child) => Pool.HolderOf(child)?.ItemId ?? NoId;
        public ViewHolder FindViewHolderForAdapterPosition(int position) => Pool.Attached.FirstOrDefault(h => h.AdapterPosition == position);
        public ViewHolder FindViewHolderForLayoutPosition(int position) => Pool.Attached.FirstOrDefault(h => h.LayoutPosition == position);
        public ViewHolder FindViewHolderForItemId(long id) => Pool.Attached.FirstOrDefault(h => h.ItemId == id);

        /// <summary>No pixels: rows count as 100 px tall for the scroll offsets.</summary>
        public int ComputeVerticalScrollOffset() => FirstPosition * 100;
        public int ComputeVerticalScrollRange() => (_adapter?.ItemCount ?? 0) * 100;
        public int ComputeVerticalScrollExtent() => ChildCount * 100;
        public int ComputeHorizontalScrollOffset() => 0;

        public virtual void ScrollToPosition(int position) => MoveTo(position, false);
        public virtual void SmoothScrollToPosition(int position) => MoveTo(position, true);
        /// <summary>
        /// Does nothing, unlike RecyclerView, which scrolls its rows by the distance.
        /// </summary>
        public virtual void SmoothScrollBy(int dx, int dy) { }
        /// <summary>
        /// Goes to the base view: FirstPosition stays, so no row moves and no scroll listener hears
        /// of it.
        /// </summary>
        public virtual void ScrollBy(int dx, int dy) => base.ScrollBy(dx, dy);
        public void StopScroll() { }

        void MoveTo(int position, bool byUser)
        {
            int count = _adapter?.ItemCount ?? 0;
            if (count == 0)
            {
                return;
            }
            position = System.Math.Max(0, System.Math.Min(position, count - 1));
            // Keeps the window when the row is already on screen, else makes it the first or last
            // row. With FirstPosition 0 and position 15, first is 6, so rows 6 to 15 show;
            // position 3 with FirstPosition 5 gives first 3; position 100 in 20 items clamps to
            // 19, giving first 10.
            int first = position < FirstPosition ? position : position >= FirstPosition + ScreenRows ? position - ScreenRows + 1 : FirstPosition;
            if (byUser)
            {
                SetScrollState(ScrollStateSettling);
            }
            int dy = (first - FirstPosition) * 100;
            FirstPosition = first;
            LayoutRows();
            // Listeners get dy as rows moved times 100 at once, where RecyclerView reports a
            // scroll to a position after layout with dx and dy of 0.
            ReportScrolled(0, dy);
            if (byUser)
            {
                SetScrollState(ScrollStateIdle);
            }
        }

        void SetScrollState(int state)
        {
            ScrollState = state;
            foreach (var l in ScrollListeners)
            {
                l.OnScrollStateChanged(this, state);
            }
        }

        void ReportScrolled(int dx, int dy)
        {
            foreach (var l in ScrollListeners)
            {
                l.OnScrolled(this, dx, dy);
            }
        }

        /// <summary>The user drags the list to its last row (the device's "scroll" command).</summary>
        public void ScrollToEnd() => ScrollTo(int.MaxValue);

        /// <summary>The user drags until the row is on screen.</summary>
        public void ScrollTo(int position)
        {
            SetScrollState(ScrollStateDragging);
            MoveTo(position, false);
            SetScrollState(ScrollStateIdle);
        }

        /// <summary>A tap on the row: its item view, else the first view in the row that listens for clicks.</summary>
        public void TapRow(int position)
        {
            int count = _adapter?.ItemCount ?? 0;
            if (position < 0 || position >= count)
            {
                throw new InvalidOperationException("no row " + position + " in this list (it has " + count + ")");
            }
            if (FindViewHolderForAdapterPosition(position) == null)
            {
                MoveTo(position, true);
            }
            var holder = FindViewHolderForAdapterPosition(position) ?? throw new InvalidOperationException("row " + position + " is not laid out");
            if (holder.ItemView.PerformClick())
            {
                return;
            }
            Screen.Walk(holder.ItemView).Skip(1).FirstOrDefault(v => v.IsShown && v.HasOnClickListeners)?.PerformClick();
        }

        internal void AddRow(View child, int index) => AddViewInLayout(child, index);
        internal void ClearRows() => RemoveAllViewsInLayout();

        internal void RequestRows()
        {
            var loop = Phone.Current?.Loop;
            if (loop == null)
            {
                LayoutRows();
                return;
            }
            // Calls made while a layout is posted share it, so many notifications cost one layout;
            // with no device loop the layout runs at once and reports no scroll.
            if (_layoutPending)
            {
                return;
            }
            _layoutPending = true;
            loop.Post(() =>
            {
                _layoutPending = false;
                LayoutRows();
                ReportScrolled(0, 0);
            });
        }

        /// <summary>Lays out the rows through the layout manager (none: no rows, as on a phone).</summary>
        internal void LayoutRows()
        {
            if (_adapter == null || _layout == null)
            {
                Pool.ScrapAll();
                return;
            }
            int count = _adapter.ItemCount;
            // Keeps a full screen where it can: with 25 items FirstPosition 20 becomes 15, and
            // with 5 items it becomes 0.
            FirstPosition = System.Math.Max(0, System.Math.Min(FirstPosition, count - ScreenRows));
            IsComputingLayout = true;
            try
            {
                _layout.OnLayoutChildren(Pool, new State(count));
            }
            finally
            {
                IsComputingLayout = false;
            }
            Pool.DropScrap();
            foreach (var d in _decorations)
            {
                for (int i = 0; i < ChildCount; i++)
                {
                    // Offsets go into a throwaway rect, so decorations are asked but never move or
                    // pad rows as they do in RecyclerView.
                    d.GetItemOffsets(new Rect(), GetChildAt(i), this, new State(count));
                }
            }
        }

        /// <summary>Rebinds the holders of the changed rows that are on screen.</summary>
        internal void RebindRange(int start, int count)
        {
            // Rebinds at once, outside any layout, where RecyclerView waits for its next layout
            // pass.
            foreach (var h in Pool.Attached.Where(h => h.LayoutPosition >= start && h.LayoutPosition < start + count).ToList())
            {
                _adapter.BindViewHolder(h, h.LayoutPosition);
            }
        }

        sealed class Observer : AdapterDataObserver
        {
            readonly RecyclerView _view;
            public Observer(RecyclerView view) { _view = view; }
            public override void OnChanged() { _view.Pool.InvalidateAll(); _view.RequestRows(); }
            public override void OnItemRangeChanged(int positionStart, int itemCount) => _view.RebindRange(positionStart, itemCount);
            /// <summary>
            /// The payload is not passed on, because BindViewHolder always gives OnBindViewHolder
            /// an empty list, where RecyclerView hands over the payloads.
            /// </summary>
            public override void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => _view.RebindRange(positionStart, itemCount);
            /// <summary>
            /// Inserts, removes and moves count as a full change: every holder's AdapterPosition
            /// turns NoPosition until the next layout, where RecyclerView shifts positions and
            /// animates the change.
            /// </summary>
            public override void OnItemRangeInserted(int positionStart, int itemCount) { _view.Pool.InvalidateAll(); _view.RequestRows(); }
            public override void OnItemRangeRemoved(int positionStart, int itemCount) { _view.Pool.InvalidateAll(); _view.RequestRows(); }
            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) { _view.Pool.InvalidateAll(); _view.RequestRows(); }
        }

        public interface IOnItemTouchListener : IJavaObject
        {
            bool OnInterceptTouchEvent(RecyclerView rv, MotionEvent e);
            void OnTouchEvent(RecyclerView rv, MotionEvent e);
            void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept);
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount) { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => OnItemRangeChanged(positionStart, itemCount);
            public virtual void OnItemRangeInserted(int positionStart, int itemCount) { }
            public virtual void OnItemRangeRemoved(int positionStart, int itemCount) { }
            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) { }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<AdapterDataObserver> _observers = new List<AdapterDataObserver>();

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => NoId;
            public bool HasStableIds { get; private set; }
            public virtual void SetHasStableIds(bool hasStableIds) => HasStableIds = hasStableIds;
            public bool HasObservers => _observers.Count > 0;
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnViewRecycled(Java.Lang.Object holder) { }
            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
            public virtual bool OnFailedToRecycleView(Java.Lang.Object holder) => false;

            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType) ?? throw new Java.Lang.NullPointerException("OnCreateViewHolder returned null");
                if (holder.ItemView.Parent != null)
                {
                    throw new Java.Lang.IllegalStateException("ViewHolder views must not be attached when created. Ensure that you are not passing 'true' to the attachToRoot parameter of LayoutInflater.inflate(..., boolean attachToRoot)");
                }
                holder.ItemViewType = viewType;
                return holder;
            }

            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.Position = position;
                holder.LayoutPosition = position;
                holder.OldPosition = NoPosition;
                holder.ItemId = HasStableIds ? GetItemId(position) : NoId;
                holder.Bound = true;
                OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
            }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer)
            {
                if (_observers.Contains(observer))
                {
                    throw new Java.Lang.IllegalStateException("Observer " + observer + " is already registered.");
                }
                _observers.Add(observer);
            }

            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Remove(observer);

            void Tell(Action<AdapterDataObserver> call) => _observers.ToList().ForEach(call);

            public void NotifyDataSetChanged() => Tell(o => o.OnChanged());
            public void NotifyItemChanged(int position) => Tell(o => o.OnItemRangeChanged(position, 1));
            public void NotifyItemChanged(int position, Java.Lang.Object payload) => Tell(o => o.OnItemRangeChanged(position, 1, payload));
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Tell(o => o.OnItemRangeChanged(positionStart, itemCount));
            public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => Tell(o => o.OnItemRangeChanged(positionStart, itemCount, payload));
            public void NotifyItemInserted(int position) => Tell(o => o.OnItemRangeInserted(position, 1));
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Tell(o => o.OnItemRangeInserted(positionStart, itemCount));
            public void NotifyItemRemoved(int position) => Tell(o => o.OnItemRangeRemoved(position, 1));
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Tell(o => o.OnItemRangeRemoved(positionStart, itemCount));
            public void NotifyItemMoved(int fromPosition, int toPosition) => Tell(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public View ItemView { get; set; }
            public int ItemViewType { get; internal set; }
            public long ItemId { get; internal set; } = NoId;
            public int OldPosition { get; internal set; } = NoPosition;
            public int LayoutPosition { get; internal set; } = NoPosition;
            internal bool Bound;

            /// <summary>The row this holder shows now; NoPosition once the data changed and it wasn't laid out again.</summary>
            public int AdapterPosition => Bound ? LayoutPosition : NoPosition;
            /// <summary>
            /// Both equal AdapterPosition, while in RecyclerView they differ when adapters are
            /// nested, as in ConcatAdapter.
            /// </summary>
            public int BindingAdapterPosition => AdapterPosition;
            public int AbsoluteAdapterPosition => AdapterPosition;

            [Obsolete("deprecated")]
            public int Position { get => LayoutPosition; internal set => LayoutPosition = value; }

            public bool IsRecyclable { get; private set; } = true;
            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;
            public override string ToString() => "ViewHolder{position=" + LayoutPosition + " type=" + ItemViewType + "}";
        }

        /// <summary>Hands out item views for positions, reusing holders of rows that left the screen.</summary>
        public class Recycler : Java.Lang.Object
        {
            readonly RecyclerView _view;
            readonly List<ViewHolder> _scrap = new List<ViewHolder>();
            readonly Dictionary<View, ViewHolder> _byView = new Dictionary<View, ViewHolder>();

            internal Recycler(RecyclerView view) { _view = view; }

            internal IEnumerable<ViewHolder> Attached => Enumerable.Range(0, _view.ChildCount).Select(i => HolderOf(_view.GetChildAt(i))).Where(h => h != null);
            internal ViewHolder HolderOf(View child) => child != null && _byView.TryGetValue(child, out var h) ? h : null;

            public View GetViewForPosition(int position)
            {
                var adapter = _view._adapter;
                int type = adapter.GetItemViewType(position);
                // Looks first for a scrap holder still bound to this row, which is reused without
                // binding. Next it takes any recyclable holder of the same type, rebound after
                // OnViewRecycled if it still showed another row. Otherwise a new holder is created
                // and bound. A holder marked not recyclable is only reused for its own row.
                var holder = _scrap.FirstOrDefault(h => h.ItemViewType == type && h.LayoutPosition == position && h.Bound)
                    ?? _scrap.FirstOrDefault(h => h.ItemViewType == type && h.IsRecyclable);
                if (holder != null)
                {
                    _scrap.Remove(holder);
                    if (!(holder.Bound && holder.LayoutPosition == position))
                    {
                        if (holder.Bound)
                        {
                            adapter.OnViewRecycled(holder);
                        }
                        adapter.BindViewHolder(holder, position);
                    }
                }
                else
                {
                    holder = adapter.CreateViewHolder(_view, type);
                    _byView[holder.ItemView] = holder;
                    adapter.BindViewHolder(holder, position);
                }
                return holder.ItemView;
            }

            public void RecycleView(View view)
            {
                var holder = HolderOf(view);
                if (holder != null && !_scrap.Contains(holder))
                {
                    (view.Parent as ViewGroup)?.RemoveView(view);
                    _scrap.Add(holder);
                }
            }

            public void Clear()
            {
                _scrap.Clear();
                _byView.Clear();
                _view.ClearRows();
            }

            internal void ScrapAll()
            {
                foreach (var h in Attached.ToList())
                {
                    _scrap.Add(h);
                }
                _view.ClearRows();
            }

            internal void InvalidateAll()
            {
                foreach (var h in Attached.Concat(_scrap))
                {
                    h.Bound = false;
                }
            }

            /// <summary>Holders that were not laid out again go back to the pool as recycled.</summary>
            internal void DropScrap()
            {
                // Unused holders stay in the pool with no cap, where RecyclerView keeps five per
                // view type by default.
                foreach (var h in _scrap.Where(h => h.Bound).ToList())
                {
                    h.Bound = false;
                    _view._adapter?.OnViewRecycled(h);
                }
            }
        }

        public class RecycledViewPool : Java.Lang.Object
        {
            public void SetMaxRecycledViews(int viewType, int max) { }
            public void Clear() { }
        }

        public class State : Java.Lang.Object
        {
            internal State(int itemCount) { ItemCount = itemCount; }
            public int ItemCount { get; }
            public bool IsPreLayout => false;
            public bool DidStructureChange() => true;
            public bool WillRunPredictiveAnimations() => false;
        }

        /// <summary>
        /// Places the rows. The built-in managers lay out the screenful of rows from the recycler
        /// view's first visible position; a custom one does what its OnLayoutChildren does.
        /// </summary>
        public abstract class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager() { }
            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            internal RecyclerView RecyclerView { get; set; }
            int _measuredWidth;
            int _measuredHeight;

            public abstract LayoutParams GenerateDefaultLayoutParams();
            public virtual LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams lp) => new LayoutParams(lp);
            public virtual bool CanScrollVertically() => false;
            public virtual bool CanScrollHorizontally() => false;
            public virtual bool IsAutoMeasureEnabled => true;
            public virtual bool SupportsPredictiveItemAnimations() => false;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
            public int ChildCount => RecyclerView?.ChildCount ?? 0;
            /// <summary>
            /// Before layout the sizes fall back to 1080 by 2280, where RecyclerView reports 0.
            /// </summary>
            public int Width => RecyclerView?.Width > 0 ? RecyclerView.Width : 1080;
            public int Height => RecyclerView?.Height > 0 ? RecyclerView.Height : 2280;
            public int PaddingLeft => RecyclerView?.PaddingLeft ?? 0;
            public int PaddingRight => RecyclerView?.PaddingRight ?? 0;
            public int PaddingTop => RecyclerView?.PaddingTop ?? 0;
            public int PaddingBottom => RecyclerView?.PaddingBottom ?? 0;
            public View GetChildAt(int index) => RecyclerView?.GetChildAt(index);
            public int GetPosition(View view) => RecyclerView?.Pool.HolderOf(view)?.LayoutPosition ?? NoPosition;
            public View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForLayoutPosition(position)?.ItemView;
            public int GetItemViewType(View view) => RecyclerView?.Pool.HolderOf(view)?.ItemViewType ?? 0;

            /// <summary>
            /// Lays out the screenful itself, where RecyclerView's base LayoutManager only logs
            /// that the method must be overridden and lays out nothing.
            /// </summary>
            public virtual void OnLayoutChildren(Recycler recycler, State state)
            {
                DetachAndScrapAttachedViews(recycler);
                int first = RecyclerView.FirstPosition;
                int end = System.Math.Min(state.ItemCount, first + RowsOnScreen);
                for (int i = first; i < end; i++)
                {
                    AddView(recycler.GetViewForPosition(i));
                }
            }

            internal virtual int RowsOnScreen => ScreenRows;

            public void AddView(View child) => AddView(child, -1);

            public void AddView(View child, int index)
            {
                if (child.LayoutParameters == null)
                {
                    child.LayoutParameters = GenerateDefaultLayoutParams();
                }
                RecyclerView.AddRow(child, index);
            }

            public void RemoveView(View child) => RecyclerView.RemoveView(child);
            public void RemoveAllViews() => RecyclerView.ClearRows();
            public void DetachAndScrapAttachedViews(Recycler recycler) => recycler.ScrapAll();
            public void DetachAndScrapView(View child, Recycler recycler) => recycler.RecycleView(child);
            public void RemoveAndRecycleAllViews(Recycler recycler) => recycler.ScrapAll();
            public void RemoveAndRecycleView(View child, Recycler recycler) => recycler.RecycleView(child);
            /// <summary>
            /// Width is at most the free width and height is unbounded; margins and decoration
            /// offsets are not counted.
            /// </summary>
            public void MeasureChild(View child, int widthUsed, int heightUsed) => child.Measure(View.MeasureSpec.MakeMeasureSpec(Width - widthUsed, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            public void MeasureChildWithMargins(View child, int widthUsed, int heightUsed) => MeasureChild(child, widthUsed, heightUsed);
            public int GetDecoratedMeasuredWidth(View child) => child.MeasuredWidth;
            public int GetDecoratedMeasuredHeight(View child) => child.MeasuredHeight;
            public int GetDecoratedLeft(View child) => child.Left;
            public int GetDecoratedTop(View child) => child.Top;
            public int GetDecoratedRight(View child) => child.Right;
            public int GetDecoratedBottom(View child) => child.Bottom;
            public void LayoutDecorated(View child, int left, int top, int right, int bottom) => child.Layout(left, top, right, bottom);
            public void LayoutDecoratedWithMargins(View child, int left, int top, int right, int bottom) => child.Layout(left, top, right, bottom);
            public void SetMeasuredDimension(int widthSize, int heightSize) { _measuredWidth = widthSize; _measuredHeight = heightSize; }
            public void RequestLayout() => RecyclerView?.RequestRows();
            public void OffsetChildrenVertical(int dy) { }
            public void OffsetChildrenHorizontal(int dx) { }
            public virtual int ScrollVerticallyBy(int dy, Recycler recycler, State state) => 0;
            public virtual int ScrollHorizontallyBy(int dx, Recycler recycler, State state) => 0;
            public virtual void ScrollToPosition(int position) => RecyclerView?.ScrollToPosition(position);
            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => recyclerView.SmoothScrollToPosition(position);
            public virtual void OnAttachedToWindow(RecyclerView view) { }
            public virtual void OnDetachedFromWindow(RecyclerView view, Recycler recycler) { }
        }

        public class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.MarginLayoutParams source) : base(source) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener() { }
            protected OnScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public abstract class ItemAnimator : Java.Lang.Object
        {
            public long AddDuration { get; set; } = 120;
            public long RemoveDuration { get; set; } = 120;
            public long ChangeDuration { get; set; } = 250;
            public long MoveDuration { get; set; } = 250;
        }
    }

    public class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
        public bool SupportsChangeAnimations { get; set; } = true;
    }

    public class DefaultItemAnimator : SimpleItemAnimator
    {
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int InvalidOffset = int.MinValue;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }

        public int Orientation { get; set; }
        /// <summary>
        /// Kept but not used: rows are always laid out top-down from FirstPosition.
        /// </summary>
        public bool ReverseLayout { get; set; }
        public bool StackFromEnd { get; set; }
        public bool SmoothScrollbarEnabled { get; set; } = true;
        public int InitialPrefetchItemCount { get; set; } = 2;

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() => Orientation == Vertical
            ? new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            : new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);

        public override bool CanScrollVertically() => Orientation == Vertical;
        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public int FindFirstVisibleItemPosition() => ChildCount == 0 ? RecyclerView.NoPosition : GetPosition(GetChildAt(0));
        /// <summary>
        /// Rows have no real extent here, so every laid-out row counts as completely visible.
        /// </summary>
        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();
        public int FindLastVisibleItemPosition() => ChildCount == 0 ? RecyclerView.NoPosition : GetPosition(GetChildAt(ChildCount - 1));
        public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();
        /// <summary>
        /// The offset is dropped, and the row is only brought on screen as ScrollToPosition does.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset) => ScrollToPosition(position);
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        SpanSizeLookup _lookup = new DefaultSpanSizeLookup();

        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }

        public int SpanCount { get; set; }
        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => _lookup = spanSizeLookup ?? new DefaultSpanSizeLookup();
        public SpanSizeLookup GetSpanSizeLookup() => _lookup;

        /// <summary>A screenful is ten lines of cells; each cell takes the spans its lookup gives.</summary>
        internal override int RowsOnScreen
        {
            get
            {
                int count = ItemCount;
                int first = RecyclerView?.FirstPosition ?? 0;
                int lines = 0, used = 0, n = 0;
                // With SpanCount 3 and every size 1, a line fills at every third item, and the
                // tenth line break stops the loop at item 30, so 30 cells lay out. A size-3 header
                // at position 0 takes a line alone, giving 28 cells: the header and 27 after it.
                for (int i = first; i < count && lines < RecyclerView.ScreenRows; i++, n++)
                {
                    // Sizes are clamped to 1..SpanCount, while GridLayoutManager throws when an
                    // item asks for more spans than it has.
                    int size = System.Math.Max(1, System.Math.Min(SpanCount, _lookup.GetSpanSize(i)));
                    if (used + size > SpanCount)
                    {
                        lines++;
                        used = 0;
                        if (lines >= RecyclerView.ScreenRows)
                        {
                            break;
                        }
                    }
                    used += size;
                }
                return System.Math.Max(1, n);
            }
        }

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            protected SpanSizeLookup() { }
            protected SpanSizeLookup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int GetSpanSize(int position);
            public virtual int GetSpanIndex(int position, int spanCount) => 0;
            public bool SpanIndexCacheEnabled { get; set; }
        }

        public sealed class DefaultSpanSizeLookup : SpanSizeLookup
        {
            public override int GetSpanSize(int position) => 1;
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public StaggeredGridLayoutManager(int spanCount, int orientation) { SpanCount = spanCount; Orientation = orientation; }

        public int SpanCount { get; set; }
        public int Orientation { get; set; }
        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() => new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override bool CanScrollVertically() => Orientation == Vertical;
        /// <summary>
        /// Ten lines of SpanCount cells each, for example 20 cells for two spans, with no
        /// staggering by height.
        /// </summary>
        internal override int RowsOnScreen => RecyclerView.ScreenRows * System.Math.Max(1, SpanCount);
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public DividerItemDecoration(Context context, int orientation) { }
        /// <summary>
        /// Draws nothing and keeps no drawable.
        /// </summary>
        public void SetDrawable(Android.Graphics.Drawables.Drawable drawable) { }
    }

    /// <summary>
    /// Attaching does nothing, so lists never snap; LinearSnapHelper derives from this class here,
    /// while in AndroidX both derive from SnapHelper.
    /// </summary>
    public class PagerSnapHelper : Java.Lang.Object
    {
        public void AttachToRecyclerView(RecyclerView recyclerView) { }
    }

    public class LinearSnapHelper : PagerSnapHelper
    {
    }

    /// <summary>Drag and swipe on rows: the device makes no drags, so the callback is only kept.</summary>
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Up = 1;
        public const int Down = 2;
        public const int Left = 4;
        public const int Right = 8;
        public const int Start = 16;
        public const int End = 32;

        public ItemTouchHelper(Callback callback) { TouchCallback = callback; }

        public Callback TouchCallback { get; }
        public RecyclerView RecyclerView { get; private set; }
        public void AttachToRecyclerView(RecyclerView recyclerView) => RecyclerView = recyclerView;
        public void StartDrag(RecyclerView.ViewHolder viewHolder) { }
        public void StartSwipe(RecyclerView.ViewHolder viewHolder) { }

        public abstract class Callback : Java.Lang.Object
        {
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
            public virtual bool IsLongPressDragEnabled => true;
            public virtual bool IsItemViewSwipeEnabled => true;
            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState) { }
            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
            /// <summary>
            /// Packs drag flags at bit 16 and swipe flags at bit 0. ItemTouchHelper also puts swipe
            /// flags at bit 8 and both sets in the low byte, so drag Up|Down (3) with swipe
            /// Left|Right (12) gives 196620 here and 199695 there.
            /// </summary>
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => dragFlags << 16 | swipeFlags;
        }

        public abstract class SimpleCallback : Callback
        {
            readonly int _drag;
            readonly int _swipe;
            protected SimpleCallback(int dragDirs, int swipeDirs) { _drag = dragDirs; _swipe = swipeDirs; }
            public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => MakeMovementFlags(_drag, _swipe);
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>Pull-to-refresh around a list: the device's "refresh" command pulls it (when enabled and not refreshing already).</summary>
    public class SwipeRefreshLayout : ViewGroup, IRefreshable
    {
        IOnRefreshListener _listener;

        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }
        public int[] ColorScheme { get; private set; }

        public void SetOnRefreshListener(IOnRefreshListener listener) => _listener = listener;
        public void SetColorSchemeResources(params int[] colorResIds) => ColorScheme = colorResIds.Select(id => (int)Context.Resources.GetColor(id)).ToArray();
        public void SetColorSchemeColors(params int[] colors) => ColorScheme = colors;
        [Obsolete("deprecated")]
        public void SetColorScheme(params int[] colorResIds) => SetColorSchemeResources(colorResIds);
        public void SetProgressBackgroundColorSchemeResource(int colorRes) { }
        public void SetProgressBackgroundColorSchemeColor(int color) { }
        public void SetProgressViewOffset(bool scale, int start, int end) { }
        public void SetProgressViewEndTarget(bool scale, int end) { }
        public void SetDistanceToTriggerSync(int distance) { }
        public void SetSize(int size) { }
        public bool IsRefreshing => Refreshing;

        public void PullToRefresh()
        {
            if (!Enabled || Refreshing)
            {
                return;
            }
            Refreshing = true;
            _listener?.OnRefresh();
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        public interface IOnRefreshListener : IJavaObject
        {
            void OnRefresh();
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>
    /// A screen with side drawers (the children laid out at start or end). It keeps which drawers
    /// are open and tells its listeners; the drawers' views stay in the tree either way.
    /// </summary>
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;
        readonly HashSet<View> _open = new HashSet<View>();
        readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
        public event EventHandler<DrawerSlideEventArgs> DrawerSlide;
        public event EventHandler<DrawerStateChangedEventArgs> DrawerStateChanged;

        public int DrawerLockMode { get; private set; }
        /// <summary>
        /// Only recorded: OpenDrawer and CloseDrawer ignore it, and locking open or closed moves no
        /// drawer, while DrawerLayout opens or closes the drawer when locked that way.
        /// </summary>
        public void SetDrawerLockMode(int lockMode) => DrawerLockMode = lockMode;
        public void SetDrawerLockMode(int lockMode, int edgeGravity) => DrawerLockMode = lockMode;
        public void SetScrimColor(Color color) { }
        public void SetDrawerShadow(int resId, int gravity) { }
        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);
        public void RemoveDrawerListener(IDrawerListener listener) => _listeners.Remove(listener);
        [Obsolete("deprecated")]
        public void SetDrawerListener(IDrawerListener listener) { _listeners.Clear(); if (listener != null) _listeners.Add(listener); }

        /// <summary>The drawer child at that side: the last child when none says, as layouts put the drawer last.</summary>
        View DrawerAt(int gravity)
        {
            bool end = (gravity & (int)GravityFlags.End) == (int)GravityFlags.End || (gravity & (int)GravityFlags.Right) == (int)GravityFlags.Right && (gravity & (int)GravityFlags.Left) != (int)GravityFlags.Left;
            var drawers = Enumerable.Range(1, System.Math.Max(0, ChildCount - 1)).Select(GetChildAt).ToList();
            // When no child's gravity matches the side, the last child is used, where DrawerLayout
            // throws. The first child is never a drawer, and with fewer than two children this
            // throws.
            return drawers.FirstOrDefault(d => (d.LayoutParameters as LayoutParams)?.Gravity is int g && (((g & (int)GravityFlags.End) == (int)GravityFlags.End || (g & 7) == (int)GravityFlags.Right) == end))
                ?? drawers.LastOrDefault() ?? throw new Java.Lang.IllegalArgumentException("No drawer view found with gravity " + (end ? "RIGHT" : "LEFT"));
        }

        public void OpenDrawer(int gravity) => OpenDrawer(DrawerAt(gravity));
        public void OpenDrawer(int gravity, bool animate) => OpenDrawer(DrawerAt(gravity));
        public void OpenDrawer(View drawerView, bool animate) => OpenDrawer(drawerView);

        public void OpenDrawer(View drawerView)
        {
            if (_open.Add(drawerView))
            {
                // Only opening and closing are reported; the slide and state-changed listener
                // calls and events never fire.
                _listeners.ToList().ForEach(l => l.OnDrawerOpened(drawerView));
                DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawerView));
            }
        }

        public void CloseDrawer(int gravity) => CloseDrawer(DrawerAt(gravity));
        public void CloseDrawer(int gravity, bool animate) => CloseDrawer(DrawerAt(gravity));
        public void CloseDrawer(View drawerView, bool animate) => CloseDrawer(drawerView);

        public void CloseDrawer(View drawerView)
        {
            if (_open.Remove(drawerView))
            {
                _listeners.ToList().ForEach(l => l.OnDrawerClosed(drawerView));
                DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawerView));
            }
        }

        public void CloseDrawers() => _open.ToList().ForEach(CloseDrawer);
        public bool IsDrawerOpen(int drawerGravity) => ChildCount > 1 && _open.Contains(DrawerAt(drawerGravity));
        public bool IsDrawerOpen(View drawer) => _open.Contains(drawer);
        public bool IsDrawerVisible(int drawerGravity) => IsDrawerOpen(drawerGravity);
        public bool IsDrawerVisible(View drawer) => IsDrawerOpen(drawer);

        public void OpenDrawer(GravityFlags gravity) => OpenDrawer((int)gravity);
        public void CloseDrawer(GravityFlags gravity) => CloseDrawer((int)gravity);
        public bool IsDrawerOpen(GravityFlags drawerGravity) => IsDrawerOpen((int)drawerGravity);

        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public class SimpleDrawerListener : Java.Lang.Object, IDrawerListener
        {
            public virtual void OnDrawerClosed(View drawerView) { }
            public virtual void OnDrawerOpened(View drawerView) { }
            public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }
            public virtual void OnDrawerStateChanged(int newState) { }
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, int gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public int Gravity { get; set; }
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }

        public class DrawerSlideEventArgs : EventArgs
        {
            public DrawerSlideEventArgs(View drawerView, float slideOffset) { DrawerView = drawerView; SlideOffset = slideOffset; }
            public View DrawerView { get; }
            public float SlideOffset { get; }
        }

        public class DrawerStateChangedEventArgs : EventArgs
        {
            public DrawerStateChangedEventArgs(int newState) { NewState = newState; }
            public int NewState { get; }
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            /// <summary>
            /// The behavior is only stored; the layout never runs it.
            /// </summary>
            public Behavior Behavior { get; set; }
            public int Gravity { get; set; }
        }

        public abstract class Behavior : Java.Lang.Object
        {
        }
    }
}

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool FillViewport { get; set; }
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        /// <summary>
        /// Always true and scrolls nothing, while NestedScrollView returns whether it moved.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public float Radius { get; set; }
        public float CardElevation { get; set; }
        public void SetCardBackgroundColor(Color color) => SetBackgroundColor(color);
        public bool UseCompatPadding { get; set; }
        public bool PreventCornerOverlap { get; set; }
    }
}
