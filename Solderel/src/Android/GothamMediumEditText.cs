/*
 * Custom EditText that picks one of four bundled font assets from an integer layout attribute and
 * sets it as the widget's typeface. The inflation constructors read the attribute through init.
 * The context-only constructor skips init and keeps the base typeface.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    public class GothamMediumEditText : EditText
    {
        /// <summary>
        /// An instance made in code has no attribute set, so init is not run here.
        /// </summary>
        public GothamMediumEditText(Context context) : base(context)
        {
        }

        public GothamMediumEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            init(context, attrs);
        }

        public GothamMediumEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            init(context, attrs);
        }

        public GothamMediumEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            init(context, attrs);
        }

        void init(Context context, IAttributeSet attrs)
        {
            int font = 0;
            // Reads the same styleable as GothamMediumTextView, so both widgets take their font
            // choice from one shared attribute.
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.GothamMediumTextView, 0, 0);
            try
            {

                // A missing attribute returns the default 0, which selects the Book asset.
                font = typedArray.GetInteger(Resource.Styleable.GothamMediumTextView_gothamFont, 0);
            }
            catch (Exception ex)
            {
                // If reading fails, the error is logged and font stays 0, so the Book asset still
                // loads.
                Comman.MintException(this.Class.SimpleName, "init", ex);
            }
            finally
            {
                // Recycling in finally releases the TypedArray even when reading throws. The value
                // is read before this point and the array is not used afterwards.
                typedArray.Recycle();
            }
            Typeface _font = null;
            // The mapping is 0 Book, 1 Medium, 2 Bold and 3 Light. Any other value leaves _font
            // null, and it is passed on as is.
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
            // Normal asks for no added bold or italic styling on top of the chosen font file.
            this.SetTypeface(tf, TypefaceStyle.Normal);
        }
    }
}
