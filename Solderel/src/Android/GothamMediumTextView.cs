/*
 * Read-only TextView counterpart of GothamMediumEditText with the same font selection. Layout
 * inflation passes an attribute set, which init reads and maps to an asset font. Creating the view
 * with only a context leaves the platform default typeface in place.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    public class GothamMediumTextView : TextView
    {
        /// <summary>
        /// Without attributes there is nothing to read, so no custom font is set.
        /// </summary>
        public GothamMediumTextView(Context context) : base(context)
        {
        }

        public GothamMediumTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            init(context, attrs);
        }

        public GothamMediumTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            init(context, attrs);
        }

        public GothamMediumTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            init(context, attrs);
        }

        private void init(Context context, IAttributeSet attrs)
        {
            int font = 0;
            // Uses the styleable named after this class, the same one the edit text reads.
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.GothamMediumTextView, 0, 0);
            try
            {

                // GetInteger falls back to 0 when the layout omits the attribute.
                font = typedArray.GetInteger(Resource.Styleable.GothamMediumTextView_gothamFont, 0);
            }
            catch (Exception ex)
            {
                // The failure is reported through Comman.MintException with the class's simple
                // name. Execution then continues with font still 0.
                Comman.MintException(this.Class.SimpleName, "init", ex);
            }
            finally
            {
                // The TypedArray is recycled whether or not the read succeeded.
                typedArray.Recycle();
            }
            Typeface _font = null;
            // For example, a value of 2 loads Gotham-Bold_0.ttf. Values outside 0 to 3 match no
            // branch, so null reaches setTypeFace.
            if (font == 0)
            {
                _font = Typeface.CreateFromAsset(context.Assets, "Gotham-Book_0.ttf");
            }
            else if (font == 1)
            {
                _font = Typeface.CreateFromAsset(context.Assets, "Gotham-Medium_0.ttf");
            }
            else if (font == 2)
            {
                _font = Typeface.CreateFromAsset(context.Assets, "Gotham-Bold_0.ttf");
            }
            else if (font == 3)
            {
                _font = Typeface.CreateFromAsset(context.Assets, "Gotham-Light_0.ttf");
            }
            setTypeFace(_font);
        }

        private void setTypeFace(Typeface tf)
        {
            SetTypeface(tf, TypefaceStyle.Normal);
        }
    }
}
