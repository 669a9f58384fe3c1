// Stand-ins for third-party Android component bindings that the app names: the
// MaterialCalendarView (its decorators decide which days get a background or dot spans), the
// Cheesebaron horizontal list view (a list whose rows come from its adapter, like a ListView),
// Xamarin.Auth's account types, and the libraries the app's files only import (TimesSquare, the
// Nostra13 image loader, Refractored's circle image view, MPAndroidChart, NimbusKit's Clipper,
// WeeklyCalendarView and the colour picker), each with a real type of the library.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ProlificInteractive.MaterialCalendarViewLib
{
    /// <summary>A day: months count from 0, as Java's Calendar does.</summary>
    public sealed class CalendarDay : Java.Lang.Object
    {
        CalendarDay(int year, int month, int day) { Year = year; Month = month; Day = day; }

        public int Year { get; }
        public int Month { get; }
        public int Day { get; }
        public DateTime Date => new DateTime(Year, Month + 1, Day);

        public static CalendarDay Today() => From(DateTime.Today);
        public static CalendarDay From(int year, int month, int day) => new CalendarDay(year, month, day);
        public static CalendarDay From(DateTime date) => new CalendarDay(date.Year, date.Month - 1, date.Day);
        public static CalendarDay From(Java.Util.Date date) => From(DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime);
        public bool IsBefore(CalendarDay other) => Date < other.Date;
        public bool IsAfter(CalendarDay other) => Date > other.Date;
        public override bool Equals(object obj) => obj is CalendarDay d && d.Year == Year && d.Month == Month && d.Day == Day;
        public override int GetHashCode() => Year * 10000 + Month * 100 + Day;
        public override string ToString() => "CalendarDay{" + Year + "-" + Month + "-" + Day + "}";
    }

    public interface IDayViewDecorator : IJavaObject
    {
        bool ShouldDecorate(CalendarDay day);
        void Decorate(DayViewFacade view);
    }

    /// <summary>What a decorator sets on a day: its background, selection drawable, spans and whether it can be chosen.</summary>
    public sealed class DayViewFacade : Java.Lang.Object
    {
        internal DayViewFacade() { }

        public Drawable Background { get; private set; }
        public Drawable SelectionDrawable { get; private set; }
        public IList<Java.Lang.Object> Spans { get; } = new List<Java.Lang.Object>();
        public bool DaysDisabled { get; private set; }

        public void SetBackgroundDrawable(Drawable drawable) => Background = drawable;
        public void SetSelectionDrawable(Drawable drawable) => SelectionDrawable = drawable;
        public void AddSpan(Java.Lang.Object span) => Spans.Add(span);
        public void SetDaysDisabled(bool daysDisabled) => DaysDisabled = daysDisabled;
    }

    /// <summary>A month calendar: the shown month's days, with what the decorators gave each.</summary>
    public class MaterialCalendarView : ViewGroup
    {
        readonly List<IDayViewDecorator> _decorators = new List<IDayViewDecorator>();

        public MaterialCalendarView(Context context) : base(context) { }
        public MaterialCalendarView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<DateSelectedEventArgs> DateChanged;
        public event EventHandler<MonthChangedEventArgs> MonthChanged;

        public CalendarDay CurrentDate { get; private set; } = CalendarDay.Today();
        public CalendarDay SelectedDate { get; private set; }

        public void AddDecorator(IDayViewDecorator decorator) => _decorators.Add(decorator);
        public void AddDecorators(params IDayViewDecorator[] decorators) => _decorators.AddRange(decorators);
        public void RemoveDecorators() => _decorators.Clear();
        public void RemoveDecorator(IDayViewDecorator decorator) => _decorators.Remove(decorator);
        /// <summary>
        /// An empty body in this stub: decorations are not cached but worked out on each Decoration
        /// call, whereas the library's method reapplies the decorators and redraws the days.
        /// </summary>
        public void InvalidateDecorators() { }
        public void SetCurrentDate(CalendarDay day) { CurrentDate = day; MonthChanged?.Invoke(this, new MonthChangedEventArgs(this, day)); }

        /// <summary>
        /// Unlike the library, where setting the selected date from code does not notify the
        /// date-selected listener, this stub raises DateChanged on every call; Selected is false
        /// when day is null.
        /// </summary>
        public void SetSelectedDate(CalendarDay day)
        {
            SelectedDate = day;
            DateChanged?.Invoke(this, new DateSelectedEventArgs(this, day, day != null));
        }

        /// <summary>What the decorators give a day.</summary>
        public DayViewFacade Decoration(CalendarDay day)
        {
            var facade = new DayViewFacade();
            foreach (var d in _decorators.Where(d => d.ShouldDecorate(day)))
            {
                d.Decorate(facade);
            }
            return facade;
        }

        public class DateSelectedEventArgs : EventArgs
        {
            public DateSelectedEventArgs(MaterialCalendarView widget, CalendarDay date, bool selected) { Widget = widget; Date = date; Selected = selected; }
            public MaterialCalendarView Widget { get; }
            public CalendarDay Date { get; }
            public bool Selected { get; }
        }

        public class MonthChangedEventArgs : EventArgs
        {
            public MonthChangedEventArgs(MaterialCalendarView widget, CalendarDay date) { Widget = widget; Date = date; }
            public MaterialCalendarView Widget { get; }
            public CalendarDay Date { get; }
        }
    }
}

