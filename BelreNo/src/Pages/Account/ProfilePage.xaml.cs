/*
 * Code-behind for the profile screen. It loads the view model at construction and again through
 * ReloadPage, toggles edit mode, saves the name and birth date, turns a picked photo into both a
 * base64 string and a displayable image, and removes interests. The view model is read from
 * BindingContext, so it is only available once InitializeComponent has applied the XAML. The
 * onProgress and IsLoading flags make repeated taps do nothing while earlier work is still
 * pending. InterestItemTemplate builds each interest chip in code and routes its close icon back
 * to OnInteresRemoveClicked.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BelreNo.Pages.Account.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using static System.Convert;
using static Xamarin.Forms.ImageSource;
using static Xamarin.Essentials.MediaPicker;
using BelreNo.Controls.Bases;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : BaseContentPage
    {
        /// <summary>
        /// Set for the duration of an edit toggle, including its 500 ms delay.
        /// </summary>
        private bool onProgress;
        private ProfileViewModel ViewModel => BindingContext as ProfileViewModel;

        public ProfilePage()
        {
            InitializeComponent();
            // ViewModel is null until the XAML sets BindingContext, so Load must come after
            // InitializeComponent.
            ViewModel.Load();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Profile", "ProfilePage");
        }

        async void OnEditClicked(object sender, EventArgs e)
        {
            if (onProgress)
                return;

            onProgress = true;
            ViewModel.IsEdit = !ViewModel.IsEdit;

            // Leaving edit mode resets the entries and picker from the view model, so unsaved
            // input is discarded.
            if (!ViewModel.IsEdit)
            {
                entryFullName.Text = ViewModel.FullName;
                entryBirthOfDate.Text = ViewModel.BirthOfDate.ToString("dd MMMM yyyy");
                datePicker.Date = ViewModel.BirthOfDate;
            }

            // Keeps onProgress set for half a second, so a quick second tap is ignored instead of
            // flipping the mode back.
            await Task.Delay(500);
            onProgress = false;
        }

        void SaveClicked(object sender, EventArgs e)
        {
            // The date is taken from the picker, not from entryBirthOfDate, whose text is only the
            // formatted display.
            ViewModel.SaveProfile(entryFullName.Text, datePicker.Date);
        }

        async void EditImageClicked(object sender, EventArgs e)
        {
            // IsLoading also works as a re-entry guard: a second tap while a pick is in progress
            // returns here.
            if (ViewModel.IsLoading)
                return;
            ViewModel.IsLoading = true;
            try
            {
                // Pick Image
                var image = await PickPhotoAsync();
                // A cancelled pick yields null; the finally block still clears IsLoading.
                if (image == null)
                    return;
                var stream = await image.OpenReadAsync();
                byte[] imageByte = await ImageHelper.ResizeToByteArray(stream, 300);

                // Update Image
                ViewModel.ProfilePictureBase64 = ToBase64String(imageByte);
                // The factory opens a new MemoryStream over the same bytes each time the source is
                // read, so the same data feeds both the base64 string and the display.
                ViewModel.ProfilePicture = FromStream(() => new MemoryStream(imageByte));
            }
            catch (PermissionException)
            {
                // A permission denial shows a snackbar and is not logged.
                Messenger.SendSnackBar(TextResources.PermissionAccessStorageDenied);
            }
            catch (Exception ex)
            {
                ViewModel.IsLoading = false;
                Logger.SendExecption(ex);
            }
            finally
            {
                ViewModel.IsLoading = false;
            }
        }

        void OnEntryBirthOfDateOnFocused(object sender, FocusEventArgs e)
        {
            // Focus on the text entry is passed to the date picker, so the date is chosen rather
            // than typed.
            datePicker?.Focus();
        }

        void OnDatePickerDateSelected(object sender, DateChangedEventArgs e)
        {
            entryBirthOfDate.Text = e.NewDate.ToString("dd MMMM yyyy");
        }

        void OnChangePersonalizationClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new PersonalizationPage(false));
        }

        void OnInteresRemoveClicked(object sender, EventArgs e)
        {
            // CommandParameter is bound to the item's Id. The unboxing cast throws unless that
            // value is a boxed long.
            long interesId = (long)(sender as BaseImage).CommandParameter;
            ViewModel.RemoveInterestById(interesId);
        }

        internal void ReloadPage()
        {
            ViewModel.Load();
        }

        /// <summary>
        /// Each read of this property builds a new DataTemplate.
        /// </summary>
        private DataTemplate InterestItemTemplate => new DataTemplate(() =>
        {
            var title = new BaseLabel
            {
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 2, 0, 0) : default(Thickness)
            };
            Grid.SetColumn(title, 0);
            title.SetBinding(Label.TextProperty, "Title");
            // The page's own resources are checked first, then the application's. If neither has
            // FontMedium, the label keeps its default font.
            if (Resources.TryGetValue("FontMedium", out var font)
                || (Application.Current != null && Application.Current.Resources.TryGetValue("FontMedium", out font)))
                title.FontFamily = (string)font;

            var removeButton = new BaseImage
            {
                Source = "ic_close",
                HeightRequest = 15,
                WidthRequest = 15,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(removeButton, 1);
            removeButton.SetValue(BaseImage.IconColorProperty, Color.White);
            removeButton.SetBinding(BaseImage.CommandParameterProperty, "Id");
            // Each chip's close icon sends its Id to the shared remove handler.
            removeButton.Clicked += OnInteresRemoveClicked;

            var grid = new Grid
            {
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(title);
            grid.Children.Add(removeButton);

            // The gradient start point (1,0) and end point (0,0) make it run from the right edge
            // to the left.
            return new Xamarin.Forms.PancakeView.PancakeView
            {
                BackgroundGradientStartPoint = new Point(1, 0),
                BackgroundGradientEndPoint = new Point(0, 0),
                CornerRadius = 18,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(20, 10),
                BackgroundGradientStops = new Xamarin.Forms.PancakeView.GradientStopCollection
                {
                    new Xamarin.Forms.PancakeView.GradientStop { Color = Color.FromHex("#FF8B18"), Offset = 0f },
                    new Xamarin.Forms.PancakeView.GradientStop { Color = Color.FromHex("#FF007A"), Offset = 1f }
                },
                Content = grid
            };
        });
    }
}
