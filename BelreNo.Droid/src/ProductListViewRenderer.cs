/*
 * List view renderer that hides both scrollbars, enables the scrolling cache and split touch, and
 * pauses FFImageLoading's image work while the list flings, resuming it when scrolling stops. The
 * scroll handler is attached when a new element arrives and detached when the renderer is left
 * with no element.
 */
using System;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BelreNo.Droid;
using BelreNo.Utils.Helpers;
using ListView = Xamarin.Forms.ListView;

namespace BelreNo.Droid
{
    public class ProductListViewRenderer : ListViewRenderer
    {
        #region Fields

        private int previousDistanceFromFirstCellToTop = 0;

        #endregion
        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            try
            {
                base.OnElementChanged(e);
                if (Control != null)
                {
                    Control.VerticalScrollBarEnabled = false;
                    Control.HorizontalScrollBarEnabled = false;
                    Control.ScrollingCacheEnabled = true;
                    Control.MotionEventSplittingEnabled = true;

                    var parent = Element?.Parent?.Parent?.Parent;
                    // Subscribing follows NewElement, so the handler is removed when the renderer
                    // is called with a null new element.
                    if (e.NewElement != null)
                    {
                        Control.ScrollStateChanged += Control_ScrollStateChanged;
                    }
                    else
                    {
                        Control.ScrollStateChanged -= Control_ScrollStateChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductListViewRenderer OnElementChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                return;
            }
        }

        private void Control_ScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            try
            {
                // Only Fling and Idle change the state; TouchScroll leaves it alone. If a fling
                // turns into a finger drag, loading stays paused until the list comes to rest,
                // while a drag that starts from rest keeps loading images.
                if (e.ScrollState == ScrollState.Fling)
                {
                    ImageService.Instance.SetPauseWork(true);
                    return;
                }
                else if (e.ScrollState == ScrollState.Idle)
                {
                    ImageService.Instance.SetPauseWork(false);
                    return;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductListViewRenderer Control_ScrollStateChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                return;
            }
        }

        #endregion
    }
}
