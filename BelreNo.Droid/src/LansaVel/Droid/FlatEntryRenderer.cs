/*
 * Draws Forms Entry controls without their native look: the background is made transparent and the
 * cursor resource is cleared on the underlying TextView.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace LansaVel.Droid
{
    /// <summary>
    /// Dựng lại giao diện cho ô input text bên trong trang
    /// </summary>
    public class FlatEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);

            // remove like selected row in input
            IntPtr textViewClass = JNIEnv.FindClass(typeof(Android.Widget.TextView));
            // mCursorDrawableRes is a private int field of TextView, reached through JNI because
            // it has no public setter; it is set to 0 on the native control.
            IntPtr mCursorDrawableResId = JNIEnv.GetFieldID(textViewClass, "mCursorDrawableRes", "I");
            JNIEnv.SetField(Control.Handle, mCursorDrawableResId, 0);
            JNIEnv.DeleteGlobalRef(textViewClass);
        }
    }
}
