/*
 * Adds two view helpers: one shows a label's text in upper case at a fixed height, the other wires
 * a single tap handler that ignores taps while a previous tap is settling.
 */
namespace BelreNo.Models
{
    using System.Threading.Tasks;

    using BelreNo.Services;
    using Xamarin.Forms;

    public static class ViewExtensions
    {
        /// <summary>
        /// When StringHelpers.IsEmpty reports Text empty, the label keeps its previous text, height
        /// and alignment. Otherwise the culture-sensitive upper-case text is shown 30 units high
        /// and vertically centred.
        /// </summary>
        public static void ToUpper(this Label label, string Text)
        {
            if(!StringHelpers.IsEmpty(Text))
            {
                label.Text = Text.ToUpper();
                label.HeightRequest = 30;
                label.VerticalTextAlignment = TextAlignment.Center;
            }
            
        }
        public static void AddTapGesture(this View view, System.Action action)
        {
            // Clearing first makes repeated calls replace the handler instead of stacking several,
            // but it also drops any recognizers added elsewhere.
            view.GestureRecognizers.Clear();
            view.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // The view is disabled while action runs and for 100 ms after, so a quick
                    // double tap fires action once. If action throws, the re-enable step is
                    // skipped and the view stays disabled.
                    if (view.IsEnabled)
                    {
                        view.IsEnabled = false;
                        action();
                        await Task.Delay(100);
                        view.IsEnabled = true;
                    }
                })
            });
        }
    }
}
