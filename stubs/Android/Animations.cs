// Stand-in for Android.Views.Animations and Android.Animation of Mono.Android: an animation runs
// to its end at once on the UI loop (listeners hear start and end); nothing moves on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Device;

namespace Android.Animation
{
    public interface ITimeInterpolator : IJavaObject
    {
        float GetInterpolation(float input);
    }

    public abstract class Animator : Java.Lang.Object
    {
        readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();

        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;
        public event EventHandler AnimationCancel;

        public virtual long Duration { get; set; } = 300;
        public virtual long StartDelay { get; set; }
        public bool IsRunning { get; private set; }
        public bool IsStarted { get; private set; }

        public virtual Animator SetDuration(long duration) { Duration = duration; return this; }
        /// <summary>
        /// The interpolator is dropped here. In Android it shapes the timing, but this stub jumps
        /// straight to the end, so only the final values count.
        /// </summary>
        public virtual void SetInterpolator(ITimeInterpolator value) { }
        public virtual void SetTarget(Java.Lang.Object target) { }
        public void AddListener(IAnimatorListener listener) => _listeners.Add(listener);
        public void RemoveListener(IAnimatorListener listener) => _listeners.Remove(listener);
        public void RemoveAllListeners() => _listeners.Clear();

        /// <summary>Runs to the end on the UI loop.</summary>
        public virtual void Start()
        {
            IsStarted = true;
            IsRunning = true;
            _listeners.ToList().ForEach(l => l.OnAnimationStart(this));
            AnimationStart?.Invoke(this, EventArgs.Empty);
            // StartDelay and Duration are ignored, and the end is posted to the next UI loop pass.
            // Android instead waits StartDelay and then animates frame by frame for Duration.
            Phone.Current.Loop.Post(() =>
            {
                if (!IsRunning)
                {
                    return;
                }
                ApplyEnd();
                IsRunning = false;
                _listeners.ToList().ForEach(l => l.OnAnimationEnd(this));
                AnimationEnd?.Invoke(this, EventArgs.Empty);
            });
        }

        internal virtual void ApplyEnd() { }

