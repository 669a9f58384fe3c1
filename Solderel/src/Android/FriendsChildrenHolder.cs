/*
 * Holds one RecyclerView row's view and looks up its child image view once, so binding code can
 * set it directly.
 */
using AndroidX.RecyclerView.Widget;

namespace Solderel.Android
{
    class FriendsChildrenHolder : RecyclerView.ViewHolder
    {
        public global::Android.Widget.ImageView imgChild { get; set; }

        public FriendsChildrenHolder(global::Android.Views.View view) : base(view)
        {
			imgChild = view.FindViewById<global::Android.Widget.ImageView>(Resource.Id.imgChild);

         
        }



        

    }
}
