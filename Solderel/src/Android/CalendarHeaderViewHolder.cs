using Android.Views;
using Android.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// The views of one copy of the event screen's header (layout CalendarHeader). The event screen
    /// keeps two copies, one above its lists and one in its own layout, and binds both alike.
    /// </summary>
    public class CalendarHeaderViewHolder
    {
        public LinearLayout llPTCHeader, llCalenderDetails, llDetails, llrepeatedit, llLocation, llalert, llAttendeesNonVol, llGoingCountNonVol,
            llAtteInvitedNonVol, llVolTabs, llShowEvent, llGoing, llNonVolView, llDecline, llMaybe, GoingImagesLinearLayoutNonVol, llCommentsNonVol,
            linerMainCommentViewNonVol, commentsLinearLayoutNonVol, llAtteDeclinedNonVol, llAtteTentativedNonVol, llAtteAcceptedNonVol, lleventdetails,
            llhealthchecksubmit, linerMainRecentAccepated;

        public TextView txtPTCheader1, txtPTCheader2, txtheader, txtAttendeesNonVol, txtName, txtdiscription, txtdatetime, txteventtype, txtcalender,
            txtdefault, txtrepeat, txtLocation, txtLocationDetails, txtheaderrepeat, txtheaderendrepeat, txtrepeatseperator, txtaleartheader, txtaleart,
            txtDetailsDiscri, txtdetails, txtGoingCountNonVol, txtVerify, txtDecline, txtMaybe, txteventVR, txtCommentsCountNonVol, txtInvitedCountNonVol,
            txtDeclineCountNonVol, txtTentativeCountNonVol, txtAcceptCountNonVol, txtMonths, txtDates, txtDays, txtCalTime, txtProfileName, txtProfileDisc,
            txtprofileTime, txtdiscriptionMain, txtimported;

        public ImageView ivimportant, imgeventtype, vrImageType, imgDownArrow, imgProfile;

        public RadioButton btnTimeSlots, btnVolunteer, btnComments, btnGoing;

        public RadioGroup settingweight;

        public RelativeLayout rltComments;

        public View calEntyView, headerdetailview;
    }
}
