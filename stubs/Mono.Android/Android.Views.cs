// Stands in for Mono.Android's Android.Views: View and ViewGroup as plain holders of the properties the renderers set
// (the renderers are not run: drawing is the phone's), touch events, the layout inflater and the window.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        AtMost = int.MinValue,
        Exactly = 0x40000000,
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2,
    }

    public enum ViewLayoutMode
    {
        ClipBounds = 0,
        OpticalBounds = 1,
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; }
        public float RawX { get; }
        public float GetX() { return RawX; }
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class View : Java.Lang.Object
    {
        View.IOnClickListener clickListener;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Android.Content.Res.Resources Resources => Context.Resources;
        public IViewParent Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int ScrollX { get; set; }
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public bool HorizontalFadingEdgeEnabled { get; set; }
        public bool VerticalFadingEdgeEnabled { get; set; }
        public OverScrollMode OverScrollMode { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool HasOnClickListeners => clickListener != null || Click != null;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public View FindViewById(int id) { return null; }
        public T FindViewById<T>(int id) where T : View { return null; }

        public virtual void SetPadding(int left, int top, int right, int bottom) { }
        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundResource(int resid) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) { Background = background; }
        public void SetOnClickListener(IOnClickListener l) { clickListener = l; }
        public void SetOnLongClickListener(IOnLongClickListener l) { }
        public void SetWillNotDraw(bool willNotDraw) { }
        public void Invalidate() { }
        public virtual void Draw(Canvas canvas) { }
        public virtual bool OnTouchEvent(MotionEvent e) { return false; }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredHeight = MeasureSpec.GetSize(heightMeasureSpec);
        }

        public void Layout(int l, int t, int r, int b)
        {
            Width = r - l;
            Height = b - t;
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return (size & 0x3fffffff) | (int)mode; }
            public static int GetSize(int measureSpec) { return measureSpec & 0x3fffffff; }
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public ViewLayoutMode LayoutMode { get; set; }

        public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }

        public void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public void SetClipToPadding(bool clipToPadding) { }
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) { return false; }
        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }
        protected virtual void DispatchDraw(Canvas canvas) { }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        // Layouts are not inflated on the stand-in: an empty group stands for the layout's root.
        public View Inflate(int resource, ViewGroup root)
        {
            return new ViewGroup(context);
        }
    }

    public class Window : Java.Lang.Object
    {
        public Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Color color) { StatusBarColor = color; }
    }
}
