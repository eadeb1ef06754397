/*
 * Hosts the tab pages of a MainCallPage behind a BottomBar laid out at the bottom of the view. Tab
 * clicks flow through OnTabSelected to ShowPage, which switches Element.CurrentPage and hands the
 * page to LoadPageContent(Page). That method hides the old page's native view and creates, or
 * reuses and shows, the new one. Renderers of visited pages stay attached as hidden children, so
 * each page keeps its native view across switches. OnLayout places the bar and sizes only the
 * current page to the space above it. Each step catches and logs its own exceptions instead of
 * throwing.
 */
using BottomNavigationBar;
using BottomNavigationBar.Listeners;
using BelreNo;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Views;
using System;
using Android.Graphics;
using Android.Support.V7.Widget;
using System.Linq;
using BelreNo.Droid;
using System.Collections.Generic;

[assembly: ExportRenderer(typeof(MainCallPage), typeof(MainCallPageRenderer))]
namespace BelreNo.Droid
{
    class MainCallPageRenderer : VisualElementRenderer<MainCallPage>, IOnTabClickListener
    {
        private BottomBar _bottomBar;
        private Page _currentPage;
        /// <summary>
        /// -1 means no tab has been shown yet, so the first ShowPage call always loads its page.
        /// </summary>
        private int _lastSelectedTabIndex = -1;

        public MainCallPageRenderer()
        {
            // Turned off so child pages are not packaged automatically; LoadCurrentPage creates
            // and adds each page's renderer itself.
            AutoPackage = false;
        }

        public void OnTabSelected(int position)
        {
            LoadPageContent(position);
        }

