using Android.App;
using Android.Content.PM;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The screen of one group or class (extra "GroupId"), with the side menu of
    /// GroupMainBaseActivity.
    /// </summary>
    [Activity(Label = "Group", ScreenOrientation = ScreenOrientation.Portrait)]
    public class GroupMainActivity : GroupMainBaseActivity
    {
        public Groups groupsLst;
        public bool IsDemo;
        public bool isAdmin;
        public bool isDeleteBtnShow;
        public string strSelectedDate = string.Empty;
        public string newPhotoUrl;
        public ImageView imgSearchIcon;
        public ExpandableListView listMenu;
    }
}
