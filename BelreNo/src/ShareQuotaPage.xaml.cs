/*
 * Drives a screen where the user shares part of their data quota with up to three phone numbers,
 * one per row, each row having a number entry, a size picker, a set button and a checkbox. The set
 * handlers check the typed number and ask for confirmation in a popup. They then call
 * ShareQuotaService.UpdateChild to add the share, first removing the earlier one when the row was
 * already set. Success locks the entry and relabels the button ReSet. The shared Position field
 * records which row is highlighted; only Highligher writes it, and the single delete button reads
 * it to choose which row's share to remove. Every service call turns the picker choice into a size
 * string, index 0 giving "512" and any other index "1024".
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using BelreNo.Localization;
using BelreNo.Controls.Popups;

namespace BelreNo
{
    public partial class ShareQuotaPage : ContentPage
    {
        /// <summary>
        /// Row currently highlighted, 1 to 3, set only by Highligher. It starts at 0, so the delete
        /// handler matches no branch and does nothing until a row has been selected.
        /// </summary>
        int Position;
        /// <summary>
        /// The two picker labels. LoadStaticData adds them in this order, so index 0 is this value
        /// and is sent as "512", while index 1 is SecondValue_ForPicker and is sent as "1024".
        /// </summary>
        string FirstValue_ForPicker = "500 Mb";
        string SecondValue_ForPicker = "1 GB";

        /// <summary>
        /// Hides the navigation bar, makes the page its own binding context, queues the padding,
        /// picker and label setup, and attaches the checkbox taps. Any exception during this setup
        /// is logged through DebugHelper and swallowed, so the page can open only partly set up
        /// instead of failing.
        /// </summary>
        public ShareQuotaPage(UserPackage data)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                BindingContext = this;
                // Resizes the delete button on every size change. Its width is 21% of the page
                // width on platforms other than Android and 23% on Android, and its height is
                // always half the width. For a 400-unit-wide page this gives 84 by 42, or 92 by 46
                // on Android.
                SizeChanged += (sender, args) =>
                {
                    DeleteRowEntryButton.WidthRequest = Device.RuntimePlatform != Device.Android ? this.Width * 0.21 : this.Width * 0.23;
                    DeleteRowEntryButton.HeightRequest = DeleteRowEntryButton.WidthRequest / 2;
                };

                // UIAdjustment and LoadStaticData only queue their work with
                // BeginInvokeOnMainThread, so the controls are filled in after this constructor
                // returns, not during the call.
                UIAdjustment();
                LoadStaticData();
                CheckBoxGestureRecognizer();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ShareQuotaPage ShareQuotaPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Parameterless form that passes null to the main constructor.
        /// </summary>
        public ShareQuotaPage() : this(null)
        {
        }

        /// <summary>
        /// Gives each row's picker the same two choices with the first one selected, and sets the
        /// localized Set and Delete labels. The Set label matters beyond display: the row handlers
        /// compare the button text with TextResources.ReSet to decide whether an earlier share must
        /// be removed first, so a button reading Set means a plain add.
        /// </summary>
        void LoadStaticData()
        {
            // Populate Dropdown list and set first item
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    FirstRowEntryPicker.Items.Add(FirstValue_ForPicker);
                    FirstRowEntryPicker.Items.Add(SecondValue_ForPicker);
                    // Index 0 makes a fresh row default to the smaller size, which the handlers
                    // send as "512".
                    FirstRowEntryPicker.SelectedIndex = 0;

                    SecondRowEntryPicker.Items.Add(FirstValue_ForPicker);
                    SecondRowEntryPicker.Items.Add(SecondValue_ForPicker);
                    SecondRowEntryPicker.SelectedIndex = 0;

                    ThirdRowEntryPicker.Items.Add(FirstValue_ForPicker);
                    ThirdRowEntryPicker.Items.Add(SecondValue_ForPicker);
                    ThirdRowEntryPicker.SelectedIndex = 0;

                    FirstRowEntryButton.Text = TextResources.Set;
                    SecondRowEntryButton.Text = TextResources.Set;
                    ThirdRowEntryButton.Text = TextResources.Set;

                    DeleteRowEntryButton.Text = TextResources.Delete;
                }
                catch(Exception ex)
                {
                    DebugHelper.WriteLine("ShareQuotaPage LoadStaticData() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }
            });
        }

        /// <summary>
        /// Pads the three row sub-containers with 7 on every side on platforms other than Android.
        /// On Android they get 2 on the left and right and nothing above or below.
        /// </summary>
        void UIAdjustment()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    FirstRowEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7) : new Thickness(2, 0, 2, 0);
                    SecondRowEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7) : new Thickness(2, 0, 2, 0);
                    ThirdRowEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7) : new Thickness(2, 0, 2, 0);
                }
                catch(Exception ex)
                {
                    DebugHelper.WriteLine("ShareQuotaPage UIAdjustment() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }
            });
        }

        /// <summary>
        /// Marks one row as selected: stores it in Position, checks its checkbox and paints its
        /// container in the theme colour, then unchecks the other two and makes their containers
        /// transparent. A value other than 1, 2 or 3 changes nothing, Position included. Because
        /// the work is queued on the main thread, Position keeps its old value until the queued
        /// action runs.
        /// </summary>
        void Highligher(int row)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (row == 1)
                    {
                        Position = 1;
                        FirstRowEntry_CheckBox.Check();
                        FirstRowEntryContainer.BackgroundColor = Constant.COLOR_THEME;

                        SecondRowEntry_CheckBox.Uncheck();
                        SecondRowEntryContainer.BackgroundColor = Color.Transparent;

                        ThirdRowEntry_CheckBox.Uncheck();
                        ThirdRowEntryContainer.BackgroundColor = Color.Transparent;
                    }
                    else if (row == 2)
                    {
                        Position = 2;
                        SecondRowEntry_CheckBox.Check();
                        SecondRowEntryContainer.BackgroundColor = Constant.COLOR_THEME;

                        FirstRowEntry_CheckBox.Uncheck();
                        FirstRowEntryContainer.BackgroundColor = Color.Transparent;

                        ThirdRowEntry_CheckBox.Uncheck();
                        ThirdRowEntryContainer.BackgroundColor = Color.Transparent;
                    }
                    else if (row == 3)
                    {
                        Position = 3;
                        ThirdRowEntry_CheckBox.Check();
                        ThirdRowEntryContainer.BackgroundColor = Constant.COLOR_THEME;

                        FirstRowEntry_CheckBox.Uncheck();
                        FirstRowEntryContainer.BackgroundColor = Color.Transparent;

                        SecondRowEntry_CheckBox.Uncheck();
                        SecondRowEntryContainer.BackgroundColor = Color.Transparent;
                    }
                }
                catch(Exception ex)
                {
                    DebugHelper.WriteLine("ShareQuotaPage Highligher() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }
            });
        }

        /// <summary>
        /// Removes the share of the highlighted row after the user confirms. The button is disabled
        /// while the popup is pushed and enabled again once that await completes.
        /// </summary>
        async void DeleteRowTapGestureRecognizer(object sender, EventArgs e)
        {
            try
            {
                DeleteRowEntryButton.IsEnabled = false;

                // A row counts only if its entry has text, so tapping delete with an empty row
                // selected goes straight to re-enabling the button.
                if (Position == 1 && !StringHelpers.IsEmpty(FirstRowEntry.Text))
                {
                    {
                        // The popup's Yes callback does the removal; the outer await covers only
                        // the pushing of the popup.
                        await Navigation.PushPopupAsync(new AlertPopup(TextResources.ClearThisRow, "", TextResources.Yes, async () =>
                        {
                            // start loading
                            await this.LoadingStartAsync(TextResources.PleaseWait);

                            // Removal sends the entry's number together with the size currently
                            // chosen in that row's picker, mapped from index 0 to "512" and from
                            // any other index to "1024".
                            ShareQuotaResponse result = await ShareQuotaService.UpdateChild(FirstRowEntry.Text, FirstRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Remove);

                            // The loading overlay is closed before the result is examined, so any
                            // dialog or toast appears without it.
                            await this.LoadingFinishAsync(null);

                            // A null result is reported as a failed request, while a result with
                            // Status false shows the server's message in a dialog.
                            if (result != null)
                            {
                                if (result.Status)
                                {
                                    // On success the row returns to its first state: the entry is
                                    // editable and empty, the button reads Set so the next tap is
                                    // a plain add, and the picker is back on the first size.
                                    FirstRowEntry.IsEnabled = true;
                                    FirstRowEntry.Text = "";

                                    FirstRowEntryButton.Text = TextResources.Set;
                                    FirstRowEntryPicker.SelectedIndex = 0;

                                    // Only this success path shows the Deleted toast.
                                    App.Toast.SendToast(TextResources.Deleted);
                                }
                                else
                                {
                                    await this.ShowDialog(result.Message);
                                }
                            }
                            else
                            {
                                await this.ShowDialog(TextResources.RequrestFailed);
                            }
                        }, TextResources.No, () =>
                        {
                            // Declining leaves the row and its share untouched.
                            return;
                        }), true);
                    }
                }
                else if (Position == 2 && !StringHelpers.IsEmpty(SecondRowEntry.Text))
                {
                    {
                        await Navigation.PushPopupAsync(new AlertPopup(TextResources.ClearThisRow, "", TextResources.Yes, async () =>
                        {
                            // start loading
                            await this.LoadingStartAsync(TextResources.PleaseWait);

                            ShareQuotaResponse result = await ShareQuotaService.UpdateChild(SecondRowEntry.Text, SecondRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Remove);

                            await this.LoadingFinishAsync(null);

                            if (result != null)
                            {
                                if (result.Status)
                                {
                                    SecondRowEntry.IsEnabled = true;
                                    SecondRowEntry.Text = "";

                                    SecondRowEntryButton.Text = TextResources.Set;
                                    SecondRowEntryPicker.SelectedIndex = 0;

                                    App.Toast.SendToast(TextResources.Deleted);
                                }
                                else
                                {
                                    await this.ShowDialog(result.Message);
                                }
                            }
                            else
                            {
                                await this.ShowDialog(TextResources.RequrestFailed);
                            }
                        }, TextResources.No, () =>
                        {
                            return;
                        }), true);

                        DeleteRowEntryButton.IsEnabled = true;
                    }
                }
                else if (Position == 3 && !StringHelpers.IsEmpty(ThirdRowEntry.Text))
                {
                    await Navigation.PushPopupAsync(new AlertPopup(TextResources.ClearThisRow, "", TextResources.Yes, async () =>
                    {
                        // Same removal as the other rows, using the third row's number and picker.
                        ShareQuotaResponse result = await ShareQuotaService.UpdateChild(ThirdRowEntry.Text, ThirdRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Remove);

                        if (result != null)
                        {
                            if (result.Status)
                            {
                                ThirdRowEntry.IsEnabled = true;
                                ThirdRowEntry.Text = "";

                                ThirdRowEntryButton.Text = TextResources.Set;
                                ThirdRowEntryPicker.SelectedIndex = 0;

                                App.Toast.SendToast(TextResources.Deleted);
                            }
                            else
                            {
                                await this.ShowDialog(result.Message);
                            }
                        }
                        else
                        {
                            await this.ShowDialog(TextResources.RequrestFailed);
                        }
                    }, TextResources.No, () =>
                    {
                        return;
                    }), true);
                    }
                // Re-enables the button whichever branch ran, including when none matched.
                DeleteRowEntryButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ShareQuotaPage DeleteRowTapGestureRecognizer() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Shares quota with the number typed in the third row. An empty entry gets a prompt to
        /// fill in the number, and a number equal to App.Identity.Msisdn after normalizing is
        /// refused. Otherwise the button is disabled and a confirmation popup is pushed without
        /// awaiting it, so this handler returns while the popup is still open.
        /// </summary>
        void ThirdRowTapGestureRecognizer(object sender, EventArgs e)
        {
            try
            {
                if (!StringHelpers.IsEmpty(ThirdRowEntry.Text))
                {
                    // Only the normalized form of the typed number is compared with the user's own
                    // Msisdn.
                    if (StringHelpers.NormalizePhoneNumber(ThirdRowEntry.Text) == App.Identity.Msisdn)
                    {
                        App.Toast.SendToast(TextResources.CannotAddYourOwnNumber);
                    }
                    else
                    {
                        // Disabled before the popup is pushed; only the two popup callbacks enable
                        // it again, so it stays disabled until the user answers.
                        ThirdRowEntryButton.IsEnabled = false;

                        Navigation.PushPopupAsync(new AlertPopup(TextResources.AreYouSureWantToShare, "", TextResources.Yes, async () =>
                        {
                            // start loading
                            await this.LoadingStartAsync(TextResources.PleaseWait);

                            // remove the last send
                            if (ThirdRowEntryButton.Text == TextResources.ReSet)
                            {
                                // A ReSet label means this row was already shared, so the earlier
                                // share is removed before the new one is added. The add below runs
                                // whatever this removal returns, and the removal carries the
                                // picker's current size.
                                await ShareQuotaService.UpdateChild(ThirdRowEntry.Text, ThirdRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Remove);
                            }

                            // Adds the share with the mapped size; the result decides how the row
                            // is left.
                            ShareQuotaResponse result = await ShareQuotaService.UpdateChild(ThirdRowEntry.Text, ThirdRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Add);

                            await this.LoadingFinishAsync(null);

                            if (result != null)
                            {
                                // Success locks the entry so the shared number cannot be edited
                                // and relabels the button ReSet, which the next tap reads in order
                                // to remove before re-adding. The toast shows the server's
                                // message, or the generic success text when that message is null.
                                if (result.Status)
                                {
                                    ThirdRowEntry.IsEnabled = false;
                                    ThirdRowEntryButton.Text = TextResources.ReSet;
                                    App.Toast.SendToast(result.Message ?? TextResources.Success);
                                }
                                else if (!StringHelpers.IsEmpty(result.Message))
                                {
                                    // A failure with a non-empty message is shown as a toast,
                                    // while a failure with an empty message shows nothing and
                                    // leaves the row as it was.
                                    App.Toast.SendToast(result.Message);
                                }
                            }
                            else
                            {
                                // A null result is treated as a connection problem.
                                App.Toast.SendToast(TextResources.Message_ConnectionProblem);
                            }

                            // Re-enabled after every outcome of the service calls.
                            ThirdRowEntryButton.IsEnabled = true;
                        }, TextResources.No, () =>
                        {
                            ThirdRowEntryButton.IsEnabled = true;
                            return;
                        }), true);
                    }
                }
                else
                {
                    App.Toast.SendToast(TextResources.PleaseFillTheNumber);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ShareQuotaPage ThirdRowTapGestureRecognizer() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Same flow as the third-row handler, applied to the second row's entry, picker and
        /// button.
        /// </summary>
        void SecondRowTapGestureRecognizer(object sender, EventArgs e)
        {
            try
            {
                if (!StringHelpers.IsEmpty(SecondRowEntry.Text))
                {
                    if (StringHelpers.NormalizePhoneNumber(SecondRowEntry.Text) == App.Identity.Msisdn)
                    {
                        App.Toast.SendToast(TextResources.CannotAddYourOwnNumber);
                    }
                    else
                    {
                        SecondRowEntryButton.IsEnabled = false;

                        Navigation.PushPopupAsync(new AlertPopup(TextResources.AreYouSureWantToShare, "", TextResources.Yes, async () =>
                        {
                            // start loading
                            await this.LoadingStartAsync(TextResources.PleaseWait);

                            // remove the last send
                            if (SecondRowEntryButton.Text == TextResources.ReSet)
                            {
                                await ShareQuotaService.UpdateChild(SecondRowEntry.Text, SecondRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Remove);
                            }

                            ShareQuotaResponse result = await ShareQuotaService.UpdateChild(SecondRowEntry.Text, SecondRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Add);

                            await this.LoadingFinishAsync(null);

                            if (result != null)
                            {
                                if (result.Status)
                                {
                                    // Disabling the entry also changes what a tap on this row's
                                    // checkbox does: CheckBoxGestureRecognizer then calls
                                    // Highligher directly instead of focusing the entry.
                                    SecondRowEntry.IsEnabled = false;
                                    SecondRowEntryButton.Text = TextResources.ReSet;
                                    App.Toast.SendToast(result.Message ?? TextResources.Success);
                                }
                                else if (!StringHelpers.IsEmpty(result.Message))
                                {
                                    App.Toast.SendToast(result.Message);
                                }
                            }
                            else
                            {
                                App.Toast.SendToast(TextResources.Message_ConnectionProblem);
                            }

                            SecondRowEntryButton.IsEnabled = true;
                        }, TextResources.No, () =>
                        {
                            // Declining re-enables the button here, because the Yes callback that
                            // would otherwise do it never runs.
                            SecondRowEntryButton.IsEnabled = true;
                            return;
                        }), true);
                    }
                }
                else
                {
                    App.Toast.SendToast(TextResources.PleaseFillTheNumber);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ShareQuotaPage SecondRowTapGestureRecognizer() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Same flow for the first row. The three set handlers differ only in the controls they
        /// use, so a change to one usually has to be repeated in the other two.
        /// </summary>
        void FirstRowTapGestureRecognizer(object sender, EventArgs e)
        {
            try
            {
                if (!StringHelpers.IsEmpty(FirstRowEntry.Text))
                {
                    if (StringHelpers.NormalizePhoneNumber(FirstRowEntry.Text) == App.Identity.Msisdn)
                    {
                        App.Toast.SendToast(TextResources.CannotAddYourOwnNumber);
                    }
                    else
                    {
                        FirstRowEntryButton.IsEnabled = false;

                        Navigation.PushPopupAsync(new AlertPopup(TextResources.AreYouSureWantToShare, "", TextResources.Yes, async () =>
                        {
                            // start loading
                            await this.LoadingStartAsync(TextResources.PleaseWait);

                            // remove the last send
                            if (FirstRowEntryButton.Text == TextResources.ReSet)
                            {
                                await ShareQuotaService.UpdateChild(FirstRowEntry.Text, FirstRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Remove);
                            }

                            // For example, with "1 GB" selected the picker index is 1 and the
                            // request carries "1024"; with "500 Mb" it is 0 and carries "512".
                            ShareQuotaResponse result = await ShareQuotaService.UpdateChild(FirstRowEntry.Text, FirstRowEntryPicker.SelectedIndex == 0 ? "512" : "1024", ShareQuotaService.ShareQuotaAction.Add);

                            await this.LoadingFinishAsync(null);

                            if (result != null)
                            {
                                if (result.Status)
                                {
                                    FirstRowEntry.IsEnabled = false;
                                    FirstRowEntryButton.Text = TextResources.ReSet;
                                    App.Toast.SendToast(result.Message ?? TextResources.Success);
                                }
                                else if (!StringHelpers.IsEmpty(result.Message))
                                {
                                    App.Toast.SendToast(result.Message);
                                }
                            }
                            else
                            {
                                App.Toast.SendToast(TextResources.Message_ConnectionProblem);
                            }

                            FirstRowEntryButton.IsEnabled = true;
                        }, TextResources.No, () =>
                        {
                            FirstRowEntryButton.IsEnabled = true;
                            return;
                        }), true);
                    }
                }
                else
                {
                    // An empty entry only produces this prompt; no popup or service call follows.
                    App.Toast.SendToast(TextResources.PleaseFillTheNumber);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ShareQuotaPage FirstRowTapGestureRecognizer() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Attaches a tap recognizer to each row's checkbox. A tap on a row whose entry is still
        /// editable focuses that entry, and the entry's focus handler then highlights the row. Once
        /// a row has been shared its entry is disabled and cannot take focus, so the tap calls
        /// Highligher directly. Each tap's work is queued on the main thread, and its exceptions
        /// are logged, not rethrown.
        /// </summary>
        void CheckBoxGestureRecognizer()
        {
            try
            {
                // For the first row
                var gr1 = new TapGestureRecognizer();
                gr1.Tapped += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (FirstRowEntry.IsEnabled)
                            {
                                FirstRowEntry.Focus();
                            }
                            else
                            {
                                Highligher(1);
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine("ShareQuotaPage CheckBoxGestureRecognizer() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        }
                    });
                };
                // Attached to the checkbox, so taps on the checkbox are what select this row or
                // focus its entry.
                FirstRowEntry_CheckBox.GestureRecognizers.Add(gr1);

                // For the second row
                var gr2 = new TapGestureRecognizer();
                gr2.Tapped += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (SecondRowEntry.IsEnabled)
                            {
                                SecondRowEntry.Focus();
                            }
                            else
                            {
                                Highligher(2);
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine("ShareQuotaPage CheckBoxGestureRecognizer() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        }
                    });
                };
                SecondRowEntry_CheckBox.GestureRecognizers.Add(gr2);

                // For the third row
                var gr3 = new TapGestureRecognizer();
                // The third row repeats the pattern and selects through Highligher(3).
                gr3.Tapped += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (ThirdRowEntry.IsEnabled)
                            {
                                ThirdRowEntry.Focus();
                            }
                            else
                            {
                                Highligher(3);
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine("ShareQuotaPage CheckBoxGestureRecognizer() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        }
                    });
                };
                ThirdRowEntry_CheckBox.GestureRecognizers.Add(gr3);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ShareQuotaPage CheckBoxGestureRecognizer() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Handles focus events from the first entry. Highligher(1) runs whether the event reports
        /// focus or not. IsFocused only picks the sub-container colour: DARK_PROFILE_COLOR when
        /// focused, DARK_SUB_PROFILE_COLOR otherwise.
        /// </summary>
        void FirstRowEntry_Focused(object sender, FocusEventArgs e)
        {
            Highligher(1);
            if (e.IsFocused == true)
                FirstRowEntrySubContainer.BackgroundColor = Constant.DARK_PROFILE_COLOR;
            else
            FirstRowEntrySubContainer.BackgroundColor = Constant.DARK_SUB_PROFILE_COLOR;
        }

        /// <summary>
        /// Second-row counterpart. Its highlight sets Position to 2, which is the row the delete
        /// button then acts on.
        /// </summary>
        void SecondRowEntry_Focused(object sender, FocusEventArgs e)
        {
            Highligher(2);
            if (e.IsFocused == true)
                SecondRowEntrySubContainer.BackgroundColor = Constant.DARK_PROFILE_COLOR;
            else
            SecondRowEntrySubContainer.BackgroundColor = Constant.DARK_SUB_PROFILE_COLOR;
        }

        /// <summary>
        /// Third-row counterpart, setting Position to 3 through Highligher.
        /// </summary>
        void ThirdRowEntry_Focused(object sender, FocusEventArgs e)
        {
            Highligher(3);
            if (e.IsFocused == true)
                ThirdRowEntrySubContainer.BackgroundColor = Constant.DARK_PROFILE_COLOR;
            else
            ThirdRowEntrySubContainer.BackgroundColor = Constant.DARK_SUB_PROFILE_COLOR;
        }
    }
}
