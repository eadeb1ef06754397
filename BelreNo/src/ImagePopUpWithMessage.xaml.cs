/*
 * A popup page that shows a bound title and description and renders the user's profile
 * segmentation description as HTML. The first anchor in that HTML is rewritten so a click passes
 * its link to C#, which runs it as a deep link and closes the popup. The popup can also be closed
 * through the close button or the OkAction delegate, but not by tapping the background.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePopUpWithMessage : PopupPage
    {
        private string messageTitle;
        private string messageDescription;

        /// <summary>
        /// Setters raise property change notification so the XAML bindings, with this page as
        /// BindingContext, pick up new values.
        /// </summary>
        public string MessageTitle
        {
            get { return messageTitle; }
            set
            {
                messageTitle = value;
                OnPropertyChanged("MessageTitle");
            }
        }

        public string MessageDescription
        {
            get { return messageDescription; }
            set
            {
                messageDescription = value;
                OnPropertyChanged("MessageDescription");
            }
        }

        /// <summary>
        /// Each get returns a new delegate to Ok_Clicked.
        /// </summary>
        public Action OkAction
        {
            get { return Ok_Clicked; }
        }


        public enum MessageType
        {
            SUCCESS,
            ERROR

        }


        public ImagePopUpWithMessage(string messageDescription, string messageTitle = "Message")
        {
            InitializeComponent();

            // Setup steps share one try, so an exception such as a null description at IndexOf is
            // logged and every later step is skipped.
            try
            {
                BindingContext = this;
                MessageTitle = messageTitle;
                MessageDescription = messageDescription;
                CloseWhenBackgroundIsClicked = false;

                var closeTapGesture = new TapGestureRecognizer();
                closeTapGesture.Tapped += (s, e) =>
                {
                    try
                    {
                        Navigation?.RemovePopupPageAsync(this);
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("ImagePopUpWithMessage ImagePopUpWithMessage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };
                closeButton.GestureRecognizers.Add(closeTapGesture);

                string desc = App.Identity.Profile.Segmentation.Description;
                int ahrefIndex = desc.IndexOf("<a", StringComparison.OrdinalIgnoreCase);
                if (ahrefIndex >= 0)
                {
                    // Every "href" is renamed, then attributes go right after "<a": "<a href='x'>"
                    // becomes "<a href='#' id='name' onclick=... data-deeplink='x'>".
                    desc = desc.Replace("href", "data-deeplink");
                    // The onclick passes the data-deeplink value of the element whose id is "name"
                    // to invokeCSCode.
                    desc = desc.Insert(ahrefIndex + 2, " href='#' id='name' onclick='javascript:invokeCSCode(document.getElementById(\"name\").getAttribute(\"data-deeplink\"));' ");
                }
                desc = desc.Replace("\r\n", "<br/>");
                // The script calls invokeCSharpAction and ignores any error it throws.
                string source = "<html><head></head><body><div>" + desc + "</div></body><script type='text/javascript'>function invokeCSCode(data){try{invokeCSharpAction(data);}catch (err){}}</script></html > ";

                // The callback gets the link text, and new Uri throws on a relative string, so
                // that case is only logged and the popup stays open.
                descriptionView.RegisterAction(data =>
                {
                    try
                    {
                        App.ExecuteDeepLink(new Uri(data));
                        PopupNavigation.RemovePageAsync(this);
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("ImagePopUpWithMessage ImagePopUpWithMessage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                });
                descriptionView.StopAction(data =>
                {
                    loading.IsVisible = false;
                });
                // The HTML markup itself is assigned here, not an address.
                descriptionView.Uri = source;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ImagePopUpWithMessage ImagePopUpWithMessage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private void Ok_Clicked()
        {
            try
            {
                Navigation?.RemovePopupPageAsync(this);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ImagePopUpWithMessage Ok_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }

        }
    }
}
