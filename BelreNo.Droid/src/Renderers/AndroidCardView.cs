/*
 * Renders a CardViewForms as a ViewPager whose pages come from CardViewAdapter. The selected index
 * is kept in position and reapplied when a new pager is built. Reaching the last page asks the
 * element to load more. For banners, a timer advances one page every seven seconds and wraps to
 * the first.
 */
using System;
using Android.Support.V4.View;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class AndroidCardView : ViewRenderer<CardViewForms, ViewPager>
    {
        int position;
        protected override void OnElementChanged(ElementChangedEventArgs<CardViewForms> e)
        {
            base.OnElementChanged(e);
            try
            {
                ViewPager viewPage = new ViewPager(Context);
                viewPage.LayoutMode = ViewLayoutMode.ClipBounds;
                viewPage.OverScrollMode = OverScrollMode.Never;
                viewPage.PageSelected += ViewPage_PageSelected;
                viewPage.SetClipToPadding(false);
                // With clipping to padding turned off, the 80-pixel side padding shows the edges
                // of the neighbouring cards.
                viewPage.SetPadding(80, 10, 80, 5);
                viewPage.PageMargin = 20;
                var adapter = new CardViewAdapter(Context, Element, viewPage);
                viewPage.Adapter = adapter;
                viewPage.SetCurrentItem(position, false);
                if (Element.IsBanner)
                {
                    // Returning true, even after an exception, keeps the timer repeating. With 4
                    // cards, index 3 moves back to 0.
                    var element = Element;
                    Device.StartTimer(TimeSpan.FromSeconds(7), () =>
                    {
                        if (Control != viewPage || Element != element || viewPage.Handle == IntPtr.Zero)
                        {
                            return false;
                        }
                        try
                        {
                            if (viewPage.CurrentItem < viewPage.Adapter.Count - 1)
                            {
                                viewPage.SetCurrentItem(viewPage.CurrentItem + 1, true);
                            }
                            else
                            {
                                viewPage.SetCurrentItem(0, true);
                            }

                            return true;
                        }
                        catch (Exception)
                        {
                            return true;
                        }
                    });
                }
                SetNativeControl(viewPage);
            }
            catch (Exception)
            {
            }
        }

        private void ViewPage_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                position = e.Position;
                // Only the last index triggers LoadMore: with 10 cards, selecting index 9 calls
                // it.
                if ((sender as ViewPager).Adapter.Count - 1 == e.Position)
                {
                    Element.LoadMore();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
