/*
 * Adjusts native input controls: a plain entry with a transparent background and a changed cursor
 * drawable, and a search bar with its inner padding removed. Both renderers run their changes once
 * per element change and log any exception instead of rethrowing.
 */
using System;
using Android.Graphics;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderer
{
    public class Android_TransparentEntry : EntryRenderer
    {
        public Android_TransparentEntry()
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            try
            {
                base.OnElementChanged(e);

                // Clears the native background, which also removes the platform's default
                // underline drawable.
                Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);

                // Uses JNI to write 0 into TextView's private mCursorDrawableRes field on this
                // control, a field with no public setter here. The class reference obtained for
                // the lookup is released afterwards.
                var entryClass = Android.Runtime.JNIEnv.FindClass(typeof(Android.Widget.TextView));
                var mCursorDrawableResProperty = Android.Runtime.JNIEnv.GetFieldID(entryClass, "mCursorDrawableRes", "I");
                Android.Runtime.JNIEnv.SetField(Control.Handle, mCursorDrawableResProperty, 0);
                Android.Runtime.JNIEnv.DeleteGlobalRef(entryClass);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("Android_TransparentEntryOnElementChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }

    public class Android_TransparentEntryNoPadding : SearchBarRenderer
    {
        #region Local variables

        /// <summary>
        /// Native SearchView cached from Control during element change.
        /// </summary>
        private Android.Widget.SearchView searchView;
        /// <summary>
        /// Set only when the new element is a TransparentEntryNoPadding; otherwise it keeps its
        /// previous value.
        /// </summary>
        private TransparentEntryNoPadding element;

        #endregion

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.SearchBar> args)
        {
            try
            {
                base.OnElementChanged(args);


                if (args.NewElement != null)
                {
                    var customSearchBar = args.NewElement as TransparentEntryNoPadding;
                    if (customSearchBar != null)
                    {
                        element = customSearchBar;
                    }
                }

                searchView = Control;
                // Forces plain text input on the search field.
                searchView.SetInputType(Android.Text.InputTypes.ClassText);

                searchView.SetPadding(0, 0, 0, 0);

                // Looks up the framework's inner text field and plate by resource name. If either
                // is missing, the null result throws when it is padded and the catch logs the
                // failure.
                var searchBoxResId = searchView.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                Android.Widget.EditText searchBox = searchView.FindViewById(searchBoxResId) as Android.Widget.EditText;
                searchBox.SetPadding(0, 0, 0, 0);

                int plateId = searchView.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
                var defaultPlateView = Control.FindViewById(plateId);
                var customPlateView = searchView.FindViewById(plateId);
                customPlateView.SetPadding(0, 0, 0, 0);

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("Android_TransparentEntryNoPaddingOnElementChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
