/*
 * Runs a step-by-step guide over the screen: each ShowStep call draws an outline around one target
 * area, places a message panel above or below it and advances the page indicator. The view
 * overload works out the target's position from its parent chain, while the manual overload takes
 * coordinates directly. Both overloads hand off to DrawShowCase, which builds the path geometry
 * and may scroll the supplied ScrollView and redraw if the panel would not fit. The Skip and Next
 * buttons complete the current step's task, so the caller calls ShowStep and then awaits Result,
 * once per step.
 */
using BelreNo.Controls.Bases;
using BelreNo.Localization;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ScrollView = Xamarin.Forms.ScrollView;
using Xamarin.Forms.Shapes;

namespace BelreNo.Pages.Dashboard.Popups
{
    public partial class StepHelperPopup : PopupPage
    {
        /// <summary>
        /// Returns the task of the most recent ShowStep call, so read it after ShowStep; before the
        /// first call the source is still null.
        /// </summary>
        public Task<StepCondition> Result => taskCompletionSource.Task;
        private readonly double widthScreen;
        private readonly double heightScreen;
        private readonly ScrollView scrollView;
        private TaskCompletionSource<StepCondition> taskCompletionSource;
        /// <summary>
        /// Index of the step on screen; it starts at -1 so the first DrawShowCase call moves it to
        /// 0.
        /// </summary>
        private int position = -1;

        /// <summary>
        /// length is the number of steps; it fills the indicator with the items 0 to length-1, and
        /// the last of these later marks the final step.
        /// </summary>
        public StepHelperPopup(int length, ScrollView scrollView)
        {
            try
            {
                InitializeComponent();
                this.scrollView = scrollView;
                // Converts pixels to device-independent units, so 1080 px at density 3 gives 360.
                widthScreen = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
                heightScreen = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
                List<int> itemSource = new();
                for (int i = 0; i < length; i++)
                {
                    itemSource.Add(i);
                }
                indicatorView.ItemsSource = itemSource;
            }
            catch (Exception e)
            {
                Logger.SendExecption(e);
            }
        }

        /// <summary>
        /// Show step help for view
        /// </summary>
        /// <param name="additionalSize"> add 10 points extra space</param>
        public void ShowStep(View view, string message, double additionalSize = 0, double cornerRadius = 0)
        {
            try
            {
                // Each step gets a new source, so the Skip or Next result applies only to this
                // step.
                taskCompletionSource = new TaskCompletionSource<StepCondition>();
                Thickness safeArea = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
                // Any nonzero value grows by 10 and only moves the target up, so 5 shifts y up by
                // 15 and 0 leaves y unchanged.
                if (additionalSize != 0) additionalSize += 10;
                double y = view.Y;
                double x = view.X;
                var parent = view.ParentView;
                // Adds the offset of every ancestor to get the view's position relative to the
                // root.
                while (parent != null)
                {
                    y += parent.Y;
                    x += parent.X;
                    parent = parent.ParentView;
                }
                y = y - safeArea.Top - additionalSize;
                DrawShowCase(view.Height, view.Width, x, y, message, cornerRadius);
            }
            catch (Exception e)
            {
                Logger.SendExecption(e);
            }
        }