        /// <summary>
        /// Tapping the tab that is already shown does nothing.
        /// </summary>
        public void OnTabReSelected(int position)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MainCallPage> e)
        {
            try
            {
                base.OnElementChanged(e);

                // The old element's page view and bar are released before the new element builds
                // its own.
                if (e.OldElement != null)
                {
                    ClearElement(e.OldElement);
                }

                if (e.NewElement != null)
                {
                    InitializeElement(e.NewElement);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererOnElementChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Native views are released only on an explicit dispose, before the base renderer
                // tears down.
                if (disposing)
                {
                    ClearElement(Element);
                }

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererDispose() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                if (Element == null)
                {
                    return;
                }

                // Layout can run before PopulateChildren has created the bar, and then there is
                // nothing to place.
                if (_bottomBar == null)
                {
                    return;
                }

                // determines the height of the tabs on the bottom and lays them out accordingly
                var right = r - l;
                var bottom = b - t;

                // The bar is measured twice: first with a height of at most the whole view to
                // learn its item container's natural height, then at exactly that height. Example:
                // a 1080x1920 view whose item container measures 168 places the bar from 0,1752 to
                // 1080,1920.
                var actionBarToBottomTabSpec = MeasureSpec.MakeMeasureSpec(right, MeasureSpecMode.Exactly);
                var actionBarToBottomTabsSpec = MeasureSpec.MakeMeasureSpec(bottom, MeasureSpecMode.AtMost);

                _bottomBar.Measure(actionBarToBottomTabSpec, actionBarToBottomTabsSpec);

                actionBarToBottomTabSpec = MeasureSpec.MakeMeasureSpec(right, MeasureSpecMode.Exactly);
                actionBarToBottomTabsSpec = MeasureSpec.MakeMeasureSpec(_bottomBar.ItemContainer.MeasuredHeight, MeasureSpecMode.Exactly);

                _bottomBar.Measure(actionBarToBottomTabSpec, actionBarToBottomTabsSpec);

                var bottomTabsHeight = _bottomBar.ItemContainer.MeasuredHeight;

                _bottomBar.Layout(0, bottom - bottomTabsHeight, right, bottom);
                // End of layout bottom tabs

                // Custom UI for bottom tab
                for (var i = 0; i < _bottomBar.ItemContainer.ChildCount; i++)
                {
                    var viewBottomTab = _bottomBar.ItemContainer.GetChildAt(i);
                    if (viewBottomTab != null)
                    {
                        AppCompatImageView icon = viewBottomTab.FindViewById<AppCompatImageView>(BottomNavigationBar.Resource.Id.bb_bottom_bar_icon);

                        icon.SetScaleType(Android.Widget.ImageView.ScaleType.FitCenter);
                        icon.ScaleX = 0.5f;
                        icon.ScaleY = 0.5f;
                        // The selected tab's icon is fully opaque, while the others draw at 127 of
                        // 255.
                        icon.ImageAlpha = i == _bottomBar.CurrentTabPosition ? 255 : 127; // 50%

                        // Top padding is two thirds of the gap that would centre the icon, using
                        // integer division. A 168 container and a 96 icon give 84 - 48 = 36, so 24
                        // pixels.
                        var headerSpacing = _bottomBar.ItemContainer.MeasuredHeight / 2 - icon.MeasuredHeight / 2;

                        viewBottomTab.SetPadding(0, headerSpacing / 3 * 2, 0, 0);

                        // Hide title
                        viewBottomTab.FindViewById<AppCompatTextView>(BottomNavigationBar.Resource.Id.bb_bottom_bar_title).Visibility = ViewStates.Gone;

                    }
                }

                // set content page size
                var density = Android.Content.Res.Resources.System.DisplayMetrics.Density;
                var width = right / density;
                var height = (bottom - bottomTabsHeight) / density;

                // Only the visible page is measured and laid out; hidden page views keep their
                // last layout.
                if (_currentPage != null)
                {
                    var currentPageRenderer = _currentPage.GetRenderer();

                    currentPageRenderer.Element.Measure(width, height);
                    currentPageRenderer.Element.Layout(new Xamarin.Forms.Rectangle(0, 0, width, height));
                    currentPageRenderer.UpdateLayout();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererOnLayout() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private void InitializeElement(MainCallPage element)
        {
            PopulateChildren(element);
        }
        private void PopulateChildren(MainCallPage element)
        {
            try
            {
                // Rebuilding removes any earlier bar from this view, so two bars are never
                // attached.
                if (_bottomBar != null)
                {
                    _bottomBar.RemoveFromParent();
                }

                // create bottom tabs

                _bottomBar = CreateBottomBar(element.Children);

                this.AddView(_bottomBar);

                // Tab 2 opens first, so the page needs at least three children or ShowPage logs an
                // index error. If selecting the tab raises OnTabSelected, ShowPage finds index 2
                // already recorded and does nothing.
                LoadPageContent(2);
                _bottomBar.SelectTabAtPosition(2, false);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererPopulateChildren() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        private void ClearElement(MainCallPage element)
        {
            try
            {
                _lastSelectedTabIndex = -1;

                // Everything here, including releasing the bar, runs only when a page has been
                // loaded.
                if (_currentPage != null)
                {
                    var pages = element != null ? element.Children.Union(new[] { _currentPage }) : new[] { _currentPage };
                    foreach (var page in pages)
                    {
                        var pageRenderer = page.GetRenderer();
                        if (pageRenderer != null)
                        {
                            pageRenderer.ViewGroup.RemoveFromParent();
                            pageRenderer.ViewGroup.Dispose();
                            pageRenderer.Dispose();
                        }
                    }

                    _currentPage = null;

                    if (_bottomBar != null)
                    {
                        _bottomBar.RemoveFromParent();
                        _bottomBar.Dispose();
                        _bottomBar = null;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererClearElement() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// If setup fails part-way, the bar is still returned as far as it was configured, so
        /// PopulateChildren always has a view to add.
        /// </summary>
        private BottomBar CreateBottomBar(IEnumerable<Page> pageIntents)
        {
            var itemContainer = new BottomBar(Context);
            try
            {
                // This renderer receives tab clicks, and they drive page switching through
                // OnTabSelected.
                itemContainer.SetOnTabClickListener(this);

                itemContainer.UseFixedMode();
                itemContainer.NoTabletGoodness();
                // Alpha 10 of 255 gives the selected tab a faint dark tint over the white
                // container set below.
                itemContainer.SetActiveTabColor(Android.Graphics.Color.Argb(10, 0, 0, 0));
                itemContainer.SetFixedInactiveIconColor(new Android.Graphics.Color(0,0,0));
                // PopulateBottomBarItems
                PopulateBottomBarItems(itemContainer, pageIntents);

                itemContainer.ItemContainer.SetBackgroundColor(Android.Graphics.Color.White);

                return itemContainer;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererCreateBottomBar() ===> " + ex.Message + "\n" + ex.StackTrace, true);

                return itemContainer;
            }
        }

        private void PopulateBottomBarItems(BottomBar bar, IEnumerable<Page> pages)
        {
            try
            {
                // There is one tab per page in Children order, so a tab position is also an index
                // into Element.Children. Each icon comes from the page's Icon through
                // ResourceManager.GetDrawable.
                var bottomBarItems = pages.Select(x => new BottomBarTab(ResourceManager.GetDrawable(this.Context.Resources, x.Icon), x.Title));
                bar.SetItems(bottomBarItems.ToArray());
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererPopulateBottomBarItems() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private void LoadPageContent(int position)
        {
            ShowPage(position);
        }

        private void ShowPage(int position)
        {
            try
            {
                // Re-selecting the recorded index skips loading, but the index is stored either
                // way.
                if (position != _lastSelectedTabIndex)
                {
                    // An index outside Children throws here and is only logged, leaving the shown
                    // page unchanged.
                    Element.CurrentPage = Element.Children[position];

                    if (Element.CurrentPage != null)
                    {
                        LoadPageContent(Element.CurrentPage);
                    }
                }
                _lastSelectedTabIndex = position;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererShowPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private void LoadPageContent(Page page)
        {
            try
            {
                UnloadCurrentPage();
                _currentPage = page;
                LoadCurrentPage();
                // Set again so that CurrentPage matches the page that was actually loaded.
                Element.CurrentPage = _currentPage;
            }
            catch(Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererLoadPageContent() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private void LoadCurrentPage()
        {
            try
            {
                var currentPageRenderer = _currentPage.GetRenderer();

                // On the first visit, the renderer is created, attached to the page and its view
                // added as a child of this one. Later visits reuse it and only send Appearing to a
                // BaseProductPage.
                if (currentPageRenderer == null)
                {
                    currentPageRenderer = Platform.CreateRenderer(_currentPage);
                    Platform.SetRenderer(_currentPage, currentPageRenderer);

                    this.AddView(currentPageRenderer.ViewGroup);
                }
                else
                {
                    (_currentPage as BaseProductPage)?.SendAppearing();
                }

                // This is needed because UnloadCurrentPage left a reused view invisible.
                currentPageRenderer.ViewGroup.Visibility = ViewStates.Visible;
            }
            catch(Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererLoadCurrentPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        private void UnloadCurrentPage()
        {
            try
            {
                if (_currentPage != null)
                {
                    (_currentPage as BaseProductPage)?.SendDisappearing();

                    var currentPageRenderer = _currentPage.GetRenderer();
                    if (currentPageRenderer != null)
                    {
                        // The view is made invisible rather than removed, so it and its state stay
                        // attached for the next visit.
                        currentPageRenderer.ViewGroup.Visibility = ViewStates.Invisible;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MainCallPageRendererUnloadCurrentPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }


    }
}
