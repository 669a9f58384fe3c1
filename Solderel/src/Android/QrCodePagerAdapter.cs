using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// The code screen's tabs: scanning a QR code and typing a code, in the order of the titles.
    /// </summary>
    public class QrCodePagerAdapter : FragmentStatePagerAdapter
    {
        readonly string[] _titles;

        public QrCodePagerAdapter(string[] titles, FragmentManager fm) : base(fm)
        {
            _titles = titles;
        }

        public override int Count
        {
            get { return _titles.Length; }
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(_titles[position]);
        }

        public override Fragment GetItem(int position)
        {
            if (_titles[position] == "Scan QR Code")
            {
                return StudentQRCodeFragment.newInstance(position);
            }
            return StudentEnterCodeFragment.newInstance(position);
        }
    }
}
