/*
 * Collects a name, phone number and request type, then opens a chat page with them. The
 * constructor fills the two-item type picker, prefills the number from the app identity and sizes
 * the submit button on each resize. Focus handlers tint each entry's container while it is edited,
 * and submitting requires both name and number.
 */
using BelreNo.Localization;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SydaRexPage : ContentPage
    {
        public SydaRexPage()
        {
            InitializeComponent();
            try{
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                // Android gets only 2-unit side padding; other platforms get 7 on every side.
                NumberEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7) : new Thickness(2, 0, 2, 0);

                NameEntrySubContainer.Padding = Device.RuntimePlatform != Device.Android ? new Thickness(7) : new Thickness(2, 0, 2, 0);
                // A signed-in user's number comes from the identity and cannot be edited;
                // anonymous users type it in.
                NumberEntry.IsEnabled = !App.Identity.IsAuthenticated;
                NumberEntry.Text = App.Identity.Msisdn;

                ServiceTypePicker.Items.Add(TextResources.Complaint);
                ServiceTypePicker.Items.Add(TextResources.Inquiry);

                // Index 0 is Complaint, the order Submit relies on to map the index back to text.
                ServiceTypePicker.SelectedIndex = 0;

                SizeChanged += (sender, args) => {
                    // The size follows page width, so it is recomputed on each resize; e.g. a
                    // 400-wide page on Android gives 92, and the next line makes the height 46.
                    SubmitButton.WidthRequest = Device.RuntimePlatform != Device.Android ? Width * 0.21 : Width * 0.23;
                    SubmitButton.HeightRequest = SubmitButton.WidthRequest / 2;
                };
            }catch(Exception ex){
                DebugHelper.WriteLine("SydaRexPage SydaRexPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            GoogleAnalyticService.TrackPage(this);

        }

        private async Task Submit(){
            // Any index other than 0 maps to Inquiry.
            await Navigation.PushAsync(new SydaRexChatPage(NameEntry.Text, ServiceTypePicker.SelectedIndex == 0 ? TextResources.Complaint : TextResources.Inquiry, NumberEntry.Text));
        }

        void NumberEntry_Focused(object sender, FocusEventArgs e) {
            NumberEntryContainer.BackgroundColor = Constant.COLOR_THEME;
        }

        void NumberEntry_Unfocused(object sender, FocusEventArgs e) {
            NumberEntryContainer.BackgroundColor = Color.Transparent;
        }

        void NameEntry_Focused(object sender, FocusEventArgs e)
        {
            NameEntryContainer.BackgroundColor = Constant.COLOR_THEME;
        }

        void NameEntry_Unfocused(object sender, FocusEventArgs e) {
            NameEntryContainer.BackgroundColor = Color.Transparent;
        }

        async void Submit_Clicked(object sender, EventArgs e) {
            try{
                (sender as Button).IsEnabled = false;
                if (!StringHelpers.IsEmpty(NameEntry.Text) && !StringHelpers.IsEmpty(NumberEntry.Text))
                {
                    await Submit();
                }
                else
                {
                    App.Toast.SendToast(TextResources.PleaseInputAllRequiredField);
                }
                (sender as Button).IsEnabled = true;
            }
            catch (Exception ex){
                DebugHelper.WriteLine("SydaRexPage Submit_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
