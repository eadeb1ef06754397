// Stands in for the Android Support libraries (Xamarin.Android.Support.*; AndroidX later): NotificationCompat's
// builder (it fills an Android.App.Notification), ActivityCompat, ContextCompat, FileProvider, the ViewPager, the
// AppCompat views and AppCompatActivity.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityMin = -2;

        public class Style : Java.Lang.Object
        {
            internal virtual void Apply(Notification notification) { }
        }

        public class BigTextStyle : Style
        {
            string text;

            public BigTextStyle BigText(string cs) { text = cs; return this; }

            internal override void Apply(Notification notification) { notification.BigText = text; }
        }

        public class BigPictureStyle : Style
        {
            Bitmap picture;

            public BigPictureStyle BigPicture(Bitmap b) { picture = b; return this; }

            internal override void Apply(Notification notification) { notification.BigPicture = picture; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            Style style;

            public Builder(Context context) { }
            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetWhen(long when) { notification.When = when; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetStyle(Style style) { this.style = style; return this; }
            public Builder SetSound(Android.Net.Uri sound) { notification.Sound = sound; return this; }
            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }
            public Builder SetLargeIcon(Bitmap icon) { notification.LargeIcon = icon; return this; }
            public Builder SetVisibility(int visibility) { notification.Visibility = visibility; return this; }
            public Builder SetPriority(int priority) { notification.Priority = priority; return this; }
            public Builder SetCategory(string category) { notification.Category = category; return this; }

            public Notification Build()
            {
                style?.Apply(notification);
                return notification;
            }
        }
    }

    public static class ActivityCompat
    {
        public static readonly List<string[]> PermissionRequests = new List<string[]>();

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            DeviceOutput.Record(PermissionRequests, permissions, "request-permissions", string.Join(",", permissions));
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id)
        {
            return context.GetDrawable(id);
        }
    }

    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse("content://" + authority + "/" + System.IO.Path.GetFileName(file.Path));
        }
    }
}

namespace Android.Support.V4.OS
{
    // Named only by a using in MainActivity.cs.
    public static class BuildCompat { }
}

namespace Android.Support.V4.Widget
{
    // Named only by a using in MainPageRenderer.cs.
    public class NestedScrollView : ViewGroup
    {
        public NestedScrollView(Context context) : base(context) { }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) { return null; }
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public void NotifyDataSetChanged() { }
    }

    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }

        public PagerAdapter Adapter { get; set; }
        public int CurrentItem { get; private set; }
        public int PageMargin { get; set; }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            CurrentItem = item;
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity { }
}

namespace Android.Support.V7.Widget
{
    public class AppCompatImageView : Android.Widget.ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
    }

    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
    }

    public class CardView : ViewGroup
    {
        public CardView(Context context) : base(context) { }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context) { }

        public string Query { get; set; }
        public int MaxWidth { get; set; }
        public bool SubmitButtonEnabled { get; set; }

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public void ClearFocus() { }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }
            public string Query { get; }
        }
    }
}
