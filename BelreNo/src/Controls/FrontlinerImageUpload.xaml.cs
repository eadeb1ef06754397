/*
 * Lets the user fill an image field by tapping the picture. An action sheet offers the camera or
 * the gallery, and the chosen photo is shown in uploadImage. The photo is then resized through the
 * IImageResize dependency service and raised as Base64 text through the Tapped event. indicator
 * appears once a choice is made and is hidden on each early return and at the start of
 * ConvertToBase64. From outside, the bindable Source sets the picture, while IsValid switches the
 * frame tint and the infoLabel text using ErrorMessage.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerImageUpload : StackLayout
    {
        /// <summary>
        /// Only string values reach the image, through the implicit string-to-ImageSource
        /// conversion; a null or non-string new value leaves the current picture in place.
        /// </summary>
        public static BindableProperty SourceProperty = BindableProperty.Create(
        propertyName: "Source",
        returnType: typeof(string),
        declaringType: typeof(FrontlinerImageUpload),
        defaultValue: default(string),
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            FrontlinerImageUpload control = bindable as FrontlinerImageUpload;
            if (control != null)
            {
                if (newValue is string sourceValue)
                {
                    control.uploadImage.Source = sourceValue;
                }
            }
        });

        /// <summary>
        /// No change callback is attached, so the message is copied into infoLabel only when
        /// IsValid changes; set it before toggling IsValid or the label shows the old text.
        /// </summary>
        public static BindableProperty ErrorMessageProperty = BindableProperty.Create(
            propertyName: "ErrorMessage",
            returnType: typeof(string),
            declaringType: typeof(FrontlinerImageUpload),
            defaultValue: default(string));

        public static BindableProperty IsValidProperty = BindableProperty.Create(
            propertyName: nameof(IsValid),
            returnType: typeof(Boolean),
            declaringType: typeof(FrontlinerImageUpload),
            defaultValue: false,
            propertyChanged: IsValidPropertyChanged);

        /// <summary>
        /// Raised with the Base64 text of the resized photo, not on every tap of the image.
        /// </summary>
        public event EventHandler<TappedEventArgs> Tapped;

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        private static void IsValidPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (FrontlinerImageUpload)bindable;

            // Trace: IsValid true makes isValid false, so the frame turns #ffe6e6 and infoLabel
            // shows ErrorMessage; IsValid false gives the #0f000000 tint and a single space.
            bool isValid = !((bool)newValue);

            control.imageLayout.BackgroundColor = isValid ? Color.FromHex("#0f000000") : Color.FromHex("#ffe6e6");
            // The single space matches the label's initial text in the XAML.
            control.infoLabel.Text = isValid ? " " : control.ErrorMessage;
        }

        public FrontlinerImageUpload()
        {
            InitializeComponent();

            // Keeps the image height at a fixed share of the screen width: 678 / 1450.0 ≈ 0.4676,
            // so a width of 360 gives about 168.3. The .0 forces floating division, because
            // integer 678 / 1450 is 0.
            uploadImage.HeightRequest = App.NativeHelper.GetDisplayScreenWidth * (678 / 1450.0);
        }

        private async void Image_Tapped(object sender, EventArgs e)
        {
            string actionOptionTakePhoto = Localization.TextResources.TakePhoto;
            string actionOptionSelectFromGalery = Localization.TextResources.Galery;
            string actionOptionCancel = Localization.TextResources.Cancel;

            // The sheet returns the text of the pressed button, so the choice is matched by
            // comparing it with the same localized strings; pressing cancel returns the cancel
            // text, which falls to the final else.
            var action = await Application.Current.MainPage.DisplayActionSheet(actionOptionTakePhoto, actionOptionCancel, null, actionOptionTakePhoto, actionOptionSelectFromGalery);

            if (action != null)
            {
                indicator.IsVisible = true;

                if (action.Equals(actionOptionTakePhoto))
                {
                    // Initialize has to finish before the camera availability flags are read.
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("No Camera", "No camera available", "OK");
                        indicator.IsVisible = false;
                        return;
                    }

                    MediaFile file;

                    try
                    {
                        file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            Directory = "Image",
                            Name = "KTP.jpg"
                            
                        });

                        // A null file means the camera was closed without taking a photo, so
                        // nothing is shown or raised.
                        if (file == null)
                        {
                            indicator.IsVisible = false;
                            return;
                        }

                        var path = file.Path;
                        var stream = file.GetStream();
                        file.Dispose();
                        
                        uploadImage.Source = ImageSource.FromFile(path);
                        // ConvertToBase64 hides indicator before converting.
                        using (stream)
                            ConvertToBase64(stream);
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine(ex.Message);
                        indicator.IsVisible = false;
                        ToastHelper.SendToast(Localization.TextResources.ImageUploadError);
                    }
                }
                else if (action.Equals(actionOptionSelectFromGalery))
                {
                    // The gallery path checks only pick support and needs no Initialize call
                    // before it.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("Photos Not Supported", "Permission not granted to photos", "OK");
                        indicator.IsVisible = false;
                        return;
                    }

                    var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());

                    // A null file means the picker was dismissed without a choice.
                    if (file == null)
                    {
                        indicator.IsVisible = false;
                        return;
                    }
                    var path = file.Path;
                    var stream = file.GetStream();
                    file.Dispose();

                    uploadImage.Source = ImageSource.FromFile(path);
                    using (stream)
                        ConvertToBase64(stream);
                }
                else
                {
                    // Reached for the cancel text, which matches neither option.
                    indicator.IsVisible = false;
                }
            }
        }

        private void ConvertToBase64(Stream stream)
        {
            indicator.IsVisible = false;
            byte[] bytes;

            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }

            // A null result means resizing failed: the user gets a toast and Tapped is not raised.
            var imageBytes = DependencyService.Get<Interfaces.IImageResize>().ResizeImageAndroid(bytes, 400, 200, false);

            if (imageBytes != null)
            {
                stream.Read(imageBytes, 0, imageBytes.Length);
                // Handlers read the Base64 string from TappedEventArgs.Parameter.
                Tapped?.Invoke(this, new TappedEventArgs(Convert.ToBase64String(imageBytes)));
            }
            else
            {
                ToastHelper.SendToast(Localization.TextResources.ImageUploadError);
            }
        }
    }
}
