// Stands in for Mono.Android's Android.Widget: Toast (shown toasts are kept in Toast.Shown and printed), RemoteViews
// (keeps the texts and click intents it is given by view id) and the native views the renderers touch, as plain holders.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        public static readonly List<Toast> Shown = new List<Toast>();

        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }
        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text, duration);
        }

        public void Show()
        {
            DeviceOutput.Record(Shown, this, "toast", Text);
        }
    }

    // The views of a home-screen widget, as the app set them: texts and click intents by view id.
    public class RemoteViews : Java.Lang.Object
    {
        public RemoteViews(string packageName, int layoutId)
        {
            LayoutId = layoutId;
        }

        public int LayoutId { get; }
        public Dictionary<int, string> Texts { get; } = new Dictionary<int, string>();
        public Dictionary<int, PendingIntent> ClickIntents { get; } = new Dictionary<int, PendingIntent>();

        public void SetTextViewText(int viewId, string text) { Texts[viewId] = text; }
        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) { ClickIntents[viewId] = pendingIntent; }

        public override string ToString()
        {
            return string.Join(" ", Texts.Select(t => Name(t.Key) + "=" + t.Value)
                .Concat(ClickIntents.Select(c => Name(c.Key) + " taps " + c.Value)));
        }

        static string Name(int viewId)
        {
            try
            {
                return Application.Context.Resources.GetResourceEntryName(viewId);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return "0x" + viewId.ToString("x");
            }
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public float TextSize { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public int LineCount { get; private set; }
        public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
        public GravityFlags Gravity { get; set; }

        public void SetTextColor(Color color) { }
        public void SetHintTextColor(Color color) { }
        public void SetLineSpacing(float add, float mult) { }
        public void SetMaxLines(int maxLines) { }
        public void SetLines(int lines) { }
        public void SetSingleLine(bool singleLine) { }
        public void SetMinWidth(int minPixels) { }
        public void SetMinHeight(int minPixels) { }
        public void SetMinimumWidth(int minWidth) { }
        public void SetMinimumHeight(int minHeight) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public int ImageAlpha { get; set; }

        public void SetScaleType(ScaleType scaleType) { }
        public void SetImageResource(int resId) { }
        public void SetAdjustViewBounds(bool adjustViewBounds) { }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType FitCenter = new ScaleType();
        }
    }

    public class RatingBar : View
    {
        public RatingBar(Context context) : base(context) { }

        public float Rating { get; set; }
    }

    public class SeekBar : View
    {
        public SeekBar(Context context) : base(context) { }

        public Android.Content.Res.ColorStateList ProgressTintList { get; set; }
        public PorterDuff.Mode ProgressTintMode { get; set; }
        public Android.Content.Res.ColorStateList ProgressBackgroundTintList { get; set; }
        public PorterDuff.Mode ProgressBackgroundTintMode { get; set; }

        public void SetThumb(Android.Graphics.Drawables.Drawable thumb) { }
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public class AbsListView : ViewGroup
    {
        public AbsListView(Context context) : base(context) { }

        public bool ScrollingCacheEnabled { get; set; }

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState)
            {
                View = view;
                ScrollState = scrollState;
            }

            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }

        public bool MotionEventSplittingEnabled { get; set; }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context) { }

        public void SetInputType(Android.Text.InputTypes type) { }
    }
}
