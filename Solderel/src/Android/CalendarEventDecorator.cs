/*
 * Draws a small dot under calendar days that match any date in a supplied list. The calendar asks
 * ShouldDecorate about each day, and Decorate adds a dot span of radius 3 in the stored color to
 * the days that match. Exceptions are passed to Core.Comman.MintException and not rethrown.
 */
using Android.Graphics.Drawables;
using Java.Nio;
using ProlificInteractive.MaterialCalendarViewLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solderel.Android
{
    public class CalendarEventDecorator : Java.Lang.Object, IDayViewDecorator
    {
        private List<DateTime> dates;
        private int color;
        public CalendarEventDecorator(List<DateTime> dates, int color)
        {
            try
            {
                this.dates = dates;

                this.color = color;
            }
            catch (Exception ex)
            {
                Core.Comman.MintException(Class.SimpleName, clsMethod: "CalendarEventDecorator", ex);
            }
        }

        public void Decorate(DayViewFacade view)
        {
            try
            {
                view.AddSpan(new ProlificInteractive.MaterialCalendarViewLib.Spans.DotSpan(3, color));
            }
            catch (Exception ex)
            {
                Core.Comman.MintException(Class.SimpleName, clsMethod: "Decorate", ex);
            }
        }

        public bool ShouldDecorate(CalendarDay day)
        {
            try
            {
                // The day's month is raised by one before comparing, so a CalendarDay month of 2
                // matches a DateTime in March (month 3); time of day is ignored.
                if(this.dates.Where(x=> x.Year == day.Year && x.Month == (day.Month+1) && x.Day== day.Day).Count() > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Core.Comman.MintException(Class.SimpleName, clsMethod: "ShouldDecorate", ex);
            }
            // Reached only when the check throws, for example when dates is null.
            return false;
        }
    }
}
