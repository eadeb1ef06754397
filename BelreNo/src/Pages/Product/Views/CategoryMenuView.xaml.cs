using BelreNo.Pages.Product.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Views
{
    /// <summary>
    /// The category icons of the product menu, loaded from the server.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryMenuView : ContentView
    {
        public static readonly BindableProperty UseTitleProperty = BindableProperty.Create(nameof(UseTitle), typeof(bool), typeof(CategoryMenuView), false);

        public bool UseTitle
        {
            get => (bool)GetValue(UseTitleProperty);
            set => SetValue(UseTitleProperty, value);
        }

        private CategoryMenuViewModel ViewModel => BindingContext as CategoryMenuViewModel;

        public CategoryMenuView()
        {
            InitializeComponent();
        }

        /// <param name="isFull">all categories; otherwise the first seven and a "more" entry</param>
        internal void Load(bool useCache, bool isFull)
        {
            ViewModel.LoadCategories(useCache, isFull);
        }
    }
}
