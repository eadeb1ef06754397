using BelreNo.Controls.Bases;
using BelreNo.Utils;
using BelreNo.ViewModels.Account;
using Xamanimation;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailActivePackagePage : BaseContentPage
	{	
		#region FIELDS
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Kelas yang digunakan untuk inisialisasi beberapa method 
        /// yang telah didefinisikan.
        /// </summary>
        public DetailActivePackagePage()
        {
            InitializeComponent();
            DoActionLoadComponent();
        }
        #endregion

        #region METHODS
        #endregion

        #region SUBROUTINES
        /// <summary>
        /// Subrutin yang digunakan untuk menginisialisasi 
        /// beberapa komponen (Controls, Managers) yang akan 
        /// digunakan pada kelas.
        /// </summary>
        private void DoActionLoadComponent()
        {
            BindingContext = ViewModelLocator.DetailActivePackagePage;
        }
        #endregion
    }
}
