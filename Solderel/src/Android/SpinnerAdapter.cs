/*
 * Backs an Android spinner with a fixed array of SpinnerItem. GetView builds a row showing the
 * item's name, or reuses a recycled one. GetDropDownView starts from GetView and, when marking is
 * on, prefixes a check mark to the selected item. The array is held by reference, so IsSelected
 * values changed on it are read again the next time rows are drawn.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android.Adapters
{
    /// <summary>
    /// One choice of a spinner; IsSelected marks the choice shown as picked.
    /// </summary>
    public class SpinnerItem
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// Shows spinner choices by name. With showSelected, the open list marks the picked choice.
    /// </summary>
    public class SpinnerAdapter : BaseAdapter<SpinnerItem>
    {
        Activity _context;
        SpinnerItem[] _items;
        bool _showSelected;

        public SpinnerAdapter(Activity context, SpinnerItem[] items, bool showSelected)
        {
            _context = context;
            _items = items;
            _showSelected = showSelected;
        }

        public override SpinnerItem this[int position] => _items[position];

        public override int Count => _items.Length;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row keeps its old text until the line below overwrites it. A drop-down
            // row that had the check mark therefore gets the plain name back before
            // GetDropDownView decides again.
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.row_spinner_item, parent, false);
            try
            {
                view.FindViewById<TextView>(Resource.Id.txtSpinnerItem).Text = _items[position].Name;
            }
            catch (Exception ex)
            {
                Comman.MintException("SpinnerAdapter", "GetView", ex);
            }
            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var view = GetView(position, convertView, parent);
            // Only drop-down rows carry the mark; the closed spinner is drawn by GetView alone and
            // always shows the plain name.
            if (_showSelected && _items[position].IsSelected)
            {
                view.FindViewById<TextView>(Resource.Id.txtSpinnerItem).Text = "✓ " + _items[position].Name;
            }
            return view;
        }
    }
}