        /// <summary>
        /// manual show step help for view
        /// </summary>
        public void ShowStep(double height, double width, double x, double y, string message, View customView = null, bool safeAreaVertical = false, double cornerRadius = 0)
        {
            try
            {
                taskCompletionSource = new TaskCompletionSource<StepCondition>();
                Thickness safeArea = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
                // VerticalThickness is the top inset plus the bottom inset.
                if (safeAreaVertical) y -= safeArea.VerticalThickness;
                // The custom view is not cleared here, so its HeightRequest still shifts the panel
                // on later steps.
                if (customView != null) layoutCustomView.Content = customView;
                DrawShowCase(height, width, x, y, message, cornerRadius);
            }
            catch (Exception e)
            {
                Logger.SendExecption(e);
            }

        }
        private async void DrawShowCase(double viewHeight, double viewWidth, double x, double y, string message, double cornerRadius = 0)
        {
            try
            {
                position++;
                indicatorView.Position = position;
                labelMessage.Text = message;
                double middleView = y + viewHeight / 2;
                double lastX = x;

                // Traces the screen rectangle, then a bridge along the target's vertical middle to
                // a rounded rectangle around the target, then back to the left edge.
                string path = $"M 0 0 L {widthScreen} 0 L {widthScreen} {heightScreen} L 0 {heightScreen} ";
                path += $"L 0 {middleView} L {x} {middleView} L {x} {y + cornerRadius} Q {x} {y} {x + cornerRadius} {y} ";
                path += $"L {x + viewWidth - cornerRadius} {y} Q {x + viewWidth} {y} {x + viewWidth} {y + cornerRadius} ";
                path += $"L {x + viewWidth} {y + viewHeight - cornerRadius} Q {x + viewWidth} {y + viewHeight} {x + viewWidth - cornerRadius} {y + viewHeight} ";
                path += $"L {x + cornerRadius} {y + viewHeight} Q {x} {y + viewHeight} {x} {y + viewHeight - cornerRadius} ";
                path += $"L {lastX} {middleView} L 0 {middleView} Z";
                // Interpolation uses the current culture, so "12,5" becomes "12.5" and can be read
                // by the invariant-culture converter.
                path = path.Replace(',', '.');
                showCaseView.Data = (Geometry)new PathGeometryConverter().ConvertFromInvariantString(path);

                double sizeBottom = heightScreen - y;
                double heightCustomView = layoutCustomView.Content?.HeightRequest ?? 0;

                // The panel goes below the target when there is more space below its top edge than
                // above it.
                if (sizeBottom > y)
                {
                    double verticalSize = layoutInfo.Height + y + viewHeight;
                    if (verticalSize > heightScreen)
                    {
                        // Undoes this call's increment, because the recursive call increments
                        // again.
                        position--;
                        double sizeOutOfBound = verticalSize - heightScreen;
                        await scrollView.ScrollToAsync(0, scrollView.ScrollY + sizeOutOfBound, true);
                        // With a screen height of 800, y of 300, a target 100 high and a panel 450
                        // high, the total of 850 is 50 too many, so the view scrolls by 50 and the
                        // target is redrawn at y 250.
                        DrawShowCase(viewHeight, viewWidth, x, y - sizeOutOfBound, message, cornerRadius);
                        return;
                    }
                    else
                    {
                        topPointer.Opacity = 1;
                        topPointer.TranslationX = lastX + viewWidth / 2;
                        layoutInfo.TranslationY = y + viewHeight + heightCustomView - 10;
                    }
                }
                else
                {
                    bottomPointer.Opacity = 1;
                    bottomPointer.TranslationX = lastX + viewWidth / 2;
                    layoutInfo.TranslationY = y - layoutInfo.Height - heightCustomView + 10;
                }
                layout.Opacity = 1;
                layoutInfo.Opacity = 1;
                // On the last step, Skip is hidden and Next reads Begin, and OnNextClicked then
                // reports Exit.
                if (position == indicatorView.Count - 1)
                {
                    buttonSkip.IsVisible = false;
                    buttonNext.Text = TextResources.Begin;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e);
            }
        }

        private void OnSkipClicked(object sender, EventArgs e)
        {
            // TrySetResult does not throw if the step's task has already been completed.
            taskCompletionSource?.TrySetResult(StepCondition.Exit);
        }

        private void OnNextClicked(object sender, EventArgs e)
        {
            try
            {
                // Both pointers are cleared because either one may have been shown for this step.
                bottomPointer.Opacity = 0;
                topPointer.Opacity = 0;
                layout.Opacity = 0;
                layoutInfo.Opacity = 0;
                if (position == indicatorView?.Count - 1)
                {
                    taskCompletionSource?.TrySetResult(StepCondition.Exit);
                }
                else
                {
                    taskCompletionSource?.TrySetResult(StepCondition.Next);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }

        }
    }
}
