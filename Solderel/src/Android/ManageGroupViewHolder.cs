/*
 * Bundles three text views and one image view; deriving from Java.Lang.Object lets Java-side
 * Android APIs hold it.
 */
using System;
using Android.Widget;

namespace Solderel.Android
{
	class ManageGroupViewHolder :Java.Lang.Object
	{
		public TextView txtName { get; set; }
		public TextView txtmembercount { get; set; }
		public ImageView imgIcon { get; set; }
		public TextView txtUnArchived { get; set; }

	}
}
