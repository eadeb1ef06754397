/*
 * Renders the tabbed main page on Android with a BottomBar instead of the stock tabs. When an
 * element is attached, it builds one tab per child page from the page's Icon and Title, adds the
 * bar and shows child 0. Taps on a new tab arrive through IOnTabClickListener and go from
 * OnTabSelected to ShowPage and then LoadPageContent. That path hides the previous page's view,
 * sends it Disappearing, creates or reuses the new page's renderer, makes it visible and sends it
 * Appearing. OnLayout pins the bar to the bottom and fits the current page into the space above
 * it, while _currentPage and _lastSelectedTabIndex hold the state these steps share.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4.Widget;
using static Android.Views.View;
using Android.Views;
using Xamarin.Facebook;
using Android.Content;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using BottomNavigationBar;
using BottomNavigationBar.Listeners;
using FormsAndroid = Xamarin.Forms.Platform.Android.Platform;

[assembly: ExportRenderer(typeof(BelreNo.MainPage), typeof(BelreNo.Droid.MainPageRenderer))]
namespace BelreNo.Droid
{
	/// <summary>
	/// A page's native view is added as a child only the first time it is shown. Switching tabs
	/// after that only toggles visibility, so views are reused rather than rebuilt.
	/// </summary>
	public class MainPageRenderer : VisualElementRenderer<MainPage>, IOnTabClickListener
    {
        /// <summary>
        /// Child page whose view is visible. It is null before the first load and after
        /// ClearElement.
        /// </summary>
        Page _currentPage;
        BottomBar _bottomBar;
        /// <summary>
        /// -1 means no tab has been shown yet, so ShowPage treats any position as new.
        /// SetSelectedIndex resets it to -1 for the same reason.
        /// </summary>
        int _lastSelectedTabIndex = -1;

        public MainPageRenderer()
        {
			// Turning AutoPackage off stops the base renderer from adding child renderers itself,
			// because this class adds the bar and the page views on its own.
			AutoPackage = false;
        }
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                if (Element == null)
                    return;

                var width = r - l;
                var height = b - t;

                // Two passes: the first uses the full height as a ceiling to find the item
                // container's natural height, and the second pins the bar to exactly that height.
                _bottomBar.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.AtMost));
                _bottomBar.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(_bottomBar.ItemContainer.MeasuredHeight, MeasureSpecMode.Exactly));
                var menuHeight = _bottomBar.ItemContainer.MeasuredHeight;

                // Example: in a 1080x1920 px frame whose item container measures 168 px, the bar
                // is placed from y 1752 to 1920.
                _bottomBar.Layout(0, height - menuHeight, width, height);

                // Restyles every tab to show only its icon, at full scale and full opacity, with
                // the title hidden.
                for (int i = 0; i < _bottomBar.ItemContainer.ChildCount; i++)
                {
                    var tab = _bottomBar.ItemContainer.GetChildAt(i);
                    if (tab != null)
                    {
                        var tabImg = tab.FindViewById<Android.Support.V7.Widget.AppCompatImageView>(BottomNavigationBar.Resource.Id.bb_bottom_bar_icon);
                        tabImg.SetScaleType(Android.Widget.ImageView.ScaleType.FitCenter);
                        tabImg.ScaleX = 1f;
                        tabImg.ScaleY = 1f;
                        tabImg.ImageAlpha = 255;

                        // The top padding is two thirds of the gap that would centre the icon.
                        // Example: a 168 px container and a 72 px icon give 84 - 36 = 48, and 48 /
                        // 3 * 2 = 32 px.
                        var paddingTop = _bottomBar.ItemContainer.MeasuredHeight / 2 - tabImg.MeasuredHeight / 2;
                        tab.SetPadding(0, paddingTop / 3 * 2, 0, 0);
                        var txtTitle = tab.FindViewById<Android.Support.V7.Widget.AppCompatTextView>(BottomNavigationBar.Resource.Id.bb_bottom_bar_title);
                        txtTitle.Visibility = ViewStates.Gone;
                    }
                }

                // Forms layout works in device-independent units, so pixel sizes are divided by
                // the density. Example: 1080 px at density 3 gives 360 wide, and 1920 - 168 = 1752
                // px gives 584 high.
                var dencity = Android.Content.Res.Resources.System.DisplayMetrics.Density;
                var msWidth = (double)(width / dencity);
                var msHeight = (double)((height - menuHeight) / dencity);

                // Only the current page is measured and laid out here, into the area above the
                // bar.
                if (_currentPage != null)
                {
                    var pageRenderer = FormsAndroid.GetRenderer(_currentPage);
                    pageRenderer.Element.Measure(msWidth, msHeight, MeasureFlags.None);
                    pageRenderer.Element.Layout(new Rectangle(0, 0, msWidth, msHeight));
                    pageRenderer.UpdateLayout();
                }
                //Layout children
                base.OnLayout(changed, l, t, r, b);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer OnLayout() ===> " + err.Message + "\n" + err.StackTrace, true);
            }

            base.OnLayout(changed, l, t, r, b);
        }
        /// <summary>
        /// Runs when the already active tab is tapped. Tab 0 pops to the root if a HomePage or
        /// WebViewPage is on top, and re-raises Appearing on a ZenvezaProductPage. Tab 4 sends a
        /// WebMarketHomePage on top back home and otherwise pops to the root. Other positions do
        /// nothing.
        /// </summary>
        public async void OnTabReSelected(int position)
        {
            try
            {
                if(position == 0)
                {
                    if(((MultiPage<Page>)Element).Children[position] is BaseNavigationPage)
                    {
                        var currentPage = ((BaseNavigationPage)((MultiPage<Page>)Element).Children[position] as BaseNavigationPage).CurrentPage;

                        if (currentPage is HomePage || currentPage is WebViewPage)
                        {
                            await ((MultiPage<Page>)Element).Children[position].Navigation.PopToRootAsync(false);
                            // Alpha 10 of 255 black, the same value that OnTabSelected and
                            // ChangeIcon(false) apply.
                            _bottomBar?.SetActiveTabColor(Android.Graphics.Color.Argb(10, 0, 0, 0));
                        }

                        // currentPage was read before any pop, so a ZenvezaProductPage on top is not
                        // popped and only gets Appearing again.
                        if (currentPage is ZenvezaProductPage)
                        {
                            var currentProductPage = currentPage as BaseProductPage;
                            currentProductPage.SendAppearing();
                        }
                    }
                }
                if(position == 4)
                {
                    var webPage = ((MultiPage<Page>)Element).Children[position] as BaseNavigationPage;
                    if (webPage != null)
                    {
                        var currentPage = ((BaseNavigationPage)webPage).CurrentPage as BelreNo.Pages.WebMarketHomePage;
                        if(currentPage != null)
                        {
                            // Returning here skips the pop and leaves the going back to the page
                            // itself.
                            currentPage.BackToHome();
                            return;
                        }
                        await ((MultiPage<Page>)Element).Children[position].Navigation.PopToRootAsync(false);
                    }
                }
			}
			catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer OnTabReSelected() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
			
        }
        public void OnTabSelected(int position)
        {
			// Loads the page first and then applies the low-alpha active colour.
			LoadPageContent(position);
            _bottomBar?.SetActiveTabColor(Android.Graphics.Color.Argb(10, 0, 0, 0));
        }
        void LoadPageContent(int position)
		{
            ShowPage(position);
		}
        /// <summary>
        /// The order matters: the old page must be unloaded while _currentPage still points at it,
        /// before the field moves to the new page.
        /// </summary>
        void LoadPageContent(Page currentPage)
        {
            try
            {
                UnloadCurrentPage();
                _currentPage = currentPage;
                LoadCurrentPage();
                ((MultiPage<Page>)Element).CurrentPage = _currentPage;
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer LoadPageContent() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
        }
		/// <summary>
		/// Creates the page's renderer and adds its view on the first visit only. For a navigation
		/// page, Appearing goes to the BaseProductPage on top of its stack. Any other page gets it
		/// only if it is itself a BaseProductPage.
		/// </summary>
		void LoadCurrentPage()
        {
            try
            {
                var target = FormsAndroid.GetRenderer(_currentPage);
                if (target == null)
                {
                    target = FormsAndroid.CreateRenderer(_currentPage);
                    FormsAndroid.SetRenderer(_currentPage, target);
                    AddView(target.ViewGroup);
                }

                if (_currentPage is BaseNavigationPage)
                {
                    var currentPage = (_currentPage as BaseNavigationPage).CurrentPage as BaseProductPage;
                    if (currentPage != null)
                    {
                        currentPage.SendAppearing();
                    }
                }
                else
                {
                    var currentPage = _currentPage as BaseProductPage;
                    if (currentPage != null)
                    {
                        currentPage.SendAppearing();
                    }
                }

                target.ViewGroup.Visibility = Android.Views.ViewStates.Visible;
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer LoadCurrentPage() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
        }
        /// <summary>
        /// Sends Disappearing to the same page that LoadCurrentPage would send Appearing to. It
        /// then makes the view Invisible rather than removing it, so the view is still there for
        /// the next visit.
        /// </summary>
        void UnloadCurrentPage()
        {
            try
            {
                if (_currentPage != null)
                {
                    if (_currentPage is BaseNavigationPage)
                    {
                        var currentPage = (_currentPage as BaseNavigationPage).CurrentPage as BaseProductPage;
                        if (currentPage != null)
                        {
                            currentPage.SendDisappearing();
                        }
                    }
                    else
                    {
                        var currentPage = _currentPage as BaseProductPage;
                        currentPage?.SendDisappearing();
                    }

                    var target = FormsAndroid.GetRenderer(_currentPage);
                    if (target != null)
                    {
                        target.ViewGroup.Visibility = Android.Views.ViewStates.Invisible;
                    }
                }
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer UnloadCurrentPage() ===> " + err.Message + "\n" + err.StackTrace, true);
            }        
        }
        /// <summary>
        /// A repeated position changes nothing except being recorded again. An out-of-range
        /// position throws at Children[position], and the catch leaves _lastSelectedTabIndex
        /// unchanged.
        /// </summary>
        void ShowPage(int position)
        {
            try
            {
                if (position != _lastSelectedTabIndex)
                {
                    ((MultiPage<Page>)Element).CurrentPage = ((MultiPage<Page>)Element).Children[position];

                    if (((MultiPage<Page>)Element).CurrentPage != null)
                    {
                        LoadPageContent(((MultiPage<Page>)Element).CurrentPage);
                    }
                }
                
                _lastSelectedTabIndex = position;
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer ShowPage() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
        }
        /// <summary>
        /// Releases the old element's bar and page view, builds the new element's bar and page, and
        /// wires up SetSelectedIndex so shared code can choose a tab.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<MainPage> e)
        {
            try
            {
                base.OnElementChanged(e);
                if (e.OldElement != null)
                    ClearElement();

                if (e.NewElement != null)
                {
                    InitializeElement(e.NewElement);

                    e.NewElement.SetSelectedIndex = (position, animated) => {
                        try
                        {
                            // Resetting to -1 makes the next ShowPage treat any position as new,
                            // even the tab already shown.
                            _lastSelectedTabIndex = -1;
                            _bottomBar?.SelectTabAtPosition(position, animated);
                        }
                        catch (System.Exception err)
                        {
                            DebugHelper.WriteLine("MainPageRenderer SetSelectedIndex() ===> " + err.Message + "\n" + err.StackTrace, true);
                        }
                    };
                }
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer OnElementChanged() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
		}

        void InitializeElement(MainPage newElement)
		{
            PopulateChildren(newElement);
		}
        void PopulateChildren(MainPage newElement)
        {
            try
            {
                // Any earlier bar is taken out of the view tree before a new one is made. Child 0
                // is then shown without waiting for a tap.
                _bottomBar?.RemoveFromParent();
                _bottomBar = CreateBottomBar(((MultiPage<Page>)newElement).Children);
                AddView(_bottomBar);
                LoadPageContent(0);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer PopulateChildren() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
        }

        BottomBar CreateBottomBar(System.Collections.Generic.IList<Page> children)
        {
            
			var bar = new BottomBar(Context);

			bar.SetOnTabClickListener(this);
			// Together with the NoTabletGoodness call, this keeps the tabs in fixed positions. The
			// starting active colour is dark grey, rgb(88, 89, 91).
			bar.UseFixedMode();
            bar.NoTabletGoodness(); //to prevent items claiming to the center position on tablets
            bar.SetActiveTabColor(Android.Graphics.Color.Rgb(88, 89, 91));
            PopulateBottomBarItems(bar, children);

            bar.ItemContainer.SetBackgroundColor(Android.Graphics.Color.White);
            // Lets shared code switch the active colour: true restores the dark grey, false sets
            // the low-alpha black. The true branch uses the captured bar, and the false branch
            // uses the _bottomBar field.
            Element.ChangeIcon = flag => {
                try
                {
                    if (flag)
                    {
                        bar.SetActiveTabColor(Android.Graphics.Color.Rgb(88, 89, 91));
                    }
                    else
                    {
                        _bottomBar?.SetActiveTabColor(Android.Graphics.Color.Argb(10, 0, 0, 0));
                    }
                }
                catch (System.Exception err)
                {
                    DebugHelper.WriteLine("MainPageRenderer CreateBottomBar.ChangeIcon() ===> " + err.Message + "\n" + err.StackTrace, true);
                }
            };

            return bar;
        }

        void PopulateBottomBarItems(BottomBar bar, System.Collections.Generic.IList<Page> children)
        {
            try
            {
                // Makes one tab per child, in order, so a tab's position is the child index that
                // ShowPage uses. Icon is cast to string and looked up as a drawable name. A
                // failure is only logged and leaves the bar without items.
                var items = children.Select(x => new BottomBarTab(
                    Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(Context.Resources, (string)x.Icon), x.Title));
                bar.SetItems(items.ToArray());
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer PopulateBottomBarItems() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                    ClearElement();

                base.Dispose(disposing);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer Dispose() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
		}
        /// <summary>
        /// Removes and disposes the current page's renderer and view, then the bar. Both steps sit
        /// inside the _currentPage check, so nothing is released when no page was ever loaded.
        /// </summary>
        void ClearElement()
        {
            try
            {
                _lastSelectedTabIndex = -1;
                if (_currentPage != null)
                {
                    var pageRenderer = FormsAndroid.GetRenderer(_currentPage);
                    if (pageRenderer != null)
                    {
                        pageRenderer.ViewGroup.RemoveFromParent();
                        pageRenderer.ViewGroup.Dispose();
                        pageRenderer.Dispose();
                        _currentPage = null;
                    }
                    if (_bottomBar != null)
                    {
                        _bottomBar.RemoveFromParent();
                        _bottomBar.Dispose();
                        _bottomBar = null;
                    }
                }
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("MainPageRenderer ClearElement() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
        }
    }

}
