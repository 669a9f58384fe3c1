/*
 * An ImageView that clips its drawing to a rectangle with rounded corners. Corner radii come from
 * the RadiusImageView styleable attributes when the view is inflated, or from the properties at
 * run time. Each property setter calls Invalidate so that the next OnDraw uses the new value.
 * OnDraw builds a rounded path over the whole view and clips the canvas to it before the base
 * ImageView draws. The background, drawn before OnDraw, is not clipped. A non-zero RadiusAll takes
 * precedence over the four per-corner values.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Solderel.Android {
    public class RadiusImageView : ImageView {
        Context _context;
        IAttributeSet _attrs;
        TypedArray _typedArray;

        /// <summary>
        /// Every radius defaults to 0, meaning square corners; a non-zero _radiusAll replaces all
        /// four corner fields in OnDraw.
        /// </summary>
        private int _radiusAll;
        private int _radiusTopLeft;
        private int _radiusTopRight;
        private int _radiusBottomLeft;
        private int _radiusBottomRight;
        public int RadiusTopLeft
        {
            get { return _radiusTopLeft; }
            set { _radiusTopLeft = value; Invalidate(); }
        }
        public int RadiusTopRight
        {
            get { return _radiusTopRight; }
            set { _radiusTopRight = value; Invalidate(); }
        }
        public int RadiusBottomLeft
        {
            get { return _radiusBottomLeft; }
            set { _radiusBottomLeft = value; Invalidate(); }
        }
        public int RadiusBottomRight
        {
            get { return _radiusBottomRight; }
            set { _radiusBottomRight = value; Invalidate(); }
        }
        public int RadiusAll
        {
            get { return _radiusAll; }
            set { _radiusAll = value; Invalidate(); }
        }
        /// <summary>
        /// A view created in code gets no attributes, so every radius stays 0 until a property is
        /// set.
        /// </summary>
        public RadiusImageView(Context context) : base(context)
        {
            try
            {
                _attrs = null;
                _context = context;
            }
            catch (Exception ex)
            {
                Core.Comman.MintException("RadiusImageView", "RadiusImageView(context)", ex);
            }
        }
        /// <summary>
        /// Used when inflating from XML; if reading the attributes fails partway, the exception is
        /// caught and the radii read before the failure keep their values.
        /// </summary>
        public RadiusImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            try
            {
                _attrs = attrs;
                _context = context;
                ReadRadiusAttributes();
            }
            catch (Exception ex)
            {
                Core.Comman.MintException("RadiusImageView", "RadiusImageView(context,attrs)", ex);
            }
        }
        public RadiusImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            try
            {
                _attrs = attrs;
                _context = context;
                ReadRadiusAttributes();
            }
            catch (Exception ex)
            {
                Core.Comman.MintException("RadiusImageView", "RadiusImageView(context,attrs,defStyle)", ex);
            }
        }
        private void ReadRadiusAttributes()
        {
            // Attributes are read once at construction; property setters change the values
            // afterwards.
            _typedArray = _context.ObtainStyledAttributes(_attrs, Resource.Styleable.RadiusImageView);
            // GetInt reads plain integers, not dimensions, so the values are used as canvas pixels
            // with no density scaling; the current field value, 0 at this point, is the fallback
            // when an attribute is absent.
            _radiusAll = _typedArray.GetInt(Resource.Styleable.RadiusImageView_radius, this._radiusAll);
            _radiusTopLeft = _typedArray.GetInt(Resource.Styleable.RadiusImageView_topLeftRadius, this._radiusTopLeft);
            _radiusTopRight = _typedArray.GetInt(Resource.Styleable.RadiusImageView_topRightRadius, this._radiusTopRight);
            _radiusBottomLeft = _typedArray.GetInt(Resource.Styleable.RadiusImageView_bottomLeftRadius, this._radiusBottomLeft);
            _radiusBottomRight = _typedArray.GetInt(Resource.Styleable.RadiusImageView_bottomRightRadius, this._radiusBottomRight);
            // Recycle hands the array back for reuse, so it must not be read after this call.
            _typedArray.Recycle();
        }
        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                var path = new global::Android.Graphics.Path();
                // The rectangle spans the full view size, padding included.
                var rect = new global::Android.Graphics.RectF(0, 0, this.Width, this.Height);
                float[] radiusArray;
                // Example: RadiusAll 0 with RadiusTopLeft 12 gives {12,12,0,0,0,0,0,0}, which
                // rounds only the top-left corner; RadiusAll 8 rounds all four corners by 8
                // whatever the corner values are.
                if (_radiusAll == 0)
                {
                    // AddRoundRect expects x and y radius pairs in the order top-left, top-right,
                    // bottom-right, bottom-left, which is why each value appears twice and
                    // bottom-right comes before bottom-left.
                    radiusArray = new float[]{
                   _radiusTopLeft,_radiusTopLeft,
                   _radiusTopRight,_radiusTopRight,
                   _radiusBottomRight,_radiusBottomRight,
                   _radiusBottomLeft,_radiusBottomLeft
                };
                }
                else
                {
                    radiusArray = new float[]{
                   _radiusAll,_radiusAll,
                   _radiusAll,_radiusAll,
                   _radiusAll,_radiusAll,
                   _radiusAll,_radiusAll
                };
                }
                path.AddRoundRect(rect, radiusArray, global::Android.Graphics.Path.Direction.Cw);
                // Clipping applies to everything drawn on this canvas afterwards, so it must come
                // before base.OnDraw; if building the clip fails, the exception is caught and the
                // image is still drawn unclipped.
                canvas.ClipPath(path);
            }
            catch (Exception ex)
            {
                Core.Comman.MintException("RadiusImageView", "OnDraw", ex);
            }

            base.OnDraw(canvas);
        }
    }

}
