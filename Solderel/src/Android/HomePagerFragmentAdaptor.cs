/*
 * Supplies a five-page pager whose first page is a fixed intro slide and whose other four pages
 * are each built from one drawable and one hex color taken from the same index of two parallel
 * arrays.
 */
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    public class HomePagerFragmentAdaptor : FragmentStatePagerAdapter
    {
        int[] arrImages = {
               Resource.Drawable.pic_parentcomm_student_parent_engagement,
               Resource.Drawable.pic_parentcomm_student_school_calendar,
               Resource.Drawable.pic_parentcomm_student_safe_communication,
               Resource.Drawable.pic_parentcomm_student_student_portfolio
        };

        string[] arrColors = { "#67697c", "#97c800", "#43c1dc", "#e86c6c" };
        public HomePagerFragmentAdaptor(FragmentManager fm) : base(fm)
        {
        }

        /// <summary>
        /// Position 0 gets the intro slide; positions 1 to 4 shift down by one into both arrays, so
        /// position 3 uses index 2 of each.
        /// </summary>
        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            if (position == 0)
            {
                return new Slide1PagerFragment();
            }
            else
            {
                return new Slide5PagerFragment(arrImages[position-1], arrColors[position-1]);
            }
        }

        /// <summary>
        /// Must stay one more than the array length, or GetItem would index past the arrays.
        /// </summary>
        public override int Count
        {
            get { return 5; }
        }
    }
}
