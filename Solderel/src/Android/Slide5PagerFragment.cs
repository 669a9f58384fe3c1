/*
 * Builds one slide page from a drawable resource id and a colour string given at construction.
 * OnCreateView inflates the slide layout into MainView, paints its background and sets the
 * picture. Any failure during that is reported through Comman.MintException, and MainView is still
 * returned.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// An onboarding slide showing one of the app's parts: its picture on its colour.
    /// </summary>
    public class Slide5PagerFragment : BaseFragment
    {
        readonly int _image;
        readonly string _color;

        public Slide5PagerFragment(int image, string color)
        {
            _image = image;
            _color = color;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                MainView = inflater.Inflate(Resource.Layout.Slide5PagerLayout, container, false);
                // Color.ParseColor throws on a colour string it cannot read; the catch then skips
                // the next line, so the picture is never set.
                FindViewById<LinearLayout>(Resource.Id.llSlide).SetBackgroundColor(Color.ParseColor(_color));
                FindViewById<ImageView>(Resource.Id.imgSlide).SetImageResource(_image);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }
    }
}
