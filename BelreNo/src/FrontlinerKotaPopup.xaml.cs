/*
 * Shows a popup with an image, a message, an optional extra message and either one confirm button
 * or a confirm and negative pair. Each constructor fills the shared labels and reveals one button
 * layout. The click handlers run the actions stored at construction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerKotaPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        readonly System.Action _positiveAction;
        /// <summary>
        /// Only the two-button constructor sets this, so in the one-button form it stays null and
        /// KembaliClicked does nothing.
        /// </summary>
        readonly System.Action _negativeAction;

        public FrontlinerKotaPopup(string message, string positiveText, System.Action positiveAction, string imgSource, string additional = null)
        {
            InitializeComponent();

            imgPopup.Source = imgSource;

            lblMessage.Text = message;
            lblMessageAdditional.Text = additional;
            // The extra label is hidden when StringHelpers.IsEmpty reports the text empty, as for
            // the default null.
            lblMessageAdditional.IsVisible = !StringHelpers.IsEmpty(additional);

            positiveButton2.Text = positiveText;
            _positiveAction = positiveAction;



            // Only this layout, which holds positiveButton2, is made visible here.
            layoutButton2.IsVisible = true;
        }

        public FrontlinerKotaPopup(string message, string positiveText, System.Action positiveAction, string negativeText, System.Action negativeAction, string imgSource, string additional = null)
        {
            InitializeComponent();

            imgPopup.Source = imgSource;
            lblMessage.Text = message;
            lblMessageAdditional.Text = additional;
            lblMessageAdditional.IsVisible = !StringHelpers.IsEmpty(additional);

            positiveButton1.Text = positiveText;
            negativeButton1.Text = negativeText;
            _positiveAction = positiveAction;
            _negativeAction = negativeAction;



            // Reveals the layout holding positiveButton1 and negativeButton1.
            layoutButton1.IsVisible = true;
        }

        void KembaliClicked(object sender, EventArgs e)
        {
            _negativeAction?.Invoke();
        }

        void ConfirmClicked(object sender, EventArgs e)
        {
            // The handler only runs the stored action, and the null check lets a null
            // positiveAction pass without error.
            _positiveAction?.Invoke();
        }
    }
}
