/*
 * Page renderer that, each time a page element changes, looks up the back indicator image in the
 * host activity and wires its click to App.Root.BackToMainPage. The indicator belongs to the
 * shared activity rather than to the page, so the HasOnClickListeners check stops another handler
 * from being added each time a page renders. Any exception is logged and rendering continues.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BelreNo.Utils.Helpers;
using R = BelreNo.Droid.Resource;
using WebView = Xamarin.Forms.WebView;


namespace BelreNo.Droid
{
    public class ContentPageRenderer : PageRenderer
    {
        #region Public Constructors
        public ContentPageRenderer()
        {
            AutoTrack = true;
            AutoPackage = true;
        }
        #endregion

        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            try
            {
                base.OnElementChanged(e);
                var formsContext = Forms.Context;
                // This direct cast throws when the Forms context is not an Activity; the catch
                // below absorbs that.
                var activity = (Android.App.Activity)formsContext;
                // The as-cast gives null for any activity that is not MainActivity, and the
                // null-conditional then skips the lookup.
                var mainActivity = (Android.App.Activity)(formsContext as MainActivity);
                var homeIcon = mainActivity?.FindViewById<AppCompatImageView>(R.Id.BackIndicator);
                if (homeIcon!=null && !homeIcon.HasOnClickListeners)
                {
                    homeIcon.Click += HomeIcon_Click;
                }                
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ContentPageRendererOnElementChanged() ===> "+ex.Message+"\n"+ex.StackTrace, true);
                return;
            }
        }

        /// <summary>
        /// Does nothing when App.Root is null.
        /// </summary>
        private void HomeIcon_Click(object sender, EventArgs e)
        {
            App.Root?.BackToMainPage();
        }
        #endregion
    }
}
