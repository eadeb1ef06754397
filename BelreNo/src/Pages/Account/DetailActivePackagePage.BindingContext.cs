/*
 * Gives the page a new view model as its binding context and has the layoutGroupPackage layout
 * build each item's view through CreatePackageGroupView.
 */
using BelreNo.Controls.Bases;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Utils;
using BelreNo.ViewModels.Account;
using Xamanimation;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{	
	public partial class DetailActivePackagePage : BaseContentPage
	{	
		#region FIELDS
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
            // Each call replaces any earlier context, so page bindings resolve against a fresh
            // view model.
            BindingContext = new DetailActivePackageViewModel();
            // The template wraps a factory delegate, so CreatePackageGroupView runs once for each
            // item the layout shows.
            BindableLayout.SetItemTemplate(layoutGroupPackage, new DataTemplate(CreatePackageGroupView));
        }
        #endregion
    }
}
