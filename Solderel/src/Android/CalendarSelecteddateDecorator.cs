using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using ProlificInteractive.MaterialCalendarViewLib;

namespace Solderel.Android
{
	public class CalendarSelecteddateDecorator : Java.Lang.Object, IDayViewDecorator {
		private DateTime dates;
		private int color;
		Drawable background;

		/// <summary>
		/// Initializes a new instance of the <see cref="Solderel.Android.CalendarSelecteddateDecorator"/> class.
		/// </summary>
		/// <param name="dates">Dates.</param>
		public CalendarSelecteddateDecorator(DateTime dates, int color, Activity context) {
			// Failures are logged through Comman.MintException rather than thrown.
			try
			{
				this.dates = dates;
				this.color = color;					
			}
			catch (Exception err)
			{
				Comman.MintException ("CalendarSelecteddateDecorator", "CalendarSelecteddateDecorator", err);
			}
		}

		/// <summary>
		/// Decorate the specified view.
		/// </summary>
		/// <param name="view">View.</param>
		public void Decorate(DayViewFacade view) {
			
			try
			{			
				// A new oval is built on every call, so each decorated day gets its own drawable
				// filled with the stored colour.
				GradientDrawable shape = new GradientDrawable ();
				shape.SetShape(ShapeType.Oval);
				shape.SetColor(color);
				view.SetBackgroundDrawable(shape);
			}
			catch (Exception err)
			{
				Comman.MintException("CalendarSelecteddateDecorator", "Decorate", err);
			}
		}

		/// <summary>
		/// Whether the specified day is the selected date.
		/// </summary>
		/// <returns><c>true</c>, if the day should be decorated, <c>false</c> otherwise.</returns>
		/// <param name="day">Day.</param>
		public bool ShouldDecorate(CalendarDay day) {
			try
			{
				// CalendarDay months are zero-based while DateTime months run 1 to 12, so one is
				// added before comparing; for example, March is 2 in day.Month and 3 in
				// dates.Month.
				if (dates.Year == day.Year && dates.Month == day.Month + 1 && dates.Day == day.Day)
				{
					return true;
				}
						
				return false;
			}
			catch (Exception err)
			{
				Comman.MintException("CalendarSelecteddateDecorator", "ShouldDecorate", err);
			}
			// Reached only after an exception was logged, so a failed check leaves the day
			// undecorated.
			return false;
		}
	}
}
