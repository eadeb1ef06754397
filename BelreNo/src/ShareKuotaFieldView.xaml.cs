/*
 * Shows one child number in a quota-sharing list as a Xamarin.Forms view, with a number entry, a
 * two-option quota picker, a toggle and an action button. The constructor wires the events. The
 * button's text is its mode: "Set" sends an Add request through ShareQuotaService and switches to
 * "ReSet" on success, while "ReSet" only restores the initial values. Check, Uncheck, Disabled and
 * Enabled change controls through Device.BeginInvokeOnMainThread. Remove sends a Remove request
 * for the current number.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class ShareKuotaFieldView : ContentView
    {
        ActivityLayout _layout;
        public bool Checked
        {
            get
            {
                return Selector.IsToggled;
            }
        }

        public string Number
        {
            get
            {
                return MsisdnEntry.Text;
            }
        }

        public string Quota
        {
            get
            {
                // Index 0 maps to "500 MB" and any other index, including -1 for no selection, to
                // "1 GB", matching the order the items are added in the constructor.
                if (QuotaPicker.SelectedIndex == 0) return "500 MB";
                return "1 GB";
            }
        }

        public ShareKuotaFieldView(Action callback, string childMsisdn, ActivityLayout layout)
        {
            InitializeComponent();
            _layout = layout;

            MsisdnEntry.Text = childMsisdn;
            // A prefilled child number is locked, and only an empty one can be typed in.
            MsisdnEntry.IsEnabled = StringHelpers.IsEmpty(childMsisdn);

            MsisdnEntry.TextChanged += (sender, e) =>
            {
                // The button is enabled whenever the entry holds text, whatever the mode.
                ActionButton.IsEnabled = !StringHelpers.IsEmpty(MsisdnEntry.Text);
            };

            // An empty number starts in Set mode and a given one in ReSet mode. The handlers below
            // compare ActionButton.Text against these same resources to pick their branch.
            ActionButton.Text = StringHelpers.IsEmpty(MsisdnEntry.Text) ? Localization.TextResources.Set : Localization.TextResources.ReSet;

            QuotaPicker.Items.Add("500 MB");
            QuotaPicker.Items.Add("1 GB");
            QuotaPicker.SelectedIndex = 0;

            QuotaPicker.SelectedIndexChanged += (sender, e) =>
            {
                // In ReSet mode, choosing another quota re-enables the button. In Set mode, picker
                // changes leave the button's enabled state alone.
                if (ActionButton.Text == Localization.TextResources.ReSet)
                {
                    ActionButton.IsEnabled = true;
                }
            };

            Selector.Toggled += (sender, e) =>
            {
                // The toggle only notifies the owner, which can then set other rows through Check
                // or Uncheck.
                callback();
            };

            ActionButton.Clicked += async (sender, e) =>
            {

                try
                {

                    if (ActionButton.Text == Localization.TextResources.Set)
                    {
                        // The product id goes only into the analytics label. The request itself
                        // sends the size in MB, "512" for index 0 and "1024" otherwise.
                        var productId = QuotaPicker.SelectedIndex == 0 ? "64083" : "36347";

                        var gaTry = $"parent:{App.Identity.Msisdn}, child:{MsisdnEntry.Text}, quota:{productId}";
                        var gaEventName = $"Share Quota - SET";

                        GoogleAnalyticService.TrackEvent(this, "User", gaEventName, gaTry);

                        var respond = await ShareQuotaService.UpdateChild(MsisdnEntry.Text, QuotaPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Add);

                        // A null response or a false Status both show the generic failure dialog.
                        if (respond != null && respond.Status)
                        {
                            if (!StringHelpers.IsEmpty(respond.Message))
                            {
                                ViewHelpers.ShowDialog(App.Root.RootDetail.CurrentPage, respond.Message, null, false);
                            }
                            // On success the number is locked and the button disabled until the
                            // user changes the quota or the text.
                            MsisdnEntry.IsEnabled = false;
                            ActionButton.IsEnabled = false;
                            ActionButton.Text = Localization.TextResources.ReSet;
                        }
                        else
                        {
                            ViewHelpers.ShowDialog(App.Root.RootDetail.CurrentPage, Localization.TextResources.RequrestFailed, null, false);
                        }
                    }
                    else if (ActionButton.Text == Localization.TextResources.ReSet)
                    {
                        // No request is sent here. This restores the constructor's number and
                        // first quota, and the TextChanged handler then recomputes whether the
                        // button is enabled.
                        MsisdnEntry.Text = childMsisdn;
                        QuotaPicker.SelectedIndex = 0;
                    }

                }
                catch (Exception)
                {
                    // Failures from analytics or the service call end here with the generic
                    // failure dialog.
                    ViewHelpers.ShowDialog(App.Root.RootDetail.CurrentPage, Localization.TextResources.RequrestFailed, null, false);
                }

            };

        }

        //For Android Cross Thread Issue
        public void Check()
        {
            // The toggle is set on the main thread, so Check can be called from a background
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                Selector.IsToggled = true;
            });
        }

        //For Android Cross Thread Issue
        public void Disabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MsisdnEntry.IsEnabled = false;
                QuotaPicker.IsEnabled = false;
                ActionButton.Text = Localization.TextResources.ReSet;
            });
        }

        //For Android Cross Thread Issue
        public void Enabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MsisdnEntry.IsEnabled = true;
                QuotaPicker.IsEnabled = true;
                ActionButton.Text = Localization.TextResources.Set;
            });
        }

        //For Android Cross Thread Issue
        public void Uncheck()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Selector.IsToggled = false;
            });
        }

        /// <summary>
        /// Being async void, callers cannot await this, so exceptions are caught inside. An empty
        /// number does nothing. The quota code is derived as in the Set path.
        /// </summary>
        public async void Remove()
        {
            try
            {

                if (!StringHelpers.IsEmpty(MsisdnEntry.Text))
                {
                    var gaTry = $"parent:{App.Identity.Msisdn}, child:{MsisdnEntry.Text}";
                    var gaEventName = $"Share Quota - DELETE";

                    GoogleAnalyticService.TrackEvent(this, "User", gaEventName, gaTry);

                    var respond = await ShareQuotaService.UpdateChild(MsisdnEntry.Text, QuotaPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Remove);

                    if (respond != null && respond.Status)
                    {
                        if (!StringHelpers.IsEmpty(respond.Message))
                        {
                            ViewHelpers.ShowDialog(App.Root.RootDetail.CurrentPage, respond.Message, null, false);
                        }
                        // On success the row is cleared and the picker reset, but the button text
                        // and toggle keep their state.
                        MsisdnEntry.IsEnabled = false;
                        MsisdnEntry.Text = string.Empty;
                        QuotaPicker.SelectedIndex = 0;
                    }
                    else
                    {
                        ViewHelpers.ShowDialog(App.Root.RootDetail.CurrentPage, Localization.TextResources.RequrestFailed, null, false);
                    }
                }
            }
            catch (Exception)
            {
                ViewHelpers.ShowDialog(App.Root.RootDetail.CurrentPage, Localization.TextResources.RequrestFailed, null, false);
            }
        }
    }
}