        public virtual void Cancel()
        {
            if (!IsRunning)
            {
                return;
            }
            IsRunning = false;
            _listeners.ToList().ForEach(l => l.OnAnimationCancel(this));
            AnimationCancel?.Invoke(this, EventArgs.Empty);
            _listeners.ToList().ForEach(l => l.OnAnimationEnd(this));
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// In Android, End jumps to the final values and raises only OnAnimationEnd. Here it
        /// cancels instead, so listeners also hear OnAnimationCancel and ApplyEnd never runs.
        /// </summary>
        public virtual void End() => Cancel();

        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }
    }

    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        public virtual void OnAnimationCancel(Animator animation) { }
        public virtual void OnAnimationEnd(Animator animation) { }
        public virtual void OnAnimationRepeat(Animator animation) { }
        public virtual void OnAnimationStart(Animator animation) { }
    }

    public class ValueAnimator : Animator
    {
        object[] _values = new object[0];

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public Java.Lang.Object AnimatedValue { get; private set; }
        public float AnimatedFraction { get; private set; }
        /// <summary>
        /// RepeatCount is stored but never read, so OnAnimationRepeat is never raised, unlike
        /// Android.
        /// </summary>
        public int RepeatCount { get; set; }

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { _values = values.Cast<object>().ToArray() };
        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { _values = values.Cast<object>().ToArray() };

        public new ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
        public void SetIntValues(params int[] values) => _values = values.Cast<object>().ToArray();
        public void SetFloatValues(params float[] values) => _values = values.Cast<object>().ToArray();
        public void AddUpdateListener(IAnimatorUpdateListener listener) => _updateListeners.Add(listener);
        readonly List<IAnimatorUpdateListener> _updateListeners = new List<IAnimatorUpdateListener>();

        internal object EndValue => _values.LastOrDefault();

        internal override void ApplyEnd()
        {
            var last = _values.LastOrDefault();
            AnimatedValue = last is int i ? new Java.Lang.Integer(i) : last is float f ? new Java.Lang.Float(f) : null;
            AnimatedFraction = 1;
            _updateListeners.ForEach(l => l.OnAnimationUpdate(this));
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        public interface IAnimatorUpdateListener : IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }
    }

    /// <summary>Animates a view property: the view ends with the last value.</summary>
    public sealed class ObjectAnimator : ValueAnimator
    {
        Java.Lang.Object _target;
        string _property;

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            var a = new ObjectAnimator { _target = target, _property = propertyName };
            a.SetFloatValues(values);
            return a;
        }

        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
        {
            var a = new ObjectAnimator { _target = target, _property = propertyName };
            a.SetIntValues(values);
            return a;
        }

        public override void SetTarget(Java.Lang.Object target) => _target = target;
        public new ObjectAnimator SetDuration(long duration) { Duration = duration; return this; }

        internal override void ApplyEnd()
        {
            base.ApplyEnd();
            // Only these eight property names reach the view, and other names leave it unchanged.
            // Android sets any named property through its setter.
            if (_target is View view && EndValue != null)
            {
                var v = Convert.ToSingle(EndValue);
                switch (_property)
                {
                    case "alpha": view.Alpha = v; break;
                    case "translationX": view.TranslationX = v; break;
                    case "translationY": view.TranslationY = v; break;
                    case "scaleX": view.ScaleX = v; break;
                    case "scaleY": view.ScaleY = v; break;
                    case "rotation": view.Rotation = v; break;
                    case "x": view.X = v; break;
                    case "y": view.Y = v; break;
                }
            }
        }
    }

    public sealed class AnimatorSet : Animator
    {
        readonly List<Animator> _children = new List<Animator>();

        public void PlayTogether(params Animator[] items) => _children.AddRange(items);
        /// <summary>
        /// Children are started all at once, the same as PlayTogether, while Android runs them one
        /// after another.
        /// </summary>
        public void PlaySequentially(params Animator[] items) => _children.AddRange(items);
        /// <summary>
        /// Android's AnimatorSet passes its duration to every child, but here the duration stays on
        /// the set alone.
        /// </summary>
        public new AnimatorSet SetDuration(long duration) { Duration = duration; return this; }

        public override void Start()
        {
            _children.ForEach(c => c.Start());
            base.Start();
        }
    }

    public class LayoutTransition : Java.Lang.Object
    {
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator
    {
    }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
        public LinearInterpolator() { }
        public LinearInterpolator(Context context, Android.Util.IAttributeSet attrs) { }
        public float GetInterpolation(float input) => input;
    }

    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2.0 + 0.5);
    }

    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public AccelerateInterpolator() { }
        /// <summary>
        /// The factor is ignored, as it is in DecelerateInterpolator. Android uses twice the factor
        /// as the exponent, so only a factor of 1 matches.
        /// </summary>
        public AccelerateInterpolator(float factor) { }
        public float GetInterpolation(float input) => input * input;
    }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public DecelerateInterpolator() { }
        public DecelerateInterpolator(float factor) { }
        public float GetInterpolation(float input) => 1 - (1 - input) * (1 - input);
    }

    public class OvershootInterpolator : Java.Lang.Object, IInterpolator
    {
        /// <summary>
        /// The input is returned unchanged where Android overshoots, and BounceInterpolator does
        /// the same where Android bounces.
        /// </summary>
        public float GetInterpolation(float input) => input;
    }

    public class BounceInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input;
    }

    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1,
        RelativeToParent = 2,
    }

    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    /// <summary>A view animation: started on a view, it ends on the next pass of the UI loop.</summary>
    public abstract class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;
        IAnimationListener _listener;
        bool _running;

        protected Animation() { }
        protected Animation(Context context, Android.Util.IAttributeSet attrs) { }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;

        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public bool FillBefore { get; set; } = true;
        public bool FillEnabled { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public IInterpolator Interpolator { get; set; }
        public bool HasStarted { get; private set; }
        public bool HasEnded { get; private set; }

        public void SetAnimationListener(IAnimationListener listener) => _listener = listener;
        public void SetInterpolator(Context context, int resID) { }
        public void Start() => HasStarted = true;
        public void StartNow() => HasStarted = true;
        public void Reset() { HasStarted = false; HasEnded = false; }

        internal void Run(View view)
        {
            HasStarted = true;
            _running = true;
            _listener?.OnAnimationStart(this);
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            // An infinite animation here starts and then never ends or repeats. Android keeps
            // raising OnAnimationRepeat.
            if (RepeatCount == Infinite)
            {
                return;
            }
            Phone.Current.Loop.Post(() =>
            {
                if (!_running)
                {
                    return;
                }
                Finish();
            });
        }

        internal void Cancel()
        {
            if (_running)
            {
                Finish();
            }
        }

        void Finish()
        {
            _running = false;
            HasEnded = true;
            _listener?.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public interface IAnimationListener : IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }

        public class AnimationRepeatEventArgs : EventArgs
        {
            public AnimationRepeatEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
        public float FromAlpha { get; }
        public float ToAlpha { get; }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
        public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue) { }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, float pivotX, float pivotY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees) { }
        public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { }
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }

    public class AnimationSet : Animation
    {
        readonly List<Animation> _animations = new List<Animation>();
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) => _animations.Add(a);
        public IList<Animation> Animations => _animations;
    }

    /// <summary>Animation resources are not read (nothing is drawn): each loads as a short fade.</summary>
    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) => new AlphaAnimation(1, 1) { Duration = 300 };
        public static IInterpolator LoadInterpolator(Context context, int id) => new LinearInterpolator();
        public static long CurrentAnimationTimeMillis() => Environment.TickCount64;
    }

    public class LayoutAnimationController : Java.Lang.Object
    {
        public LayoutAnimationController(Animation animation) { Animation = animation; }
        public LayoutAnimationController(Animation animation, float delay) { Animation = animation; }
        public Animation Animation { get; }
    }
}
