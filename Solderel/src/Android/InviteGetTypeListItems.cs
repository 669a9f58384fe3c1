/*
 * Holds one selectable role-type entry: its display name and whether that entry is currently
 * chosen.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Solderel.Core;

namespace Solderel.Android
{
	public class InviteGetTypeListItems
	{
		public string RoleTypeName { get; set; }
		public bool IsSelected { get; set; }
	}
}
