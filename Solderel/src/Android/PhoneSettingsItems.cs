/*
 * Data item for a settings list. It holds a Type string and flags for selection, header rows with
 * their text, and schedule entries.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Solderel.Android
{
    public class PhoneSettingsItems
    {
        public string Type { get; set; }

        public bool isSelected { get; set; }

        public bool IsHeader { get; set; }

        public string HeaderText { get; set; }

        public bool IsSchedule { get; set; }
    }
}
