/*
 * A plain data holder with no behavior: settable properties for one filter entry's chosen
 * property, operator, value, ID, type, dates and display name, plus FilterProperty data.
 */
using System;
using System.Collections.Generic;
using Solderel.Core;
using Java.Util;

namespace Solderel.Android
{
    public class CreateFilterItem
    {
        public bool CanDelete { set; get; }

        public List<FilterProperty> filterItemData { set; get; }

        public string SelectedValueID { set; get; }

        public string SelectedProperty { set; get; }

        public string SelectedOperator { set; get; }

        public string SelectedValue { set; get; }

        public string selectedType { set; get; }

        /// <summary>
        /// Both dates are kept as strings, and nothing here parses or checks their format.
        /// </summary>
        public String Selecteddate { set; get; }
        public String SelectedEnddate { set; get; }

        public String DisplayName { set; get; }

        public FilterProperty filterProperty { set; get; }
    }
}