namespace ProlificInteractive.MaterialCalendarViewLib.Spans
{
    /// <summary>A dot under a day's number.</summary>
    public class DotSpan : Java.Lang.Object
    {
        public DotSpan() : this(3, 0) { }
        public DotSpan(int color) : this(3, color) { }
        public DotSpan(float radius) : this(radius, 0) { }
        public DotSpan(float radius, int color) { Radius = radius; Color = color; }
        public float Radius { get; }
        public int Color { get; }
    }
}

namespace Cheesebaron.HorizontalListView
{
    /// <summary>A horizontal list: rows from its adapter, tapped rows fire ItemClick, as a ListView's do.</summary>
    public class HorizontalListView : AdapterView<IListAdapter>
    {
        IListAdapter _adapter;

        public HorizontalListView(Context context) : base(context) { }
        public HorizontalListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected HorizontalListView(IntPtr javaReference, JniHandleOwnership transfer) : base(null) { }

        public override IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                Observe(value);
            }
        }

        public void ScrollTo(int x) => ScrollTo(x, 0);
        public int DividerWidth { get; set; }
        public Drawable Divider { get; set; }
    }
}

namespace Refractored.Controls
{
    /// <summary>A round image: an image view with a border.</summary>
    public class CircleImageView : ImageView
    {
        public CircleImageView(Context context) : base(context) { }
        public CircleImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CircleImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public int BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public bool BorderOverlay { get; set; }
        public Color FillColor { get; set; }
    }
}

namespace Square.Timessquare
{
    /// <summary>Square's TimesSquare date picker (one binding's namespace).</summary>
    public class CalendarPickerView : ListView
    {
        /// <summary>
        /// Choosing a date here only records it; the library's picker checks the date against its
        /// range, throws when the date is outside it, and scrolls to show the date.
        /// </summary>
        public CalendarPickerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Java.Util.Date SelectedDate { get; private set; }
        public void SelectDate(Java.Util.Date date) => SelectedDate = date;
    }
}

namespace Com.Nostra13.Universalimageloader.Core
{
    /// <summary>The image loader's display options (the other binding's namespace).</summary>
    public class DisplayImageOptions : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// Every builder method in this stub ignores its argument and returns the same builder,
            /// and Build gives empty options, whereas the library's builder records each setting in
            /// the options it builds.
            /// </summary>
            public Builder CacheInMemory(bool cacheInMemory) => this;
            public Builder CacheOnDisk(bool cacheOnDisk) => this;
            public Builder ShowImageOnLoading(int imageRes) => this;
            public Builder ShowImageOnFail(int imageRes) => this;
            public Builder ShowImageForEmptyUri(int imageRes) => this;
            public DisplayImageOptions Build() => new DisplayImageOptions();
        }
    }
}

namespace Com.Nostra13.Universalimageloader.Core.Listener
{
    public interface IImageLoadingListener : IJavaObject
    {
        void OnLoadingStarted(string imageUri, View view);
        void OnLoadingFailed(string imageUri, View view, Java.Lang.Object failReason);
        void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage);
        void OnLoadingCancelled(string imageUri, View view);
    }

    public class SimpleImageLoadingListener : Java.Lang.Object, IImageLoadingListener
    {
        public virtual void OnLoadingStarted(string imageUri, View view) { }
        public virtual void OnLoadingFailed(string imageUri, View view, Java.Lang.Object failReason) { }
        public virtual void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage) { }
        public virtual void OnLoadingCancelled(string imageUri, View view) { }
    }
}

