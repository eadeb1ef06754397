/*
 * Code-behind for a registration page that sets its own view model as the binding context, can
 * seed the view model's item list, and copies tap parameters into the view model's KtpImage state.
 */
using System.Collections.Generic;
using BelreNo.Pages.BasePages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinersRegister : NewBasePage
    {
        /// <summary>
        /// Casts the current BindingContext, so it is null whenever the context is not a
        /// FrontlinerRegisterViewModel.
        /// </summary>
        private ViewModels.FrontlinerRegisterViewModel ViewModel => BindingContext as ViewModels.FrontlinerRegisterViewModel;

        public FrontlinersRegister() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            BindingContext = new ViewModels.FrontlinerRegisterViewModel(this);
        }

        public FrontlinersRegister(List<string> kotaList) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            BindingContext = new ViewModels.FrontlinerRegisterViewModel(this);
            // Must come after the BindingContext assignment, because ViewModel reads
            // BindingContext.
            ViewModel.ListItem = kotaList;
        }

        void UploadImage(object sender, TappedEventArgs e)
        {
            // The tap gesture's parameter string becomes the image name, and IsValid is then set
            // to false.
            var text = e.Parameter.ToString();
            ViewModel.KtpImage.Name = text;
            ViewModel.KtpImage.IsValid = false;
        }
    }
}
