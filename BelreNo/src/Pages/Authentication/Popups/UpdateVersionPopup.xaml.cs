/*
 * Shows an update prompt that only relays the user's choice, calling the update or ignore callback
 * supplied by the caller. It shows labelNo depending on the update type and keeps the back button
 * from closing the popup.
 */
using BelreNo.Utils.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentication.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateVersionPopup : PopupPage
    {
        #region Property

        private readonly System.Action actionUpdate;
        private readonly System.Action actionIgnore;
        #endregion

        #region Constructor

        public UpdateVersionPopup(VersionUpdateType type, System.Action actionUpdate, System.Action actionIgnore)
        {
            InitializeComponent();
            this.actionUpdate = actionUpdate;
            this.actionIgnore = actionIgnore;
            // labelNo stays visible for every update type except MajorUpdate.
            labelNo.IsVisible = type != VersionUpdateType.MajorUpdate;
        }

        #endregion

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the back button does not close
            // the popup.
            return true;
        }

        private void OnNoClicked(object sender, System.EventArgs e)
        {
            // The null check makes a missing callback a no-op.
            actionIgnore?.Invoke();
        }

        private void OnUpdateClicked(object sender, System.EventArgs e)
        {
            actionUpdate?.Invoke();
        }
    }
}
