/*
 * Greeting page that, when built with isFromSubmit true, calls NavigationService.PopPage two
 * seconds after appearing or on a tap; otherwise it stays open.
 */
using System;
using BelreNo.Models;
using BelreNo.Pages.BasePages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerWelcomePage : NewBasePage
    {
        private readonly bool _isFromSubmit;
        private bool _isClosed;

        public FrontlinerWelcomePage(bool isFromSubmit = false) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            _isFromSubmit = isFromSubmit;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The wait runs on every appearance; only the flag decides whether a pop follows.
            await System.Threading.Tasks.Task.Delay(2000);
            if (_isFromSubmit && !_isClosed)
            {
                _isClosed = true;
                NavigationService.PopPage();
            }
        }

        /// <summary>
        /// Handles taps on the layout and the picture; ignored unless opened after a submit.
        /// </summary>
        void ImageTapped(object sender, EventArgs e)
        {
            if (_isFromSubmit && !_isClosed)
            {
                _isClosed = true;
                NavigationService.PopPage();
            }
        }
    }
}
