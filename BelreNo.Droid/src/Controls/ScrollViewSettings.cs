/*
 * Lets the shared scroll view run a card-swipe gesture and report taps on Android. When
 * EnableCardScroll is set, a touch-down is left to the children, but a horizontal drift of more
 * than 5 px makes the view take over the gesture. OnTouchEvent then streams scaled offsets to
 * ScrollHorizontal and ends with ScrollEnded plus a Completed status. startX and isTap are shared
 * between the two touch methods, so they depend on the framework delivering Down before Move and
 * Up. Changes to the element's scroll-indicator properties are mirrored onto the first native
 * child.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using BelreNo.Controls;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Controls
{
    public class ScrollViewSettings : ScrollViewRenderer
    {
        #region Fields and Properties
        /// <summary>
        /// X position of the last touch-down, in view coordinates; both touch handlers measure
        /// horizontal drift from it.
        /// </summary>
        private int startX;
        /// <summary>
        /// True from Down until any Move or Cancel, so an Up with no movement in between counts as
        /// a tap.
        /// </summary>
        private bool isTap;
        #endregion

        public ScrollViewSettings(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.OldElement != null)
                {
                    // Unhooks the old element so a reused renderer does not keep reacting to, or
                    // holding, a detached element.
                    e.OldElement.PropertyChanged -= OnElementPropertyChanged;
                }

                if (e.NewElement != null)
                {
                    if (ChildCount > 0)
                    {
                        // Resets the first child's horizontal scroll so a newly bound element
                        // starts at its left edge.
                        GetChildAt(0).ScrollX = 0;
                    }
                    e.NewElement.PropertyChanged += OnElementPropertyChanged;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs on every property change and reapplies all four indicator settings, so it does not
        /// need to know which property changed. Fading edges follow the same flags as the scroll
        /// bars, so hiding an indicator also hides its fade.
        /// </summary>
        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Element != null && ChildCount > 0)
                {
                    var baseScrollView = Element as BaseScrollView;
                    if (baseScrollView != null)
                    {
                        GetChildAt(0).HorizontalScrollBarEnabled = baseScrollView.ShowHorizontalScrollIndicator;
                        GetChildAt(0).HorizontalFadingEdgeEnabled = baseScrollView.ShowHorizontalScrollIndicator;
                        GetChildAt(0).VerticalScrollBarEnabled = baseScrollView.ShowVerticalScrollIndicator;
                        GetChildAt(0).VerticalFadingEdgeEnabled = baseScrollView.ShowVerticalScrollIndicator;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			try
			{
				// A null element or one that is not a BaseScrollView throws here; the catch logs
				// it and falls back to base interception.
				if ((Element as BaseScrollView).EnableCardScroll)
				{
					switch (ev.Action)
					{
						case MotionEventActions.Down:
							{
								var X = (int)ev.GetX();
								startX = X;
								(Element as BaseScrollView)?.ScrollHorizontal(GestureStatus.Started, X);
								isTap = true;
							}
							// Returning false lets the child keep the down event, so a tap on the
							// card content still reaches it.
							return false;
						case MotionEventActions.Up:
							{
								// Gives ancestors back the right to intercept, undoing the
								// disallow request made while a swipe was running.
								Parent.RequestDisallowInterceptTouchEvent(false);
								if (isTap)
									(Element as BaseScrollView).OnTap();
							}
							return false;
						case MotionEventActions.Cancel:
							isTap = false;
							Parent.RequestDisallowInterceptTouchEvent(false);
							return false;
						case MotionEventActions.Move:
							{
								isTap = false;
								int movedX = (int)ev.GetX() - startX;
								// Threshold of 5 px either way. Example: down at x=100 and a move
								// to x=107 gives 7, so the view takes the gesture and its
								// OnTouchEvent receives the rest of it.
								if (movedX > 5 || movedX < -5)
								{
									return true;
								}
								return false;
							}
					}
				}
				else
				{
					// Without card scrolling the view only tracks taps and always defers to the
					// base interception result.
					switch (ev.Action)
					{
						case MotionEventActions.Down:
							isTap = true;
							break;
						case MotionEventActions.Up:
							if (isTap)
								(Element as BaseScrollView).OnTap();
							break;
						case MotionEventActions.Cancel:
							isTap = false;
							break;
						case MotionEventActions.Move:
							isTap = false;
							break;
					}
				}
				return base.OnInterceptTouchEvent(ev);
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex);
				return base.OnInterceptTouchEvent(ev);
			}
		}

        public override bool OnTouchEvent(MotionEvent ev)
        {
            try
            {
                var baseView = Element as BaseScrollView;
                if (baseView.EnableCardScroll)
                {
                    switch (ev.Action)
                    {
                        case MotionEventActions.Move:
                            {
                                // Both positions are divided by DistanceSwipe before subtracting,
                                // and the result is truncated to an int. Example: DistanceSwipe 2,
                                // startX 100, x 130 gives 65 - 50 = 15, which passes the 10
                                // threshold and is sent as the running offset.
                                int movedX = (int)((ev.GetX() / baseView.DistanceSwipe) - (startX / baseView.DistanceSwipe));
                                if (movedX > 10 || movedX < -10)
                                {
                                    // Once the swipe passes the threshold, ancestors are stopped
                                    // from stealing the rest of the gesture.
                                    Parent.RequestDisallowInterceptTouchEvent(true);
                                    (Element as BaseScrollView).ScrollHorizontal(GestureStatus.Running, movedX);
                                }
                            }
                            break;
                        case MotionEventActions.Up:
                        // Up and Cancel both finish the swipe. ScrollEnded runs before the
                        // Completed status with offset 0.
                        case MotionEventActions.Cancel:
                            (Element as BaseScrollView)?.ScrollEnded();
                            (Element as BaseScrollView)?.ScrollHorizontal(GestureStatus.Completed, 0);
                            return false;
                    }
                }
                return base.OnTouchEvent(ev);
			}
			catch (Exception ex)
			{
                MessageHelper.ShowConsole(ex);
				return base.OnTouchEvent(ev);
			}
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Any exception from base disposal is swallowed, so Dispose never throws out of
                // this renderer.
                base.Dispose(disposing);
            }
            catch (Exception)
            {
            }
        }
    }
}
