/*
 * One editable filter row, built from an inflated layout, whose state lives in private fields
 * instead of being read back from the widgets. SetData loads a row under the _binding guard, and
 * ShowProperty rebuilds the operator and value adapters for the current property. Every spinner
 * and text handler goes through Changed, which ignores events while binding and otherwise applies
 * the change and calls Report. Report raises UpdateFilterView with SelectedFilterPosition, so the
 * owner must set that position on each row before events can fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// One row of a recipient filter: a property, an operator and a value (typed text, a value
    /// picked from the property's list, or a date or date range). Every change is reported
    /// through UpdateFilterView with the row's position; rlcancel deletes the row. A dashboard
    /// row keeps the one property it was given.
    /// </summary>
    public class DynamicFilterView : LinearLayout
    {
        public LinearLayout llDelete;
        public LinearLayout rlbottomView;
        /// <summary>
        /// Passed as the first argument of every UpdateFilterView call, and never assigned inside
        /// this class.
        /// </summary>
        public int SelectedFilterPosition;
        /// <summary>
        /// The arguments, in order, are: position, property label, type, operator, value, start
        /// date, value id, whether the property was just changed, and end date.
        /// </summary>
        public event Action<int, string, string, string, string, string, string, bool, string> UpdateFilterView;

        readonly Activity _activity;
        readonly bool _isFromDashboard;
        Spinner spnProperty, spnOperator, spnValue;
        EditText edtValue, edtStartDate, edtEndDate;
        TextView txtSelectedItemmessage;
        List<FilterProperty> _properties = new List<FilterProperty>();
        List<string> _operators = new List<string>();
        FilterProperty _current;
        /// <summary>
        /// True while the code itself is filling widgets. Setting adapters, selections and text
        /// raises ItemSelected and TextChanged, and this flag stops those events from counting as
        /// user edits.
        /// </summary>
        bool _binding;
        /// <summary>
        /// The row's current selection. Each field is assigned from inputs through ?? string.Empty,
        /// so the comparisons and Report can skip null checks.
        /// </summary>
        string _property = string.Empty, _type = string.Empty, _operator = string.Empty, _value = string.Empty, _valueId = string.Empty;

        public DynamicFilterView(Activity context, bool isFromDashboard) : base(context)
        {
            _activity = context;
            _isFromDashboard = isFromDashboard;
            Orientation = Orientation.Vertical;
            // Inflating with attachToRoot true makes this LinearLayout the parent, so the
            // FindViewById calls below search the inflated children.
            LayoutInflater.From(context).Inflate(Resource.Layout.DynamicFilterView, this, true);
            llDelete = FindViewById<LinearLayout>(Resource.Id.rlcancel);
            rlbottomView = FindViewById<LinearLayout>(Resource.Id.rlbottomView);
            spnProperty = FindViewById<Spinner>(Resource.Id.spnFilterProperty);
            spnOperator = FindViewById<Spinner>(Resource.Id.spnFilterOperator);
            spnValue = FindViewById<Spinner>(Resource.Id.spnFilterValue);
            edtValue = FindViewById<EditText>(Resource.Id.edtFilterValue);
            edtStartDate = FindViewById<EditText>(Resource.Id.edtFilterStartDate);
            edtEndDate = FindViewById<EditText>(Resource.Id.edtFilterEndDate);
            txtSelectedItemmessage = FindViewById<TextView>(Resource.Id.txtSelectedItemmessage);
            FindViewById<ImageView>(Resource.Id.imgAlert).Visibility = ViewStates.Gone;
            FindViewById<ImageView>(Resource.Id.imgContactAlert).Visibility = ViewStates.Gone;
            if (isFromDashboard)
            {
                llDelete.Visibility = ViewStates.Gone;
                rlbottomView.Visibility = ViewStates.Gone;
            }
            spnProperty.ItemSelected += SpnProperty_ItemSelected;
            spnOperator.ItemSelected += SpnOperator_ItemSelected;
            spnValue.ItemSelected += SpnValue_ItemSelected;
            // A typed value clears _valueId, so text entered by hand is reported without a list
            // item's id.
            edtValue.TextChanged += (s, e) => Changed(() => { _value = edtValue.Text; _valueId = string.Empty; });
            edtStartDate.TextChanged += (s, e) => Changed(null);
            edtEndDate.TextChanged += (s, e) => Changed(null);
        }

        /// <summary>
        /// Shows a row: the chosen property, operator, value (its id for a listed value) and dates,
        /// out of the properties the group offers, or the one property of a dashboard row.
        /// </summary>
        public void SetData(string property, string type, string op, string value, string date, string endDate, string displayName, string valueId, List<FilterProperty> filterItemData, FilterProperty filterProperty)
        {
            _binding = true;
            try
            {
                // A dashboard row gets a one-item list holding its fixed property. Otherwise it
                // uses the group's properties, or an empty list when those are null.
                _properties = filterProperty != null ? new List<FilterProperty> { filterProperty } : (filterItemData ?? new List<FilterProperty>());
                var labels = _properties.Select(x => x.label).ToList();
                if (filterProperty == null)
                {
                    // The prompt is added at position 0 only when the spinner is selectable. In
                    // that case position p stands for _properties[p - 1]; for example, position 2
                    // is the second property.
                    labels.Insert(0, _activity.Resources.GetString(Resource.String.FilterPropertyAlertMessage));
                }
                spnProperty.Adapter = new ArrayAdapter<string>(_activity, Resource.Layout.filter_spinner_item, labels);
                spnProperty.Enabled = filterProperty == null;
                // The property is matched by label, so duplicate labels resolve to the first
                // match. A label missing from the list leaves _current null, and the row then
                // shows only the prompts.
                _current = _properties.FirstOrDefault(x => x.label == (filterProperty != null ? filterProperty.label : property));
                _property = _current?.label ?? string.Empty;
                // The matched property's own type wins. The passed type is used only when no
                // property matched.
                _type = _current?.type ?? type ?? string.Empty;
                _operator = op ?? string.Empty;
                _value = value ?? string.Empty;
                _valueId = valueId ?? string.Empty;
                edtStartDate.Text = DateOrEmpty(date);
                edtEndDate.Text = DateOrEmpty(endDate);
                if (_current != null)
                {
                    spnProperty.SetSelection(labels.IndexOf(_current.label));
                }
                ShowProperty();
            }
            catch (Exception ex)
            {
                Comman.MintException("DynamicFilterView", "SetData", ex);
            }
            // The flag is cleared after the try, so a failed bind does not leave the row ignoring
            // user input.
            _binding = false;
        }

        /// <summary>
        /// Treats the placeholder that Report sends for an empty date as no date. This lets a saved
        /// row be shown again without the placeholder appearing as typed text.
        /// </summary>
        string DateOrEmpty(string date)
        {
            return string.IsNullOrEmpty(date) || date == _activity.Resources.GetString(Resource.String.Filter_selectdate) ? string.Empty : date;
        }

        /// <summary>
        /// Offers the operators and the value field of the row's property.
        /// </summary>
        void ShowProperty()
        {
            // Saves and restores the caller's flag. Calls from SetData stay guarded, and after a
            // property change the guard goes back off.
            var binding = _binding;
            _binding = true;
            _operators = new List<string> { _activity.Resources.GetString(Resource.String.Filter_selectOperator) };
            _operators.AddRange(_current?.operators ?? new List<string>());
            spnOperator.Adapter = new ArrayAdapter<string>(_activity, Resource.Layout.filter_spinner_item, _operators);
            // An operator that is not in the list gives IndexOf -1, which Math.Max turns into 0,
            // the prompt.
            spnOperator.SetSelection(Math.Max(0, _operators.IndexOf(_operator)));
            edtValue.Visibility = _current != null && _type == "text" ? ViewStates.Visible : ViewStates.Gone;
            edtValue.Text = _type == "text" ? _value : string.Empty;
            var values = new List<string> { _activity.Resources.GetString(Resource.String.FilterValueAlertMessage) };
            values.AddRange((_current?.values ?? new List<FilterValue>()).Select(x => x.displayName));
            spnValue.Adapter = new ArrayAdapter<string>(_activity, Resource.Layout.filter_spinner_item, values);
            spnValue.Visibility = _type == "list" ? ViewStates.Visible : ViewStates.Gone;
            // The value is selected by id. FindIndex gives -1 when nothing matches, so +1 lands on
            // the prompt at 0; a match at index 2 selects position 3.
            var valueIndex = (_current?.values ?? new List<FilterValue>()).FindIndex(x => x.id == _valueId);
            spnValue.SetSelection(valueIndex + 1);
            txtSelectedItemmessage.Text = _type == "list" ? _value : string.Empty;
            txtSelectedItemmessage.Visibility = _type == "list" && !string.IsNullOrEmpty(_value) ? ViewStates.Visible : ViewStates.Gone;
            edtStartDate.Visibility = _type == "date" ? ViewStates.Visible : ViewStates.Gone;
            edtEndDate.Visibility = _type == "date" && _operator == "Between" ? ViewStates.Visible : ViewStates.Gone;
            _binding = binding;
        }

        void SpnProperty_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_binding)
            {
                return;
            }
            try
            {
                // On an enabled spinner, position 0 is the prompt and means no property. A
                // disabled spinner keeps _current, so the equality check below returns straight
                // away.
                var picked = spnProperty.Enabled ? (e.Position > 0 ? _properties[e.Position - 1] : null) : _current;
                // Reselecting the same property does nothing, so the operator and value already
                // chosen are kept.
                if (picked == _current)
                {
                    return;
                }
                _current = picked;
                _property = picked?.label ?? string.Empty;
                _type = picked?.type ?? string.Empty;
                // A new property drops the old operator, value, id and dates. Clearing the date
                // boxes happens outside the guard, so the owner may receive Report(false) calls
                // from them before the final Report(true).
                _operator = _value = _valueId = string.Empty;
                edtStartDate.Text = edtEndDate.Text = string.Empty;
                ShowProperty();
                // isReset is true only on this path, telling the owner that the property changed
                // and the earlier values were dropped.
                Report(true);
            }
            catch (Exception ex)
            {
                Comman.MintException("DynamicFilterView", "SpnProperty_ItemSelected", ex);
            }
        }

        void SpnOperator_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Changed(() =>
            {
                // The prompt is part of _operators, so positions index the list directly and
                // position 0 stores no operator.
                _operator = e.Position > 0 ? _operators[e.Position] : string.Empty;
                edtEndDate.Visibility = _type == "date" && _operator == "Between" ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        void SpnValue_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Changed(() =>
            {
                // The prompt takes position 0, so position p stands for values[p - 1]; for
                // example, position 1 is the first listed value.
                var value = e.Position > 0 && _current?.values != null ? _current.values[e.Position - 1] : null;
                _value = value?.displayName ?? string.Empty;
                _valueId = value?.id ?? string.Empty;
                txtSelectedItemmessage.Text = _value;
                txtSelectedItemmessage.Visibility = string.IsNullOrEmpty(_value) ? ViewStates.Gone : ViewStates.Visible;
            });
        }

        /// <summary>
        /// The common path for every user edit: ignored while binding, otherwise the change is
        /// applied and a non-reset report is sent.
        /// </summary>
        void Changed(Action change)
        {
            if (_binding)
            {
                return;
            }
            try
            {
                change?.Invoke();
                Report(false);
            }
            catch (Exception ex)
            {
                Comman.MintException("DynamicFilterView", "Changed", ex);
            }
        }

        /// <summary>
        /// An empty date is reported as the "select date" text, as the screen's checks expect.
        /// </summary>
        void Report(bool isReset)
        {
            // Dates are sent as the text in the boxes rather than from stored fields, with the
            // placeholder standing in for an empty box.
            var placeholder = _activity.Resources.GetString(Resource.String.Filter_selectdate);
            UpdateFilterView?.Invoke(SelectedFilterPosition, _property, _type, _operator, _value,
                string.IsNullOrEmpty(edtStartDate.Text) ? placeholder : edtStartDate.Text, _valueId, isReset,
                string.IsNullOrEmpty(edtEndDate.Text) ? placeholder : edtEndDate.Text);
        }
    }
}