namespace MPAndroidChart
{
    /// <summary>MPAndroidChart's data entry: a point (x, y).</summary>
    public class Entry : Java.Lang.Object
    {
        public Entry(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}

namespace MPAndroidChart.Charts
{
    /// <summary>A line chart view: it keeps its entries; nothing is drawn.</summary>
    public class LineChart : ViewGroup
    {
        public LineChart(Context context) : base(context) { }
        public LineChart(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public IList<MPAndroidChart.Entry> Entries { get; } = new List<MPAndroidChart.Entry>();
        public void Clear() => Entries.Clear();
    }
}

namespace NimbusKit.ClipperBinding.Android
{
    /// <summary>The Clipper binding's clip view: a frame that clips its child to a shape.</summary>
    public class ClipperView : FrameLayout
    {
        public ClipperView(Context context) : base(context) { }
        public ClipperView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public float CornerRadius { get; set; }
    }
}

namespace Git.WeeklyCalendarViewLibrary
{
    /// <summary>A one-week calendar strip: it reports the day tapped.</summary>
    public class WeeklyCalendarView : LinearLayout
    {
        public WeeklyCalendarView(Context context) : base(context) { }
        public WeeklyCalendarView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public event EventHandler<DateTime> DaySelected;
        public DateTime SelectedDay { get; private set; } = DateTime.Today;
        public void SelectDay(DateTime day) { SelectedDay = day.Date; DaySelected?.Invoke(this, SelectedDay); }
    }
}

namespace ColorPickerLibrary.colorPicker
{
    /// <summary>The colour picker library's dialog (its resources are velrador's): OK reports the chosen colour.</summary>
    public class AmbilWarnaDialog : Java.Lang.Object
    {
        readonly IOnAmbilWarnaListener _listener;

        public AmbilWarnaDialog(Context context, int color, IOnAmbilWarnaListener listener) { Color = color; _listener = listener; }

        public int Color { get; set; }
        /// <summary>
        /// An empty body in this stub: no dialog appears, whereas the library shows its colour
        /// picker. Ok and Cancel are what report a choice to the listener here.
        /// </summary>
        public void Show() { }
        public void Ok() => _listener?.OnOk(this, Color);
        public void Cancel() => _listener?.OnCancel(this);

        public interface IOnAmbilWarnaListener : IJavaObject
        {
            void OnCancel(AmbilWarnaDialog dialog);
            void OnOk(AmbilWarnaDialog dialog, int color);
        }
    }
}

namespace Xamarin.Auth
{
    /// <summary>A signed-in account: a user name and its properties (tokens).</summary>
    public class Account
    {
        public Account() { Properties = new Dictionary<string, string>(); }
        public Account(string username) : this() { Username = username; }
        public Account(string username, IDictionary<string, string> properties) { Username = username; Properties = new Dictionary<string, string>(properties); }
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; }
    }

    /// <summary>An OAuth 2 sign-in: the device has no browser to sign in with, so it completes not authenticated when shown.</summary>
    public class OAuth2Authenticator
    {
        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl) { ClientId = clientId; Scope = scope; AuthorizeUrl = authorizeUrl; RedirectUrl = redirectUrl; }
        /// <summary>
        /// The client secret and access-token URL are dropped in this stub, whereas the library
        /// keeps them to exchange a code for a token.
        /// </summary>
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl) : this(clientId, scope, authorizeUrl, redirectUrl) { }

        public string ClientId { get; }
        public string Scope { get; }
        public Uri AuthorizeUrl { get; }
        public Uri RedirectUrl { get; }
        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        internal void Cancel() => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) { Account = account; }
        public Account Account { get; }
        public bool IsAuthenticated => Account != null;
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message) { Message = message; }
        public string Message { get; }
    }
}

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        /// <summary>
        /// Unlike the library's presenter, which opens a sign-in page, this stub posts Cancel, so
        /// Completed fires with a null account and IsAuthenticated is false.
        /// </summary>
        public void Login(Xamarin.Auth.OAuth2Authenticator authenticator) => Device.Phone.Current.Loop.Post(authenticator.Cancel);
    }

    /// <summary>The Forms presenter for Google sign-in that the calendar screen imports statically.</summary>
    public class XamarinFormsGoogleSignInPresenter : OAuthLoginPresenter
    {
    }
}
