/*
 * Loops a shimmer on bdGradient by moving its AnchorY from 0.1 to 0.9 and back, one second per
 * leg, then calling itself again. The loop stops while the view is hidden or its page has
 * disappeared, and restarts when the page appears or IsVisible turns true.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShimmerView : Frame
    {
        /// <summary>
        /// Stops a second loop from starting while one runs, since Appearing and IsVisible changes
        /// can each call AnimateBackground.
        /// </summary>
        private bool isRunning = false;
        private bool isPageShown = true;
        private Page page;
        private readonly Action<double> forward;
        private readonly Action<double> backward;

        public ShimmerView()
        {
            InitializeComponent();

            forward = input => bdGradient.AnchorY = input;
            backward = input => bdGradient.AnchorY = input;

            AnimateBackground();
        }

        private async void AnimateBackground()
        {
            // The page lookup is retried on each cycle because the constructor runs this before
            // the view may have a Parent.
            if (page == null)
                AttachToPage();

            if (!IsVisible || isRunning || !isPageShown)
                return;

            isRunning = true;

            bdGradient.Animate("forward", forward, 0.1, 0.9, 16, 1000, Easing.SinIn);

            // The wait matches the 1000 ms animation, so the backward leg starts only after the
            // forward leg ends.
            await Task.Delay(1000);

            bdGradient.Animate("backward", backward, 0.9, 0.1, 16, 1000, Easing.SinIn);

            await Task.Delay(1000);

            isRunning = false;

            AnimateBackground();
        }

        private void AttachToPage()
        {
            Element element = Parent;
            while (element != null && !(element is Page))
                element = element.Parent;

            page = element as Page;
            if (page == null)
                return;

            page.Appearing += (s, e) => { isPageShown = true; AnimateBackground(); };
            page.Disappearing += (s, e) => isPageShown = false;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "IsVisible" && IsVisible)
                AnimateBackground();
        }
    }
}
